/*
 * Keeps one cached-video tile in step with a DownloadData object. UpdateItemData fills in the
 * name, the size in megabytes and the cover URL. It applies the current status at once, then
 * registers CallBackStatus, which switches the pause, continue and error buttons and the mask for
 * each later status. Update refreshes the progress fills from data.Process every 0.2 real seconds,
 * so it relies on UpdateItemData having run first. Selecting for deletion keeps
 * CacheMediaPageManager's SelectNum and DeleteList in step with data.selected. Hovering scrolls
 * the name and, for finished videos outside edit mode, shows the play overlay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RallaLia.UI;

public class CacheMediaItemManager : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler {

    /// <summary>
    /// 影片的id唯一标识
    /// </summary>
    protected string MediaId;
    protected int ItemState;
    //影片的封面
    public WebImage ItemTexture;
    //影片名字;
    public MaskScrollText MediaName;
    //影片大小
    public Text MediaSize;
    //加载百分比
    private float loadPercent;
    public Image loadbtnPer_img;
    public Image selectbtnPer_img;
    public Image contibtnPer_img;
    public Button downloadBtn;
    public Button continueBtn;
    public Button Select_btn;
    public Button playBtn;
    public Button ErrorBtn;
    public Button ItemPrefab;
    public GameObject selectImg;
    public DownloadData  data=null;
    public Texture defaultimage=null;

    public Image status_img = null;

    public Sprite waitingSprite = null;

    public Sprite stopSprite = null;

    public bool isSelect = false;

    public GameObject maskImage;

    public GameObject OtherBtnObj;

    public GameObject Select_whiteImg;
    public GameObject Select_maskImg;

    Task task = null;

    /// <summary>
    /// Refresh interval in real seconds: at 0.2, Update calls RefreshLoadingPercent about five
    /// times a second, and Time.timeScale has no effect on it because realtimeSinceStartup is used.
    /// </summary>
    private float Delay = 0.2f;
    private float CurrentTime = 0f;
    private WaitForSeconds A=new WaitForSeconds(2);
    void Start()
    {
        Select_btn.gameObject.SetActive(false);
        // Starting the clock here makes the first progress refresh wait one full Delay.
        CurrentTime = Time.realtimeSinceStartup;
        // downloadBtn is the button visible during PreDownLoad and Loading (see CallBackStatus),
        // so it pauses; continueBtn, visible in Wating and Stop, restarts the download.
        downloadBtn.onClick.AddListener(() =>
          {
              data.Pause();
              Debug.Log("暂停");
          });
        continueBtn.onClick.AddListener(() =>
        {
            data.Start();
            Debug.Log("继续");
        });
    }

    void Update()
    {
        if (Time.realtimeSinceStartup - CurrentTime >= Delay)
        {
            RefreshLoadingPercent();
            CurrentTime = Time.realtimeSinceStartup;
        }
    }


    //进入影片播放
    public void OnItemClick()
    {
        // Plays the finished download in the movie scene context, passing the detail, the video
        // and render types and the PlayUrl from data.
        MovieMgr.Instance.PlayDownLoadVideo(ContextDefine.scene_movie, data.GetDetail(), data.VideoType, data.RenderType, data.PlayUrl);

             
        Debug.Log("播放"+data.PlayUrl);
    }
   
    public void UpdateItemData(DownloadData _data)
    {
        // The data's single status slot is let go when the tile shows other data or is destroyed.
        if (data != null && data.DownLoadStaus == (System.Action<DownloadStatu>)CallBackStatus) data.DownLoadStaus = null;
        data = _data;

        MediaName.RealText = data.Name;
        // Dividing by 1024 twice gives megabytes: a TotalSize of 5,242,880 shows as 5M.
        MediaSize.text = data.TotalSize/1024/1024 + "M";


        ItemTexture.ImageUrl=_data.PicUrl;

        // The current status is applied before the listener is added, so the tile is correct
        // before any status change arrives.
        CallBackStatus(_data.DType);
        data.AddStatuListener(CallBackStatus);
        Debug.Log("loadStatus==>"+_data.DType);
            Debug.Log("dataseize==>"+_data.TotalSize/1024/1024);
    }
    /// <summary>
    /// Maps a download status to the controls that are visible; a status other than the five
    /// handled here leaves the tile unchanged.
    /// </summary>
    public void CallBackStatus(DownloadStatu status)
    {
        // A running download (Loading) shows the pause button, as at the start.
        if (status == DownloadStatu.PreDownLoad || status == DownloadStatu.Loading)
        {
            #region 初始化
            downloadBtn.gameObject.SetActive(true);
            continueBtn.gameObject.SetActive(false);
            ErrorBtn.gameObject.SetActive(false);
            maskImage.SetActive(true);
            #endregion
        }
        else if (status == DownloadStatu.Wating)
        {
            continueBtn.gameObject.SetActive(true);
            // Wating and Stop share the continue button and differ only in the sprite on
            // status_img; both also redraw the fill from data.Process.
            status_img.sprite = waitingSprite;
            downloadBtn.gameObject.SetActive(false);
            ErrorBtn.gameObject.SetActive(false);
            maskImage.SetActive(true);
            setPercent(data.Process);
        }
        else if (status == DownloadStatu.Stop)
        {
            continueBtn.gameObject.SetActive(true);
            status_img.sprite = stopSprite;
            downloadBtn.gameObject.SetActive(false);
            ErrorBtn.gameObject.SetActive(false);
            maskImage.SetActive(true);
            setPercent(data.Process);
        }
        else if (status == DownloadStatu.Complete)
        {
            // In edit mode the tile and play buttons are made non-interactive, so clicking a
            // finished item while selecting does not start playback.
            if (CacheMediaPageManager.GetInstence().isEdit)
            {
                ItemPrefab.GetComponent<Button>().interactable = false;
                playBtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                ItemPrefab.GetComponent<Button>().interactable = true;
                playBtn.GetComponent<Button>().interactable = true;
            }

            downloadBtn.gameObject.SetActive(false);
            continueBtn.gameObject.SetActive(false);
            ErrorBtn.gameObject.SetActive(false);
            maskImage.SetActive(false);

            // Runs on every Complete status, including the first one that UpdateItemData applies.
            CacheMediaPageManager.GetInstence().SetStoreSpace();
        }
		else if (status == DownloadStatu.Error) 
		{	
            // The error is posted before this item's retry observer is removed, so a failed retry
            // shows the toast once.
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.CACHE_DOWNLOAD_ERROR_RESULT, null);
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.CACHE_DOWNLOAD_ERROR_RESULT, OnListerErrorResult);
            continueBtn.gameObject.SetActive(false);
            downloadBtn.gameObject.SetActive(false);
            ErrorBtn.gameObject.SetActive(true);
            maskImage.SetActive(true);
            Debug.Log(MediaName.RealText +"下载错误");
		}
    }
    //刷新加载百分率
    private void RefreshLoadingPercent()
    {
        // Only Complete and PreDownLoad also rewrite the size label from TotalSize; every other
        // status refreshes the fills alone.
        if (data.DType == DownloadStatu.Complete || data.DType == DownloadStatu.PreDownLoad)
        {
            setPercent(data.Process);
            MediaSize.text = data.TotalSize / 1024 / 1024 + "M"; 
            Debug.Log("data.TotalSize==》" + data.TotalSize);
        }
        else {
            setPercent(data.Process);
        }
    }
    /// <summary>
    /// 设置加载百分比
    /// </summary>
    /// <param name="per"></param>
    private void setPercent(float per)
    {
        // The pause and continue images get the same fill, so switching between those buttons
        // keeps the shown progress; fillAmount is clamped to 0–1, so a Process of 0.35 fills 35%.
        loadbtnPer_img.GetComponent<Image>().fillAmount = per;

        contibtnPer_img.GetComponent<Image>().fillAmount = per;
    }
    /// <summary>
    /// 出现下载错误，
    /// </summary>
    public void OnDownloadError()
    {
       
        // The observer is added before data.Start(), so if the retry fails, the post in
        // CallBackStatus' Error branch reaches OnListerErrorResult.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.CACHE_DOWNLOAD_ERROR_RESULT, OnListerErrorResult);
        
        data.Start();
    }

    void OnListerErrorResult(object x)
    {
        ToastViewManager.GetInstence().ShowAutoDisappearDialog("缓存错误，无法继续下载", 3);
    }
    /// <summary>
    /// 控制选择按钮对应的选择删除图片的状态
    /// </summary>
    public void OnSelectBtnFun()
    {

        // Each click flips the state and, in the same branch, moves SelectNum by one and adds or
        // removes this data in DeleteList, so both change together; SetSelectNum then refreshes
        // the page.
        isSelect = !isSelect;
        data.selected = isSelect;
        selectImg.SetActive(isSelect);
        Debug.Log("selectImg ==>" + isSelect);
        if (isSelect)
            selectbtnPer_img.gameObject.SetActive(true);
        else
            selectbtnPer_img.gameObject.SetActive(false);
        Debug.Log("isSelect===>"+isSelect);
        if (isSelect)
        {
            CacheMediaPageManager.GetInstence().SelectNum++;
            Debug.Log("GetInstence().SelectNum==>" + CacheMediaPageManager.GetInstence().SelectNum);
            CacheMediaPageManager.GetInstence().DeleteList.Add(data);
        }
        else
        {
            CacheMediaPageManager.GetInstence().SelectNum--;
            CacheMediaPageManager.GetInstence().DeleteList.Remove(data);
        }
        CacheMediaPageManager.GetInstence().SetSelectNum();
        
    }

    /// <summary>
    /// 点击顶部选择按钮后该item选择
    /// </summary>
    public void SelectItem(bool isshow)
    {
        // Unlike OnSelectBtnFun, this sets the selection without touching SelectNum or DeleteList.
        isSelect = isshow;
        data.selected = isSelect;
        selectImg.SetActive(isshow);
        if (isshow)
            selectbtnPer_img.gameObject.SetActive(true);
        else
            selectbtnPer_img.gameObject.SetActive(false);
        Debug.Log("SelectItem=selected=》" +data.selected);
    } 
    /// <summary>
    /// 设置左右两边的选择勾选按钮是否显示
    /// </summary>
    public void ShowSelectBtn(bool isshow)
    {
        // Showing the select button hides OtherBtnObj, and hiding it shows OtherBtnObj again,
        // because ControlOtherbtn inverts the flag.
        Select_btn.gameObject.SetActive(isshow);
        ControlOtherbtn(isshow);

    }
    /// <summary>
    /// 是否控制else类似子元素的状态
    /// </summary>
    public void ControlOtherbtn(bool isclose)
    {
        OtherBtnObj.SetActive(!isclose);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        MediaName.OnScroll();
        // The name scrolls on every hover; the play button and selection highlights appear only
        // for Complete downloads while the page is not in edit mode.
        if (data.DType == DownloadStatu.Complete )
        {
            if (!CacheMediaPageManager.GetInstence().isEdit)
            {
                playBtn.gameObject.SetActive(true);
                Select_whiteImg.SetActive(true);
                Select_maskImg.SetActive(true);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MediaName.OnStopScroll();
        // Exit hides the overlay unconditionally, which also covers items that never showed it.
        playBtn.gameObject.SetActive(false);
        Select_whiteImg.SetActive(false);
        Select_maskImg.SetActive(false);
    }
    void OnDestroy()
    {
        // Drops the retry observer that OnDownloadError may have added.
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.CACHE_DOWNLOAD_ERROR_RESULT, OnListerErrorResult);
        if (data != null && data.DownLoadStaus == (System.Action<DownloadStatu>)CallBackStatus) data.DownLoadStaus = null;
    }
}
