/*
 * Context for a view pushed onto the active scene's view stack; ContextManager.Show routes it to
 * PushView.
 */
using System;
using RallaLia.ResourceManage;

namespace RallaLia.UI
{
    /// <summary>
    /// Context是UI创建时必须的参数
    /// </summary>
    public class UIViewContext : BaseContext
    {
        /// <summary>
        /// UIViewContext的构造函数
        /// viewType：会让ContextManager知道这次创建的UI是由那个prefab加载的
        /// AddToRoot：决定是否作为场景canvas的子节点
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="AddToRoot"></param>
        public UIViewContext(UIResource viewType, bool AddToRoot = true) : base(viewType)
        {
            this.AddToRoot = AddToRoot;
            // Non-View resources throw. AddToRoot chooses the view canvas instead of the scene's
            // own object as the parent.
            if (viewType.Type != UIResource.UIResType.UIResType_View)
                throw new Exception("ui resource 不是一个View");
        }
    }
}
