/*
 * Opens the browse history panel while this view is active. On enter, if UICanvas.Recovery
 * succeeds, it loads the panel prefab from Resources, shows an instance and tells the side panel
 * to mark its toggle. On exit, the instance is destroyed only when CloseCurrent succeeds. Pause
 * and resume clear and restore the toggle.
 */
using UnityEngine;
using RallaLia.UI;

public class HistoryRoot : UITransitionView
{

    GameObject HistoryPanel;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        if (UICanvas.Instance.Recovery())
        {

            GameObject panel = (GameObject)Resources.Load("UI/Page_new/BrowseHistoryPanel");
            HistoryPanel = GameObject.Instantiate(panel);
            UICanvas.Instance.Show(HistoryPanel, false);

            //广播处理侧面板选中状态
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, true);
        }
    }

    public override void OnExit(BaseContext context)
    {
        // The panel is destroyed only if the canvas closed it; the toggle is cleared either way
        // before base.OnExit runs.
        if (UICanvas.Instance.CloseCurrent())
        {
            Destroy(HistoryPanel);
        }
        //广播处理侧面板选中状态
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, false);
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);

        //广播处理侧面板选中状态
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, false);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);

        //广播处理侧面板选中状态
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, true);
    }
}
