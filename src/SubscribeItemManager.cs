/*
 * Drives one program tile in the subscription grid. UpdateItemData writes the name, the play
 * count, the image and the pay tag from a SubscribeItemData, and keeps that data for later clicks.
 * Pointer enter and exit start or stop the name scroll and show or hide the buttons and the
 * selection frame. The detail button opens the film detail page with the stored data. The play
 * button looks up details by content type and plays the video when a URL comes back. Both buttons
 * read data_, so UpdateItemData must run first.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;
using UnityEngine.EventSystems;

public class SubscribeItemManager: MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public MaskScrollText Name;//名称
    public Image mask_image;//mask图
    public Text Playcount;//播放量
    public WebImage image;//图片网页
    public Button playBtn;//播放按钮
    public Button detailBtn;//详情按钮

    /// <summary>
    /// Set by UpdateItemData and read by both button handlers; it is null until then.
    /// </summary>
    private SubscribeItemData data_;
    public void UpdateItemData(SubscribeItemData data)
    {
        data_ = data;
        Name.RealText = data.shop_window_name;
        JadgePlaycount(data.playCount);
        image.ImageUrl = data.bigPic;
        if (data.IsChargeable)
        {
            // The tag appears only for chargeable items; paid and unpaid versions differ in
            // colour, label and width.
            payTagBg.gameObject.SetActive(true);

            if (data.Goodspayed)
            {
                this.payTagBg.GetComponent<Image>().color = alreadyPayColor;
                this.payTagtText.text = "已付费";
                // The three-character paid label gets a narrower tag than the four-character
                // unpaid one.
                this.payTagBg.rectTransform.sizeDelta = new Vector2(56f, 24f);
            }
            else
            {
                this.payTagBg.GetComponent<Image>().color = needPayColor;
                this.payTagtText.text = "付费节目";
                this.payTagBg.rectTransform.sizeDelta = new Vector2(67f, 24f);
            }
        }
        else
        {
            this.payTagBg.gameObject.SetActive(false);
        }
    }
    private void JadgePlaycount(int count)
    {
        // The mask width grows with the digit count: 7 gives 36, 42 gives 45, 512 gives 55, and
        // 4096 gives 62.
        if (count < 10)
        {
            mask_image.rectTransform.sizeDelta = new Vector2(36f,24f);
            Playcount.text = count + "";
        }
        else if (10 <= count && count < 100)
        {
            mask_image.rectTransform.sizeDelta = new Vector2(45f, 24f);
            Playcount.text = count + "";
        }
        else if (100 <= count && count < 1000)
        {
            mask_image.rectTransform.sizeDelta = new Vector2(55f, 24f);
            Playcount.text = count + "";
        }
        else if (1000 <= count && count < 10000)
        {
            mask_image.rectTransform.sizeDelta = new Vector2(62f, 24f);
            Playcount.text = count + "";
        }
        else if (count >= 10000) {
            // Count in units of 万 (10,000): 12345 becomes 1.2345, rounds to 1.2 and shows "1.2万".
            float  a = (float)count / 10000;
            if (count >= 10000 && count <100000) {
                Playcount.text = Math.Round(a, 1) + "万";
                // A whole result such as 20000 showing "2万" gets the narrower 50 width, while one
                // decimal place gets 65.
                if (Math.Round(a, 1)%1==0)
                {
                    mask_image.rectTransform.sizeDelta = new Vector2(50f, 24f);
                }
                else {
                    mask_image.rectTransform.sizeDelta = new Vector2(65f, 24f);
                }
               }
            else if (count >= 100000 && count <1000000)
            {
                // From 100,000 up there is no separate width for whole values; 250000 shows "25万".
                mask_image.rectTransform.sizeDelta = new Vector2(75f, 24f);
                Playcount.text = Math.Round(a, 1) + "万";
            }
            else if (count >= 1000000 && count < 10000000)
            {
                mask_image.rectTransform.sizeDelta = new Vector2(82f, 24f);
                Playcount.text = Math.Round(a, 1) + "万";
            }
            else if (count >= 10000000) {
                mask_image.rectTransform.sizeDelta = new Vector2(87f, 24f);
                // From 10,000,000 up the unit switches to 千万: 23,000,000 shows "2.3千万".
                float b = (float)count / 10000000;
                Playcount.text = Math.Round(b, 1) + "千万";
            }
        }
    }

    public Image payTagBg;
    public Text payTagtText;
    /// <summary>
    /// Meant to be set in the inspector; new Color() on its own is (0,0,0,0).
    /// </summary>
    public Color needPayColor = new Color();
    public Color alreadyPayColor = new Color();

    public GameObject select_obj;

    //鼠标进入，名称滚动
    public void OnPointerEnter(PointerEventData eventData)
    {
        Name.OnScroll() ;
        playBtn.gameObject.SetActive(true);
        detailBtn.gameObject.SetActive(true);
        select_obj.gameObject.SetActive(true);
    }
    //鼠标离开，停止滚动
    public void OnPointerExit(PointerEventData eventData)
    {
        Name.OnStopScroll();
        playBtn.gameObject.SetActive(false);
        detailBtn.gameObject.SetActive(false);
        select_obj.gameObject.SetActive(false);
    }
    public void OnDetailBtn() {
        // The item is attached under "subscribe_Data" before the page is shown, so the detail page
        // can read it.
        ContextDefine.page_FilmDetail.AddBundle("subscribe_Data", data_);
        Singleton<ContextManager>.Instance.Show(ContextDefine.page_FilmDetail);
    }
    public void OnClickBtn()
    {
        SubscribeItemData data = data_;
        NetTools.DoWithDetecteNetStatus(() =>
        {
            // Film uses the film lookup, Teleplay and LiveRadio share the live lookup, and
            // Recommendpage and Arrange do nothing.
            switch (data.stype)
            {
                case ShopWindowType.Film:
                    ShopWindowModel.Instance.GetFilmDetail(data.linkArrangeValue, (WData d) =>
                    {
                        // Clears the tile's scale hover effect, when that component exists, before
                        // playback starts.
                        if (GetComponent<ScaleEffectAsLayoutItem>() != null) GetComponent<ScaleEffectAsLayoutItem>().OnPointerExit(null);
                        VideoDetail vd = (d as FilmDetailData).GetDetail();
                        SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.HistoryFlag = false;
                        // Playback starts only when the detail has a URL; otherwise nothing
                        // happens.
                        if (vd.Url != null)
                        { UICanvas.Instance.Restore(); SynSingleton<MovieMgr>.Instance.PlayVideo(vd); }
                    });
                    break;
                case ShopWindowType.Teleplay:
                case ShopWindowType.LiveRadio:
                    ShopWindowModel.Instance.GetLiveDetail(data.linkArrangeValue, (WData d) =>
                    {
                        VideoDetail vd = (d as LivePlayData).GetDetail();
                        if (vd.Url != null)
                        {
                            UICanvas.Instance.Restore();
                            SynSingleton<MovieMgr>.Instance.PlayVideo(vd);
                        }
                    });
                    break;
                case ShopWindowType.Recommendpage:
                case ShopWindowType.Arrange:
                    break;
            }
        });
    }
    /// <summary>
    /// Maps the video source to a label: Live gives "live", Wasu and Lewo give "recorded", and any
    /// other source gives "content_packge".
    /// </summary>
    public string getVedioType(VideoDetail vd)
    {
        string vedioType = "live";
        switch (vd.VideoFrom)
        {
            case VideoFrom.Live:
                vedioType = "live";
                break;
            case VideoFrom.Wasu:
            case VideoFrom.Lewo:
                vedioType = "recorded";
                break;
            default:
                vedioType = "content_packge";
                break;
        }
        return vedioType;

    }
}
