/*
 * Shows one browse-history entry: the data setter fills in the cover, the name, the missed marker
 * and a progress label from a BrowsHistoryData record. Pointer hover scrolls the name, shows the
 * selection background and, only for effective programs, the play button. The play click checks
 * the network, fetches a detail matching the record's shop-window type and hands it to MovieMgr
 * from the asynchronous callback. getVedioType turns a VideoDetail's source into an API type
 * string.
 */
using RallaLia.UI;


using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// 历史记录影片item
/// </summary>
public class HistoryMovieItem : BaseDataItem, IPointerEnterHandler, IPointerExitHandler {

    public GameObject selectedBg;

    public WebImage movieImage;

    public MaskScrollText movieName;

    public GameObject missed;

    public GameObject playBtn;

    public Text playTimeText;

    BrowsHistoryData mData;

    /// <summary>
    /// Any value that is not a BrowsHistoryData becomes null, which clears only the image and name
    /// and leaves the missed marker and time label as they were. Invalid programs show the missed
    /// marker with an empty label. Effective programs hide it and choose the label from the play
    /// status.
    /// </summary>
    public override WData data
    {
        get { return mData; }
        set
        {
            mData = value as BrowsHistoryData;
            if (mData != null)
            {
                movieImage.ImageUrl = mData.pic_url;
                movieName.RealText = mData.shop_window_name;

                switch (mData.programStatus)
                {
                    case BrowsHistoryData.ProgramStatus.Invalid:
                        missed.SetActive(true);
                        playTimeText.text = "";
                        break;
                    case BrowsHistoryData.ProgramStatus.Effective:
                        missed.SetActive(false);

                        switch (mData.status)
                        {
                            case BrowsHistoryData.PlayStatus.BeginPlay:
                                playTimeText.text = "";
                                break;
                            case BrowsHistoryData.PlayStatus.PlayComplete:
                                playTimeText.text = "已看完";
                                break;
                            case BrowsHistoryData.PlayStatus.Playing:
                                // Minutes are playTime / 60 and seconds are the remainder padded
                                // to two digits. With an integer playTime of 125, the text after
                                // the prefix reads 2:05.
                                playTimeText.text = string.Format("观看至{0}:{1}", mData.playTime / 60, (mData.playTime % 60).ToString("00"));
                                break;

                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                movieImage.ImageUrl = null;
                movieName.RealText = "";
            }
        }
    }
    /// <summary>
    /// Live maps to live, Wasu and Lewo map to recorded, and any other source falls to the package
    /// value. The initial assignment is always overwritten by the switch.
    /// </summary>
    public string getVedioType(VideoDetail vd)
    {
        string apiVideoType = "live";
        switch (vd.VideoFrom)
        {
            case VideoFrom.Live:
                apiVideoType = "live";
                break;
            case VideoFrom.Wasu:
            case VideoFrom.Lewo:
                apiVideoType = "recorded";
                break;

            default:
                apiVideoType = "content_packge";
                break;
        }
        return apiVideoType;
    }
    public void OnClickPlayBtn()
    {
        // Each branch requests the detail for linkArrangeValue, and playback starts only inside
        // the callback after the fetch returns.
        NetTools.DoWithDetecteNetStatus(delegate
        {
            switch (mData.stype)
            {
                case ShopWindowType.Film:
                    ShopWindowModel.Instance.GetFilmDetail(mData.linkArrangeValue, delegate (WData d)
                    {
                        VideoDetail vd = (d as FilmDetailData).GetDetail();
                        // Film and live/teleplay details are played only when they carry a URL.
                        if (vd.Url != null)
                        {
                            SynSingleton<MovieMgr>.Instance.PlayVideo(vd);
                        }
                    });
                    break;
                case ShopWindowType.LiveRadio:
                case ShopWindowType.Teleplay:
                    ShopWindowModel.Instance.GetLiveDetail(mData.linkArrangeValue, delegate (WData d)
                    {
                        VideoDetail vd = (d as LivePlayData).GetDetail();
                        if (vd.Url != null)
                        {
                            SynSingleton<MovieMgr>.Instance.PlayVideo(vd);
                        }
                    });
                    break;
                case ShopWindowType.DynamicProgram:
                    ShopWindowModel.Instance.GetDynamicProgramDetail(mData.linkArrangeValue, delegate (WData d)
                    {
                        VideoDetail vd = (d as CinemaInteractData).GetDetail();
                        if (vd != null)
                        {
                            // Container code, type and link value are copied onto the detail
                            // before PlayVideo, so the player receives the container this entry
                            // belongs to.
                            vd.ContainerCode = mData.ContainerCode;
                            vd.ContainerStype = mData.ContainerStype;
                            vd.linkValueInContainer = mData.linkArrangeValue;
                            SynSingleton<MovieMgr>.Instance.PlayVideo(vd);
                        }
                    });
                    break;
                case ShopWindowType.Arrange:
                // Link and recommend-page entries have no play action here.
                case (ShopWindowType.Recommendpage):
                    break;
            }
        });
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        movieName.OnScroll();
        if (selectedBg != null)
        {
            selectedBg.SetActive(true);
        }
        // The play button is toggled only for effective programs, so hovering an invalid entry
        // never shows it.
        if(mData.programStatus == BrowsHistoryData.ProgramStatus.Effective)
        {
            playBtn.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        movieName.OnStopScroll();
        if (selectedBg != null)
        {
            selectedBg.SetActive(false);
        }
        if (mData.programStatus == BrowsHistoryData.ProgramStatus.Effective)
        {
            playBtn.SetActive(false);
        }
    }
}
