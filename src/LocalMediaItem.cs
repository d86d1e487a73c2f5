/*
 * Shows one local media entry in a list: thumbnail, title, size text and a selection mark, and
 * starts playback from its play button. Assigning data resets the view through DataChange, which
 * loads the thumbnail, picks the normal or selecting layout from LocalMediaPage.selectStatu and
 * restores a selection stored on the LocalMediaWData. Selection is written both to the item and to
 * its data, and is ignored while the page is not in selecting mode. From Awake until OnDestroy it
 * listens on NotificationCenter for layout changes and thumbnail notifications, and it handles
 * enter and exit events to show the play button and highlight.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
public class LocalMediaItem : MonoBehaviour, ISelect, IData, IUEventListener, IListItemShow
{
    private WData m_data;
    private bool m_select;
    private bool m_canSelected;
    public RectTransform SelectStatu, NomalStatu;
    public GameObject SelectItem;
    public RawImage Bg;
    public GameObject DefaultImgage;
    public Text SizeText;
    public MaskScrollText Name;
    public GameObject SelectedBg;
    private Texture CacheTexture;
    public Button PlayBtn;
    public bool EventHandler(string eventType, UEventData eventData, GameObject eventGameObject)
    {
        // PlayMovie is added as a listener on each enter and removed on exit, so alternating enter
        // and exit keeps at most one subscription.
        if (eventType == "enter")
        {
            Name.OnScroll();
            if (!LocalMediaPage.selectStatu)
            {
                PlayBtn.gameObject.SetActive(true);
                PlayBtn.onClick.AddListener(PlayMovie);
            }
            if (SelectedBg != null)
            {
                SelectedBg.SetActive(true);
            }
            return true;
        }
        else if (eventType == "exit")
        {
            Name.OnStopScroll();
            PlayBtn.gameObject.SetActive(false);
            PlayBtn.onClick.RemoveListener(PlayMovie);
            if (SelectedBg != null)
            {
                SelectedBg.SetActive(false);
            }
            return true;
        }
        return false;
    }
    public WData data
    {
        get
        {
            return m_data;
        }
        set
        {
            // Assigning the same reference again does not reload the view.
            if (m_data == value) return;
            m_data = value;
            DataChange();
        }
    }

    public bool selected
    {
        get
        {
            return m_select;
        }
        set
        {
            var localmediadata = (LocalMediaWData)data;
            // Outside selecting mode the assignment is ignored, so both m_select and the data flag
            // keep their values.
            if (!LocalMediaPage.selectStatu)
            {
                return;
            }
            if (m_select == value) return;
            // Stored on the data as well, so DataChange can restore the choice when the item is
            // bound to it again.
            localmediadata.selected = value;
            m_select = value;
            SelectChange();
        }
    }
    private void PlayMovie()
    {
        var local = (LocalMediaWData)data;
        VideoDetail vd = new VideoDetail();
        vd.Title = local.Title;
        vd.Id = local.Id;
        vd.ContainerStype = ShopWindowType.LocalMedia;
        vd.VideoFrom = VideoFrom.Local;
        vd.linkValueInContainer = local.LocalPath;
        MovieMgr.Instance.PlayMediaVideo(new string[] { "file://" + local.LocalPath }, vd, SourceMode.SM_OFFLINE, RallaLia.UI.ContextDefine.scene_movie, FormatMode.FM_2D, SpaceMode.SM_DEFAULT, new object[] { local.Title });
    }

    /// <summary>
    /// 数据更改
    /// </summary>
    private void DataChange()
    {
        var media = (LocalMediaWData)data;
        // Cleared first so ShowImage cannot show the previous entry's texture and LoadImage
        // fetches again.
        CacheTexture = null;
        Bg.gameObject.SetActive(false);
        DefaultImgage.SetActive(true);
        LoadImage();
        Name.RealText = media.Title;
        // Whole tenths of a MB: 2,088,960 bytes show as "1.9M".
        SizeText.text = (media.Size * 10 / 1048576 / 10.0f) + "M";
        if (LocalMediaPage.selectStatu)
            StatuChange("selecting");
        else StatuChange("normal");
        // Cleared directly, bypassing the setter, so the mark resets in any mode; the setter then
        // re-selects from the data flag, which only takes effect in selecting mode.
        m_select = false;
        SelectChange();
        if (media.selected)
        {
            selected = true;
        }
    }

    private void LoadImage()
    {
        // Nothing is loaded when a texture is already cached or Show is false.
        if (ShowImage() || !_show) return;
        var local = (LocalMediaWData)data;
        if (File.Exists(local.ImgUrl))
        {
            Debug.Log("success");
            // The thumbnail file is read only on Android; on other platforms the default image
            // stays.
            if (Application.platform == RuntimePlatform.Android)
                StartCoroutine(LoadingThumbnail("file://" + local.ImgUrl));
        }
        else
        {
            // Without a thumbnail file the plugin is asked for one, and ThumbNailCallBack retries
            // on the LoadThumbNail notification.
            PluginInterface.RetriveMediaThumbnail();
        }
    }

    private void ThumbNailCallBack(object obj)
    {
        var strs = (string[])obj;
        if (strs != null && strs.Length > 0)
        {
            // The check and reload run on the main thread through Loom; strs[1] is compared with
            // the entry's id, so only the matching item reloads.
            Loom.QueueOnMainThread(() =>
            {
                var local = (LocalMediaWData)data;
                if (local == null) return;
                if (strs[1] == local.Id)
                {
                    LoadImage();
                }
            });
        }
    }
    private bool ShowImage()
    {
        if (CacheTexture != null)
        {
            Bg.gameObject.SetActive(true);
            Bg.texture = CacheTexture;
            DefaultImgage.SetActive(false);
            return true;
        }
        return false;
    }

    private bool _show;
    public bool Show
    {
        get
        {
            return _show;
        }
        set
        {
            // Setting Show triggers a load, so thumbnails can wait until the item is shown.
            _show = value;
            LoadImage();
        }
    }

    IEnumerator LoadingThumbnail(string path)
    {
            Debug.Log(path);
        var load_thumbnail = new WWW(path);
        yield return load_thumbnail;
            // Only a non-null texture is cached; otherwise the default image stays.
            if (load_thumbnail.texture != null)
            {
                CacheTexture = load_thumbnail.texture;
                ShowImage();
            }
    }

    private void SelectChange()
    {
        SelectItem.SetActive(m_select);
    }

    public void OnDestroy()
    {
        // Removes the same two observers that Awake registers.
        NotificationCenter.GetInstance().RemoveObsever("LocalStatu".GetHashCode(), StatuChange);
        NotificationCenter.GetInstance().RemoveObsever("LoadThumbNail".GetHashCode(), ThumbNailCallBack);
    }

    private void StatuChange(object statu)
    {
        var ustatu = (string)statu;
        if (ustatu == "selecting")
        {
            SelectStatu.gameObject.SetActive(true);
            NomalStatu.gameObject.SetActive(false);
            // The UTriggerClick component is enabled only in the selecting layout.
            GetComponent<UTriggerClick>().enabled = true;
        }
        else
        {
            SelectStatu.gameObject.SetActive(false);
            NomalStatu.gameObject.SetActive(true);
            GetComponent<UTriggerClick>().enabled = false;
        }
    }

    void Awake()
    {
        NotificationCenter.GetInstance().AddObsever("LocalStatu".GetHashCode(), StatuChange);
        NotificationCenter.GetInstance().AddObsever("LoadThumbNail".GetHashCode(), ThumbNailCallBack);
    }

    void Update()
    {
        
    }
}
