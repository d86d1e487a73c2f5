/*
 * A list cell for one local video, holding a brief, showing its title and cover, and starting
 * playback when clicked. UpdateLocalVideo stores the brief, and OnLoadThumbnail then loads a
 * cached cover PNG named after the brief's Id, or shows a placeholder if no file exists. A click
 * adds observers for the detail-success and detail-failure notifications and then asks for the
 * detail by Id. Each handler removes both observers, so each request gets one pair. On success,
 * title tags pick the stereo format and space mode, offline playback starts, and the scene
 * selection page opens with the brief attached. Pointer enter and exit switch the hover visuals.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CustomEvent;
using UnityEngine.EventSystems;
using RallaLia;
using RallaLia.UI;


public class LocalMediaItemManager : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    /// <summary>
    /// Optional highlight; both pointer handlers null-check it before use.
    /// </summary>
    public GameObject selectedBg;
    private string imgURl = "";
	public RawImage MediaAppImge;
	public MaskScrollText MediaAppName;
	public GameObject playBtn;
    /// <summary>
    /// Set by UpdateLocalVideo; its Id keys both the detail request and the cover file name.
    /// </summary>
    public VideoBrief item;//标题对应的影片数据
    /// <summary>
    /// Placeholder object shown while no cover texture is applied.
    /// </summary>
    public GameObject default_texture;

    /// <summary>
    /// Both observers are added before GetDetail runs. Whichever reply arrives removes both, so
    /// repeated clicks do not pile up handlers.
    /// </summary>
    public void OnItemClicked()
    {
        DataManager.Instance.LocalMedia.Notifiter.AddObsever(NotificationDefine.LOCALMEDIA_DETAIL_SUCCESS, OnReceiveLocalMediaDetail);
        DataManager.Instance.LocalMedia.Notifiter.AddObsever(NotificationDefine.LOCALMEDIA_DETAIL_FAILED, GetDetailFailed);
        DataManager.Instance.LocalMedia.GetDetail(item.Id);

    }

    void OnReceiveLocalMediaDetail(object x)
    {
        // The notification payload must be an IVideoDetailContainer; any other type throws here.
        IVideoDetailContainer container = (IVideoDetailContainer)x;
        VideoDetail detail = container.GetDetail();
		detail.ContainerStype = ShopWindowType.LocalMedia;
        Debug.Log("localPath==> " + detail.LocalPath);

        string title = detail.Title;
        // Titles with "_F" play panoramic, in the 3D layout their tag names.
        if (title.Contains("_F"))
        {   
            // "3DUD_F" is tested before "3DLR_F", and a "_F" title with neither tag falls back to
            // 2D. For example, "trip_3DLR_F" plays as FM_3DLR with SM_Pano.
            if (title.Contains("3DUD_F"))
            {
                SynSingleton<MovieMgr>.Instance.PlayMediaVideo(new string[] { "file://" + detail.LocalPath }, detail, SourceMode.SM_OFFLINE, ContextDefine.scene_movie, FormatMode.FM_3DUD, SpaceMode.SM_Pano, detail.Title);
            }
            else if (title.Contains("3DLR_F"))
            {
                SynSingleton<MovieMgr>.Instance.PlayMediaVideo(new string[] { "file://" + detail.LocalPath }, detail, SourceMode.SM_OFFLINE, ContextDefine.scene_movie, FormatMode.FM_3DLR, SpaceMode.SM_Pano, detail.Title);
            }
            else
            {
                SynSingleton<MovieMgr>.Instance.PlayMediaVideo(new string[] { "file://" + detail.LocalPath }, detail, SourceMode.SM_OFFLINE, ContextDefine.scene_movie, FormatMode.FM_2D, SpaceMode.SM_Pano, detail.Title);
            }
        }
        else
        {
            //清除之前的数据
            ContextDefine.page_MovieSceneSelection.ClearBundles();
            // Only this non-panoramic branch clears the page's earlier bundles before "LocalBrief"
            // is added below.
            FormatMode fmode;
            // "3DUD" takes precedence over "3DLR", so "clip_3DLR" gives FM_3DLR with SM_DEFAULT,
            // and an untagged title gives FM_2D.
            if (detail.Title.Contains("3DUD"))
            {
                fmode = FormatMode.FM_3DUD;
            }
            else if (detail.Title.Contains("3DLR"))
            {
                fmode = FormatMode.FM_3DLR;
            }
            else
            {
                fmode = FormatMode.FM_2D;
            }

            SynSingleton<MovieMgr>.Instance.PlayMediaVideo(new string[] { "file://" + detail.LocalPath }, detail, SourceMode.SM_OFFLINE, ContextDefine.scene_movie, 
                fmode, SpaceMode.SM_DEFAULT, detail.Title);
        }
        
        // The bundle is added before Show so the selection page can read the brief when it opens.
        ContextDefine.page_MovieSceneSelection.AddBundle("LocalBrief", item);
        ContextManager.Instance.Show(ContextDefine.page_MovieSceneSelection);


        Debug.Log("LocalMediaPath ==" + detail.LocalPath);
        DataManager.Instance.LocalMedia.Notifiter.RemoveObsever(NotificationDefine.LOCALMEDIA_DETAIL_SUCCESS, OnReceiveLocalMediaDetail);
        DataManager.Instance.LocalMedia.Notifiter.RemoveObsever(NotificationDefine.LOCALMEDIA_DETAIL_FAILED, GetDetailFailed);
    }

    private void GetDetailFailed(object x)
    {
        // The warning is shown for 3 seconds, and no playback or page change happens on failure.
        Warn.UIWarnning.Show("数据加载失败", null, 3f);
        DataManager.Instance.LocalMedia.Notifiter.RemoveObsever(NotificationDefine.LOCALMEDIA_DETAIL_SUCCESS, OnReceiveLocalMediaDetail);
        DataManager.Instance.LocalMedia.Notifiter.RemoveObsever(NotificationDefine.LOCALMEDIA_DETAIL_FAILED, GetDetailFailed);
    }

    public void UpdateLocalVideo(VideoBrief item)
    {
        // The parameter shadows the field, so the assignment needs this.
        this.item = item;
        MediaAppName.RealText = item.Title;
    }


    protected void LoadTexture(string url, float delay)
    {
        // Records the URL, then starts the sized texture load in LoadImageTexture.
        imgURl = url;
        StartCoroutine(LoadImageTexture(url));
    }

    public void OnLoadThumbnail()
    {
        string _localpath = Path.Combine(VRApplication.PersistDataPath, "CoverFolder");
        // For Id "42" this gives PersistDataPath/CoverFolder/LocalMedia42.png, the same name the
        // page manager checks when it asks for thumbnails.
        string _filepath = Path.Combine(_localpath, "LocalMedia" + item.Id + ".png");
        if (File.Exists(_filepath))
        {
            Debug.Log("OnLoadThumbnail, Item path"+_filepath);
            StartCoroutine(LoadingThumbnail("file://" + _filepath));
        }
        else
        {
            Debug.Log("FilePath is null==>");
            // Clearing the texture stops a reused cell from keeping the previous video's cover.
            MediaAppImge.texture = null;
            default_texture.SetActive(true);
        }
   
    }

    IEnumerator LoadingThumbnail(string path)
    {
        Debug.Log(path);
        WWW www = new WWW(path);
        // Waits for the file read to finish before assigning the texture and hiding the
        // placeholder.
        yield return www;
        MediaAppImge.texture = www.texture;
        default_texture.SetActive(false);
        yield return new WaitForEndOfFrame();
    }

    protected IEnumerator LoadImageTexture(string url)
    {
        // The texture is requested at the cell's RectTransform sizeDelta, truncated to whole
        // pixels.
        TexureResult tex = TextureManager.LoadAsync(url, (int)GetComponent<RectTransform>().sizeDelta.x, (int)GetComponent<RectTransform>().sizeDelta.y);

        yield return tex;

        // The texture is applied only when the load reports isDone; otherwise the placeholder
        // state is left as it was.
        if (tex.isDone)
        {
            MediaAppImge.texture = tex.texture;
            default_texture.SetActive(false);
        }
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        playBtn.SetActive(true);
        MediaAppName.OnScroll();
        if (selectedBg != null)
        {
            selectedBg.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        playBtn.SetActive(false);
        MediaAppName.OnStopScroll();
        if (selectedBg != null)
        {
            selectedBg.SetActive(false);
        }

    }

}
