/*
 * Base component for a scene's root view. On entry it applies renderOrder to the first Canvas on
 * it or its children, and hands its view and dialog anchors to ContextManager.Init so later views
 * and dialogs are parented there. It also sets VR display and exit options, and NormalEnter picks
 * the first views to show.
 */
using UnityEngine;
using RallaLia.ResourceManage;

namespace RallaLia.UI
{
    public class UIScene : BaseView
    {
        public Transform rootView; //基础页面挂接

        public Transform rootDialog; //dialog挂接

        protected ContextManager contextManager;
        protected Task viewRequirestTypeTask = null;

        public int renderOrder = 0; //render排序使用。Unity5.6新特性。

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            Canvas c = this.GetComponentInChildren<Canvas>();
            if (c != null)
            {
                c.sortingOrder = renderOrder;
            }

            contextManager = ContextManager.Instance;
            contextManager.Init(rootView, rootDialog);
            VRUtil.DisplayOrHideReticle(true);
            VrInterface.Recenter();

            VRApplication.Instance.AllowAbruptExit(true);
        }

        protected virtual void NormalEnter(BaseContext context)
        {
            UISceneContext sc = context as UISceneContext;
            if (contextManager.ShouldRestoreViews())
            {
                // Cached views from an earlier visit take priority; otherwise the quick-access
                // view is preferred over the home view.
                ContextManager.Instance.RestoreView(); //有缓存则恢复缓存
            }
            else
            {
                if (sc.QuickAccessContext != null)
                {
                    ContextManager.Instance.Show(sc.QuickAccessContext);
                }
                else
                {
                    if (sc.HomeContext != null) ContextManager.Instance.Show(sc.HomeContext);
                }
            }
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            UISceneContext sc = context as UISceneContext;
            // Clearing it makes a quick-access view apply to a single entry into the scene.
            sc.QuickAccessContext = null;
            VRApplication.Instance.AllowAbruptExit(false);
        }

        /// <summary>
        /// 即将载入，可在此处预加载资源
        /// </summary>
        /// <param name="context"></param>
        public virtual void OnWillLoad(BaseContext context)
        {
        }
    }
}
