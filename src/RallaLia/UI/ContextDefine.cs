/*
 * Builds the program's UI contexts once, as static fields, by wrapping resource descriptors from
 * ResourceDefine and AutoResourceDefine. Pages and panels go in UIViewContext, scenes in
 * UISceneContext, and two dialogs in UIDialogContext. Other code refers to these shared context
 * objects by field name.
 */
using System.Collections.Generic;
using UnityEngine;
using RallaLia.ResourceManage;

namespace RallaLia.UI
{
    /// <summary>
    /// 定位UI上下文环境, 目标定位和回退设计的重要组件
    /// </summary>
    public class ContextDefine
    {
        /// <summary>
        /// Starts empty, and no initializer in this class adds entries to it.
        /// </summary>
        public static Dictionary<string, BaseContext> contextDict = new Dictionary<string, BaseContext>();

        //=========新的ui管理========================
        public static BaseContext page_Home = new UIViewContext(AutoResourceDefine.MainView, true);

        /// <summary>
        /// Every UIViewContext and UIDialogContext here is created with true as its second
        /// argument. Scene contexts take either no second argument or another context.
        /// </summary>
        public static BaseContext page_MovieSceneSelection = new UIViewContext(
            ResourceDefine.UI_VIEW_MovieSceneSelection, true);

        public static BaseContext page_MovieCinema = new UIViewContext(ResourceDefine.UI_VIEW_MovieCinema, true);
        public static BaseContext panel_ResetPassword_SendSMS = new UIViewContext(AutoResourceDefine.ForgetPassword_sendSMS, true);
        public static BaseContext panel_ResetPassword = new UIViewContext(AutoResourceDefine.ChangePassword, true);
        public static BaseContext panel_UserLogin = new UIViewContext(AutoResourceDefine.UserLogin, true);
        public static BaseContext panel_UserLoginByMsg = new UIViewContext(AutoResourceDefine.MsgLogin, true);
        public static BaseContext panel_ExchangeCodeInput = new UIViewContext(AutoResourceDefine.ExchangeCodeInput, true);
        public static BaseContext panel_SuccessExchange = new UIViewContext(AutoResourceDefine.ExchangeSuccess, true);
        public static BaseContext panel_SetUsernameAndPassword = new UIViewContext(AutoResourceDefine.SetUsernameAndPassword, true);
        public static BaseContext panel_Registe = new UIViewContext(AutoResourceDefine.Register, true);
        public static BaseContext panel_MivetixCoin = new UIViewContext(AutoResourceDefine.mivetixCoin, true);

        public static BaseContext page_LocalManager = new UIViewContext(ResourceDefine.UI_VIEW_LocalManager, true);
        public static BaseContext page_LocalMedia = new UIViewContext(AutoResourceDefine.LocalMediaPage, true);
        public static BaseContext page_OperationGuide = new UIViewContext(AutoResourceDefine.OperationGuidePage, true);
        public static BaseContext page_BrowseHistory = new UIViewContext(AutoResourceDefine.BrowseHistoryPanel, true);
        public static BaseContext page_RedeemCode = new UIViewContext(AutoResourceDefine.RedeemCodePanel, true);
        public static BaseContext page_Subscribe= new UIViewContext(AutoResourceDefine.SubscribePanel, true);
        public static BaseContext page_Recommend = new UIViewContext(AutoResourceDefine.RecommendPublisherPage, true);
        public static BaseContext Page_CacheMedia = new UIViewContext(AutoResourceDefine.CacheMediaPage, true);
        public static BaseContext page_FilmDetail = new UIViewContext(AutoResourceDefine.FilmDetailPanel, true);

        /// <summary>
        /// Scene contexts are built from the ResourceDefine scene descriptors, one per scene.
        /// </summary>
        public static UISceneContext scene_Splash = new UISceneContext(ResourceDefine.scene_Splash);

        /// <summary>
        /// Receives page_Home as its second argument. Static initializers run in textual order, so
        /// page_Home is already built at this point; moving this field above page_Home would pass
        /// null instead.
        /// </summary>
        public static UISceneContext scene_VRPlayer =
            new UISceneContext(ResourceDefine.scene_VRPlayer, page_Home);

        public static UISceneContext scene_movie = new UISceneContext(ResourceDefine.scene_movie);
        public static UISceneContext scene_Camera = new UISceneContext(ResourceDefine.scene_Camera);

        public static UISceneContext scene_soccerVR_Splash =
            new UISceneContext(ResourceDefine.scene_soccerVr);
        //=========================================================

        public static BaseContext dialog_NetError = new UIDialogContext(AutoResourceDefine.NetError, true);
        /// <summary>
        /// Dialog contexts use UIDialogContext rather than UIViewContext, but take the same kind of
        /// resource and flag.
        /// </summary>
        public static BaseContext dialog_Warning = new UIDialogContext(AutoResourceDefine.GlobalWarning, true);
        /// <summary>
        /// Though declared after the dialogs, the search panel is a view context like the pages
        /// above.
        /// </summary>
        public static BaseContext panel_search = new UIViewContext(AutoResourceDefine.SearchPageView, true);

    }
}
