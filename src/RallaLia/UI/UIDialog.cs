/*
 * Tracks whether a dialog view is out of the foreground by wrapping the four lifecycle calls: the
 * flag starts true, turns false on enter or resume and true again on exit or pause, and the public
 * setter lets other code override it.
 */
using UnityEngine;
using RallaLia.ResourceManage;

namespace RallaLia.UI
{
    public class UIDialog : BaseView
    {
        private bool bInBackground = true;

        public bool InBackground
        {
            get { return bInBackground; }
            set { bInBackground = value; }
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
