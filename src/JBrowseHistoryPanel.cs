/*
 * Drives a browse-history screen. It fetches history entries, shows them page by page in
 * HistoryList, and lets the user enter a select mode to delete chosen entries. Every fetch or
 * deletion ends in HistoryCallBack, which reloads the list, restores the saved page (clamped to
 * the page count), toggles the empty-state view and sets up the shared page slider again. The
 * SelectWithDelete bar drives select-all, confirm and cancel, and SelectValueChange keeps the
 * bar's label and confirm button in step with the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;

public class JBrowseHistoryPanel: UITransitionView,CustomEvent.ISlideHandler
{
    public GameObject EditorStatus;
    public GameObject SelectStatus;
    public SelectList HistoryList;
    /// <summary>
    /// Static, so it is shared by every instance. It is true while in select mode, set by Editor
    /// and cleared by Chance and Awake.
    /// </summary>
    public static bool SelectStatu = false;
    public SelectWithDelete SWD;
    public Button EditorBtn;
    public GameObject NoCache;
    WData historyData;
    /// <summary>
    /// Mirrors LocalDataCache's currentHistoryPage, but HistoryCallBack clamps it to
    /// HistoryList.TotalPage.
    /// </summary>
    private int currentPage = 1;
    public LayoutGroup Group;

    void Awake()
    {
        SWD.ConfirmClick += SelectConfirm;
        SWD.ChannelClick += Chance;
        SWD.SelectAllClick += SelectAll;

        SelectStatu = false;
        EditorBtn.onClick.AddListener(Editor);
        this.HistoryList.OnSelectValueChange += SelectValueChange;
        // Initial load; HistoryCallBack receives the result and builds the whole view.
        BrowsHistoryModel.Instance.GetBrowsHistory(0, 1000, HistoryCallBack);
    }

    private void SelectAll()
    {
        int total = HistoryList.ListData.Count;
        if (total == 0) return;
        var selected = HistoryList.GetSelectList().Count;
        // Works as a toggle: with 5 of 5 selected it clears the selection, and with 3 of 5 it
        // selects all five.
        if (selected == total)
        {
            HistoryList.ResetSelectList();
        }
        else
        {
            HistoryList.SelectAll();
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE,true);
        
    }

    public override void OnExit(BaseContext context)
    {
        // Saves the current page under "historyPage" so a later HistoryCallBack can restore it.
        context.AddBundle("historyPage",LocalDataCache.GetInstance.currentHistoryPage);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, false);
        
        
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        NotificationCenter.GetInstance()
                .PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, false);
        // Resets the shared slider to 1 page with no callback, so page changes don't reach this
        // panel while it is paused.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(1, 1, null, false));
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE,true);
        // Fetches again. The next line posts the page counts held now, and HistoryCallBack posts
        // them again after reloading.
        BrowsHistoryModel.Instance.GetBrowsHistory(0, 1000, HistoryCallBack);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(HistoryList.TotalPage, currentPage, SetPageData, false));
    }

    void ShowNoCache()
    {
        // NoCache is switched on here when the list is empty and hidden again once entries come
        // back.
        if (HistoryList.ListData.Count == 0)
        {
            EditorStatus.SetActive(false);
            NoCache.SetActive(true);
        }
        else
        {
            EditorStatus.SetActive(true);
            NoCache.SetActive(false);
        }
    }

    void OnEnable()
    {
    }

    void HistoryCallBack(WData data, int page)
    {
        Group.enabled = true;
        this.HistoryList.SetListData(data);
        historyData = data;
        ResetEditorStatu();
        // A saved page is popped once read, so it applies a single time; without one, the view
        // returns to page 1.
        if(ContextDefine.page_BrowseHistory.ExistBundle("historyPage"))
        {
            LocalDataCache.GetInstance.currentHistoryPage = (int)ContextDefine.page_BrowseHistory.GetBundle("historyPage");
            ContextDefine.page_BrowseHistory.PopBundle("historyPage");
        }
        else
            LocalDataCache.GetInstance.currentHistoryPage = 1;
        // A saved page 5 with only 3 pages gives page 3.
        currentPage = LocalDataCache.GetInstance.currentHistoryPage <= HistoryList.TotalPage ? LocalDataCache.GetInstance.currentHistoryPage: HistoryList.TotalPage;
        HistoryList.ChangePage(currentPage);
        ShowNoCache();
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(this.HistoryList.TotalPage, currentPage, SetPageData, false));
    }

    void ResetEditorStatu()
    {
        // Passing 0 selected disables confirm and resets the label; with an empty list, 0 equals
        // the total.
        SelectValueChange(0, HistoryList.ListData.Count);
        if (HistoryList.ListData.Count == 0)
        {
            SWD.EnableAllBtn(false);
        }
        else
        {
            SWD.EnableAllBtn(true);
        }
    }

    void SelectValueChange(int selected, int total)
    {
        // Also true for 0 of 0, so an empty list shows the all-selected text; otherwise the label
        // carries both counts, e.g. 2/5.
        if (selected == total)
        {
            SWD.SetSelectText(@"取消全选");
        }
        else
        {
            SWD.SetSelectText(string.Format(@"全选（{0}/{1}）", selected, total));
        }

        if (selected > 0)
        {
            SWD.EnableConfirmBtn(true);
        }
        else
        {
            SWD.EnableConfirmBtn(false);
        }
    }

    void SelectConfirm()
    {
        var selected = HistoryList.GetSelectList();
        if (selected.Count == 0)
        {
            return;
        }
        List<string> ids = new List<string>();
        for (int i = 0; i < selected.Count; i++)
        {
            BrowsHistoryData data = selected[i] as BrowsHistoryData;
            ids.Add(data.Id.ToString());
        }

        PayMediaWarningManager.Instance.ConfirmAndCancleShow(showType.BROWSEHISTORYREMOVE, "确定要移除选中视频吗？", delegate ()
        {
            BrowsHistoryModel.Instance.DeleteCacheByIds(ids, delegate (bool isSuccess, string data)
           {
               // On success the local copy is filtered instead of fetched again; on failure
               // historyData is unchanged, but select mode still ends and the list is redrawn.
               if (isSuccess)
               {
                   historyData = RemoveList(ids);
               }

               Chance();
               HistoryCallBack(historyData, LocalDataCache.GetInstance.currentHistoryPage);
           });
        }, delegate ()
        {
        });
    }

    WData RemoveList(List<string> ids)
    {
        // Builds a new WData holding only entries whose id is not in ids, and leaves historyData
        // untouched: for ids 1, 2, 3 with ["2"] it returns 1 and 3.
        WData after = new WData();
        for (int i = 0; i < historyData.Count; i++)
        {
            BrowsHistoryData data = historyData[i] as BrowsHistoryData;
            string itemId = data.Id.ToString();
            if (!ids.Contains(itemId))
            {
                after.AddWData(data);
            }
        }
        return after;
    }

    void Editor()
    {
        EditorStatus.SetActive(false);
        SelectStatus.SetActive(true);
        ResetEditorStatu();
        // The notification id is the hash of the string "HistorySelect"; listeners must use the
        // same expression, as Chance does.
        NotificationCenter.GetInstance().PostNotification("HistorySelect".GetHashCode(), "selecting");
        SelectStatu = true;
    }

    /// <summary>
    /// Slider callback that updates the list, the cache and currentPage together, so later reloads
    /// return to this page.
    /// </summary>
    void SetPageData(int page)
    {
        HistoryList.ChangePage(page);
        LocalDataCache.GetInstance.currentHistoryPage = page;
        currentPage = page;
    }

    void Chance()
    {
        EditorStatus.SetActive(true);
        SelectStatus.SetActive(false);
        this.HistoryList.ResetSelectList();
        SelectStatu = false;
        NotificationCenter.GetInstance().PostNotification("HistorySelect".GetHashCode(), "normal");
    }

    public void OnSlide(UnityEngine.EventSystems.AxisEventData eventData)
    {

        // Left and right swipes are forwarded to the page slider; other directions are ignored.
        if (eventData.moveDir == UnityEngine.EventSystems.MoveDirection.Left)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_Left_EVENT, null);
        }
        else if (eventData.moveDir == UnityEngine.EventSystems.MoveDirection.Right)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_RIGHT_EVENT, null);
        }
    }
}
