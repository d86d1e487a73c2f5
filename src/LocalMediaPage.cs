/*
 * Drives the local video management screen through four modes: no video, normal browsing,
 * importing and editing. EnterLocal asks SDKUtil for the imported videos and, in its callback,
 * fills the SelectList and switches to normal mode; the import and delete buttons later run their
 * SDKUtil call and reload through EnterLocal. ChangeStatu swaps the visible panel and button
 * listeners for a mode, sets the static selectStatu and broadcasts the mode. It then
 * re-initialises the shared page slider with SetPageData as its callback. The normal-mode page is
 * kept in LocalDataCache and read back through currentPage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;

public class LocalMediaPage : MonoBehaviour
{
    private enum CurrentStatu
    {
        NoVideo,
        Normal,
        Importing,        
        Editor
    }

    /// <summary>
    /// Starts as NoVideo so the first successful load's ChangeStatu(Normal) is not skipped by its
    /// same-mode early return.
    /// </summary>
    private  CurrentStatu m_statu = CurrentStatu.NoVideo;
    public GameObject NoVideInput;
    public GameObject NormalStatus;
    public GameObject ImportStatus;
    public GameObject EditorStatus;
    public GameObject VideoInfo;


    //for nomal
    public static bool selectStatu = false;
    public Button NoVideoImportBtn;

    //for impor
    public Button InputVideo;
    public Button InputCancel;
    public Button ImporAll;
    public Text ImportSelectInfo;

    //for Editor
    
    public Text EditorSelectInfo;
    public Button EditorDeleteBtn;
    public Button EditorCancelBtn;
    public Button EditorAll;

    public Button NormalEditorBtn;
    public Button NormalInputBtn;

    /// <summary>
    /// Clamps the cached page to the page count: a cached 5 with 3 pages yields 3; with no data it
    /// yields 0, which ChangePage ignores.
    /// </summary>
    private int currentPage{
        get
        {
            return LocalDataCache.GetInstance.currentLocalPage <= List.TotalPage ? LocalDataCache.GetInstance.currentLocalPage : List.TotalPage;
        }
    }

    /// <summary>
    /// Label for the select-all counts, pointed at the import or editor text when that mode starts;
    /// while null, SelectValueChange leaves labels alone.
    /// </summary>
    private Text m_currentSelectInfo;
    private void Start()
    {
        selectStatu = false;
        NoVideoImportBtn.onClick.AddListener(OnInputButtonStart);
        // Subscribes before EnterLocal because SelectList invokes this callback without a null
        // check when data is set.
        List.OnSelectValueChange += SelectValueChange;
        EnterLocal();
    }

    private void OnDisable()
    {

    }

    public void OnEnter()
    {
        // Hands the slider this list's page count and current page, with SetPageData to call on
        // page changes; OnExit detaches it with zero pages and no callback.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(List.TotalPage, currentPage, SetPageData,false));
    }
    
    public void OnExit()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0, 0, null, false));
    }

    private void OnEnable()
    {
    }

    private void EnableEditor()
    {
        EditorDeleteBtn.onClick.AddListener(OnEditorDeleteBtnClick);
        EditorCancelBtn.onClick.AddListener(OnEditorCancelBtnClick);
        EditorAll.onClick.AddListener(OnImporAllBtnClick);
    }

    private void DisableEditor()
    {
        EditorDeleteBtn.onClick.RemoveListener(OnEditorDeleteBtnClick);
        EditorCancelBtn.onClick.RemoveListener(OnEditorCancelBtnClick);
        EditorAll.onClick.RemoveListener(OnImporAllBtnClick);
    }

    private void EnableImport ()
    {
        InputVideo.onClick.AddListener(OnInputVideoBtnClick);
        InputCancel.onClick.AddListener(OnInputCancelBtnClick);
        ImporAll.onClick.AddListener(OnImporAllBtnClick);
        // With nothing to import, the select-all button is disabled and stops catching raycasts
        // too.
        if (List.ListData.Count <= 0)
        {
            ImporAll.interactable = false;
            ImporAll.image.raycastTarget = false;
        }
        else
        {
            ImporAll.interactable = true;
            ImporAll.image.raycastTarget = true;
        }
    }

    private void DisableImport()
    {
        InputVideo.onClick.RemoveListener(OnInputVideoBtnClick);
        InputCancel.onClick.RemoveListener(OnInputCancelBtnClick);
        ImporAll.onClick.RemoveListener(OnImporAllBtnClick);
    }

    private void OnImporAllBtnClick()
    {
        // An empty list counts as fully selected, so the toggle then just clears the selection.
        if (List.IsSelectAll())
        {
            List.ResetSelectList();
        }
        else
        {
            List.SelectAll();
        }
    }
    //------ NORMAL ------
    private void EnableNormal()
    {
        NormalInputBtn.onClick.AddListener(OnInputButtonStart);
        NormalEditorBtn.onClick.AddListener(OnNormalEditorBtnClick);
    }

    private void DisableNormal()
    {
        NormalInputBtn.onClick.RemoveListener(OnInputButtonStart);
        NormalEditorBtn.onClick.RemoveListener(OnNormalEditorBtnClick);
    }
    //end
    public SelectList List;
    private void EnterLocal()
    {
        SDKUtil.Instance.GetInputVideoInfo((data) =>
        {
            // No imported videos: shows the empty panel and clears the slider, leaving m_statu
            // unchanged.
            if (data.Count == 0)
            {
                VideoInfo.SetActive(false);
                NoVideInput.SetActive(true);
                List.SetListData(data);
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0, 0, null, false));
            }
            else
            {
                VideoInfo.SetActive(true);
                NoVideInput.SetActive(false);
                // Moves to page 1 before the new data is rendered so a reload starts from the
                // first page.
                List.Reset();
                List.SetListData(data);
                // Already in normal mode, ChangeStatu below returns early, so the saved page and
                // slider are restored here instead.
                if (m_statu == CurrentStatu.Normal)
                {
                    List.ChangePage(currentPage);
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(List.TotalPage, currentPage, SetPageData, false));
                }
                ChangeStatu(CurrentStatu.Normal);
            }
        });
    }

    /// <summary>
    /// With a zero total the label is left as is; otherwise it shows the fully-selected text when
    /// all are selected, or the counts, e.g. 2 of 5 gives (2/5).
    /// </summary>
    private void SelectValueChange(int selected,int total)
    {
        if (m_currentSelectInfo != null && total != 0)
        {
            if (selected == total)
            {
                m_currentSelectInfo.text = "取消全选";
            }
            else
            {
                m_currentSelectInfo.text = string.Format("全选 ({0}/{1})", selected, total);
            }
        }
        // Import and delete buttons are switched together; only the one on the visible panel
        // matters.
        if (selected > 0)
        {
            InputVideo.interactable = true;
            InputVideo.image.raycastTarget = true;
            EditorDeleteBtn.interactable = true;
            EditorDeleteBtn.image.raycastTarget = true;
        }
        else
        {
            InputVideo.interactable = false;
            InputVideo.image.raycastTarget = false;
            EditorDeleteBtn.interactable = false;
            EditorDeleteBtn.image.raycastTarget = false;
        }
    }

    /// <summary>
    /// Returns early for the current mode, which also keeps a mode's listeners from being added
    /// twice; each branch adds its own listeners and removes the other two modes'.
    /// </summary>
    private void ChangeStatu(CurrentStatu statu)
    {
        if (m_statu == statu) return;
        m_statu = statu;
        VideoInfo.SetActive(true);
        if (statu == CurrentStatu.Importing)
        {
            // The message id is the string's hash, the same key scheme OneToMoreEventListener
            // uses, so callbacks registered there under LocalStatu receive the mode.
            NotificationCenter.GetInstance().PostNotification("LocalStatu".GetHashCode(), "selecting");
            selectStatu = true;
            NormalStatus.SetActive(false);
            ImportStatus.SetActive(true);
            EditorStatus.SetActive(false);
            Title.text = "视频导入";
            EnableImport();
            DisableEditor();
            DisableNormal();
        }
        else if(statu == CurrentStatu.Editor)
        {
            NotificationCenter.GetInstance().PostNotification("LocalStatu".GetHashCode(), "selecting");
            selectStatu = true;
            NormalStatus.SetActive(false);
            ImportStatus.SetActive(false);
            EditorStatus.SetActive(true);
            Title.text = "本地管理";
            EnableEditor();
            DisableNormal();
            DisableImport();
        }
        else
        {
            List.ChangePage(currentPage);
            NotificationCenter.GetInstance().PostNotification("LocalStatu".GetHashCode(), "normal");
            selectStatu = false;
            NormalStatus.SetActive(true);
            ImportStatus.SetActive(false);
            EditorStatus.SetActive(false);
            Title.text = "本地管理";
            EnableNormal();
            DisableImport();
            DisableEditor();
        }
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(List.TotalPage,currentPage, SetPageData,false));
    }
    
    /// <summary>
    /// Slider callback; only normal mode writes the cache, so paging the import or editor list
    /// leaves the saved page alone.
    /// </summary>
    private void SetPageData(int page)
    {
        List.ChangePage(page);
        if (m_statu == CurrentStatu.Normal)
        {
            LocalDataCache.GetInstance.currentLocalPage = page;
        }
    }

    private void OnInputButtonStart ()
    {
        // Loads the videos not yet imported into the list and resets the label and buttons to zero
        // selected before entering import mode.
        WData data = SDKUtil.Instance.GetLocalNotInputVideo();
        NoVideInput.SetActive(false);
        List.Reset();
        List.SetListData(data);
        m_currentSelectInfo = ImportSelectInfo;
        SelectValueChange(0,data.Count);
        ChangeStatu(CurrentStatu.Importing);
    }

    private void OnNormalEditorBtnClick()
    {
        m_currentSelectInfo = EditorSelectInfo;
        SelectValueChange(0, List.ListData.Count);
        ChangeStatu(CurrentStatu.Editor);
    }

    private void OnInputVideoBtnClick ()
    {
        List<WData>  temp = List.GetSelectList();
        if (temp.Count == 0) return;
        // After import, EnterLocal reloads the imported list and, when it is non-empty, switches
        // back to normal because the mode is still Importing.
        SDKUtil.Instance.InputVideo(temp, data =>{
            EnterLocal(); 
        });
    }

    private void OnInputCancelBtnClick()
    {
        // Switches first, then reloads, because the list still holds the not-yet-imported videos.
        ChangeStatu(CurrentStatu.Normal);
        EnterLocal();
    }

    private void OnEditorDeleteBtnClick()
    {
        List<WData> deleteList = List.GetSelectList();
        if (deleteList.Count == 0) return;
        // Asks for confirmation; cancelling does nothing, confirming deletes the selection and
        // reloads.
        Singleton<PayMediaWarningManager>.Instance.ConfirmAndCancleShow(showType.ShowType3, "确定要移除选中视频吗？",
            () =>
            {
                SDKUtil.Instance.DeleteVideo(deleteList, data =>
                {
                    EnterLocal();
                });
            }, () => { });
    }

    private void OnEditorCancelBtnClick()
    {
        ChangeStatu(CurrentStatu.Normal);
    }

    private void Update()
    {
    }

    public Text Title;
}
