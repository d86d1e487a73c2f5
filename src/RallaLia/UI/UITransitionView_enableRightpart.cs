/*
 * A transition view that tells the rest of the UI, through a notification, whether the right-hand
 * user panel should be enabled. It posts false while this view is entered or resumed and true when
 * it is paused or exits. Each override runs the base transition first, then posts.
 */
using UnityEngine;


namespace RallaLia.UI
{
    public class UITransitionView_enableRightpart : UITransitionView
    {
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, true);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, false);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, true);
        }
    }
}
