/*
 * Gives ordinary views the same background tracking as UIDialog, except that InBackground is
 * read-only here, so only the lifecycle calls change it: true at first and after exit or pause,
 * false after enter or resume.
 */
using UnityEngine;
using RallaLia.ResourceManage;

namespace RallaLia.UI
{
    public class UIView : BaseView
    {
        private bool bInBackground = true;

        public bool InBackground
        {
            get { return bInBackground; }
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            bInBackground = false;
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            bInBackground = true;
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            bInBackground = true;
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            bInBackground = false;
        }
    }
}
