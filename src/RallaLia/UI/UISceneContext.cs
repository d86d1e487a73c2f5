/*
 * Scene context carrying two optional views. ContextManager falls back to HomeContext when popping
 * or hiding leaves the scene without its home view. UIScene shows QuickAccessContext on entry in
 * place of the home view and clears it on exit.
 */
using System;
using RallaLia.ResourceManage;

namespace RallaLia.UI
{
    /// <summary>
    /// Context是UI创建时必须的参数
    /// </summary>
    public class UISceneContext : BaseContext
    {
        private BaseContext _homeContext;
        private BaseContext _quickAccessContext;

        /// <summary>
        /// scene切换后默认First view
        /// </summary>
        public BaseContext HomeContext
        {
            get { return _homeContext; }
            set { _homeContext = value; }
        }

        /// <summary>
        /// scene切换后优先显示的view
        /// </summary>
        public BaseContext QuickAccessContext
        {
            get { return _quickAccessContext; }
            set { _quickAccessContext = value; }
        }

        /// <summary>
        /// UISceneContext的构造函数
        /// homeContext：scene切换后默认显示的view
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="homeContext"></param>
        public UISceneContext(UIResource viewType, BaseContext homeContext = null) : base(viewType)
        {
            // Only Scene-type resources are accepted; the home context may be null.
            if (viewType.Type != UIResource.UIResType.UIResType_Scene)
                throw new Exception("ui resource 不是一个场景");
            HomeContext = homeContext;
        }
    }
}
