/*
 * Runs the lifecycle of the browse-history view. On enter it either reopens the list and page
 * saved in the context, or fetches history after a network check and shows the entries or an empty
 * tip. On exit it saves the panel's data and page into the context and destroys itself, while
 * pause and resume hide and restore the page slider. Each transition posts the history-toggle
 * notification, true while the view is showing.
 */
using UnityEngine;
using RallaLia.UI;
using Mivetix;
using RallaLia;


/// <summary>
/// 浏览历史视图模块 
/// </summary>
public class BrowseHistoryUIView : UITransitionView
{
    public GameObject emptyTip;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // OnExit adds this bundle, so returning with the same context reopens the saved page
        // instead of fetching again.
        if (context.ExistBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_HISTORY_RECOVERDATA))
        {
            //数据恢复
            HistoryViewRecoverData data = context.GetBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_HISTORY_RECOVERDATA) as HistoryViewRecoverData;
            gameObject.GetComponent<BrowseHistoryPanel>().InitData(data.historyData).Open(data.currentPageNum,false);
        }
        else
        {
            NetTools.DoWithDetecteNetStatus(()=>
            {
                int st = 0;
                // The token returned here is handed back to HideWaiting when the fetch callback
                // runs.
                st = GlobalUI.ShowWaiting();
                BrowsHistoryModel.Instance.GetBrowsHistory(0, 100,
                (d, totalPageNum) =>
                {
                    GlobalUI.HideWaiting(st);
                    // An empty or null result shows only the tip and leaves the panel without
                    // data.
                    if (d == null || d.Count == 0)
                    {
                        emptyTip.SetActive(true);
                    }
                    else
                    {
                        gameObject.GetComponent<BrowseHistoryPanel>().InitData(d).Open();
                        emptyTip.SetActive(false);
                    }
                });
            });
        }
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, true);

    }

    public override void OnExit(BaseContext context)
    {
        HistoryViewRecoverData hv = new HistoryViewRecoverData();
        // Data and page are read before Destroy so a later OnEnter can reopen them.
        hv.historyData = gameObject.GetComponent<BrowseHistoryPanel>().Data;
        hv.currentPageNum = gameObject.GetComponent<BrowseHistoryPanel>().CurrentPageNum;
        context.AddBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_HISTORY_RECOVERDATA, hv);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, false);

        base.OnExit(context);
        
        Destroy(this.gameObject);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, false);
        // Pausing hides the slider; OnResume re-creates it through RecoverPageSlider.
        GetComponent<ListDataBasePanel>().PauseToHidePageSlider();
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, true);
        GetComponent<ListDataBasePanel>().RecoverPageSlider();
    }

    public class HistoryViewRecoverData
    {
        public WData historyData;
        /// <summary>
        /// Defaults to the first page.
        /// </summary>
        public int currentPageNum = 1;
    }
}
