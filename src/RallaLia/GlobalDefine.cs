/*
 * Holds shared string constants: three gaze-duration tags, keys for values passed between UI
 * contexts in a bundle, and two tag names.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace RallaLia
{
    public class GlobalDefine
    {
        /// <summary>
        /// These are public static fields, not const or readonly, so any code can reassign them at
        /// runtime and every later reader sees the new value.
        /// </summary>
        public static string strTagGazeTime1_5s = "GazeTime1.5s";
        public static string strTagGazeTime2s = "GazeTime2s";
        public static string strTagGazeTime4s = "GazeTime4s";

        /// <summary>
        /// The BUNDEL and BUNDLE prefixes are both in use, so callers must spell each key name
        /// exactly as it is declared here.
        /// </summary>
        public static string CONTEXT_BUNDEL_KEY_RES_CATEGORY = "ResCategory";
        public static string CONTEXT_BUNDEL_KEY_RES_KEY = "ResKey";
        public static string CONTEXT_BUNDEL_KEY_RES_FROM = "ResFrom";

        public static string CONTEXT_BUNDLE_KEY_REQ_TYPE = "ResType";
        public static string CONTEXT_BUNDLE_KEY_REQ_INDEX = "ReqestIndex";
        public static string CONTEXT_BUNDLE_KEY_HOMEPAGE_INDEX = "HomepageIndex";
        public static string CONTEXT_BUNDLE_KEY_VIDEO_DETAIL = "VideoDetail";
        public static string CONTEXT_BUNDLE_KEY_VIDEO_BRIEF = "VideoBrief";
        public static string CONTEXT_BUNDLE_KEY_EXCHANGECODE = "ExchangeCode";      
        public static string CONTEXT_BUNDLE_KEY_APP_DETAIL = "AppDetail";
        public static string CONTEXT_BUNDLE_KEY_APP_BRIEF = "AppBrief";
        public static string CONTEXT_BUNDLE_KEY_IMG_URL = "ImageUrl";
        public static string CONTEXT_BUNDLE_SAFECODE = "SafeCode";
        public static string CONTEXT_BUNDLE_PHONENUM = "Phonenum";
        public static string CONTEXT_BUNDLE_KEY_MAINVIEW_RECOVERDATA = "MainViewRecoverData";
        public static string CONTEXT_BUNDLE_KEY_HISTORY_RECOVERDATA = "HistoryViewRecoverData";
        public static string CONTEXT_BUNDLE_KEY_DETAILVIEW_RECOVERDATA = "DetailViewRecoverData";

        /// <summary>
        /// Values are case-sensitive string literals, so any lookup by these tags must match them
        /// exactly.
        /// </summary>
        public static string TAG_NAME_UI_CATEGORY = "UiCategory";
        public static string TAG_TOOL_COLLIDER = "ToolCollider";
    }
}
