/*
 * Scene that, after the base entry, shows one view: restored views when the ContextManager asks
 * for restoration, otherwise the quick-access context, otherwise the home context. Exit only
 * defers to the base.
 */
using UnityEngine;

namespace RallaLia.UI
{
    /// <summary>
    /// 用于 下一级面面板 不需要改变Reticuider状态的场景
    /// </summary>
    public class UINormalScene : UIScene
    {
        public UINormalScene()
        {

        }
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);

            // The as-cast gives null for other context types; the restore branch is checked first
            // and does not use it.
            UISceneContext sceneContext = context as UISceneContext;

            if (contextManager.ShouldRestoreViews())
            {
                Singleton<ContextManager>.Instance.RestoreView(1, true);
            }
            else if (sceneContext.QuickAccessContext != null)
            {
                Singleton<ContextManager>.Instance.Show(sceneContext.QuickAccessContext);
            }
            else if (sceneContext.HomeContext != null)
            {
                Singleton<ContextManager>.Instance.Show(sceneContext.HomeContext);
            }
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
        }
    }
}
