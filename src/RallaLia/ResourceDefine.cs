/*
 * Catalogue of static resource descriptors that other code reads by field name. UIResource entries
 * pair a prefab path or scene name with a view or scene type. NormalResource entries pair a path
 * with a load kind such as prefab, texture, material, text or bundle, and AudioResource entries
 * pair a path with a number. The fields are public static and not readonly, so they are
 * initialized before their first access and can be reassigned at runtime.
 */
using RallaLia.ResourceManage;

namespace RallaLia
{
    public class ResourceDefine
    {
        //二维界面
        public static UIResource UI_VIEW_MovieSceneSelection = new UIResource("Prefabs/Views/MovieSceneSelection",
            UIResource.UIResType.UIResType_View);

        /// <summary>
        /// Views use UIResType_View, and ContextDefine wraps several of these view descriptors in
        /// UIViewContext objects.
        /// </summary>
        public static UIResource UI_VIEW_MovieCinema = new UIResource(
            "Prefabs/Views/MovieCinema", UIResource.UIResType.UIResType_View);
        

        /// <summary>
        /// Paths under Prefab_new and Prefabs sit side by side, and each descriptor names its full
        /// path, so moving a prefab means editing its entry here.
        /// </summary>
        public static UIResource UI_VIEW_RedeemCode = new UIResource("Prefab_new/Page_new/RedeemCodePanel", UIResource.UIResType.UIResType_View);
        public static UIResource UI_VIEW_CacheMedia =
           new UIResource("Prefab_new/Page_new/CacheMediaPage",
               UIResource.UIResType.UIResType_View);

        /// <summary>
        /// In ContextDefine, UI_VIEW_LocalManager is the only one of this group that is used. The
        /// local media, guide, history, redeem and cache pages there are built from
        /// AutoResourceDefine instead.
        /// </summary>
        public static UIResource UI_VIEW_LocalManager = new UIResource("Prefab_new/Local_manager/LocalManager", UIResource.UIResType.UIResType_View);
        public static UIResource UI_VIEW_LocalMedia = new UIResource("Prefab_new/Page_new/LocalMediaPage", UIResource.UIResType.UIResType_View);

        public static UIResource UI_VIEW_OperationGuide = new UIResource("Prefab_new/Page_new/OperationGuidePage", UIResource.UIResType.UIResType_View);
        public static UIResource UI_VIEW_BrowseHistory = new UIResource("Prefab_new/Page_new/BrowseHistoryPanel", UIResource.UIResType.UIResType_View);
        /// <summary>
        /// From here the entries are NormalResource prefabs, each with its own path under Prefabs
        /// or Prefab_new.
        /// </summary>
        public static NormalResource UI_NAVIGATION = new NormalResource("Prefabs/ResetButton", NormalResource.NormalResType.NormalResType_Prefab);

        /// <summary>
        /// Field names are used as they stand, including spellings that differ from their paths, so
        /// code that refers to a resource must use the field name, not the path.
        /// </summary>
        public static NormalResource UI_EM0JIASSIT = new NormalResource("Prefabs/Cinema/EmojiAssist", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_FULLSCREEN_MASK = new NormalResource("Prefabs/Items/FullScreenMask", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_WARNING_INFO = new NormalResource("Prefabs/Items/WarningInfo", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_WARNING_SUBMIT_INFO = new NormalResource("Prefabs/Items/WarningSubmitInfo", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_GLOBAL_WARNING_INFO = new NormalResource("Prefabs/Items/GlobalWarningInfo", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_GLOBAL_SUBMIT_WARNING_PANEL = new NormalResource("Prefabs/Items/GlobleSubmitWarningPanel", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_WARNING_LOTTERY_RESULT_INFO = new NormalResource("Prefabs/Items/WarningLotteryResult", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_WARNING_DANMAKU_LOGIN_INFO = new NormalResource("Prefabs/Items/WarningDanmakuLogin", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_GLOBAL_KEYBOARD_PANEL = new NormalResource("Prefabs/Items/KeyBoard", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_MESSAGE_BOX = new NormalResource("Prefabs/Items/MessageBox", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource UI_MESSAGE_BOX_EMOJI = new NormalResource("Prefabs/Items/MessageBox_Emoji", NormalResource.NormalResType.NormalResType_Prefab);


        public static NormalResource UI_WARNING_PAY_MEDIA_VIEW = new NormalResource("Prefab_new/View_new/PayMediaWarningView", NormalResource.NormalResType.NormalResType_Prefab);

        public static NormalResource UI_TOAST_VIEW = new NormalResource("Prefab_new/View_new/ToastViewManage", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource Ring_CountDWN = new NormalResource("Prefabs/TreasureBox/ring", NormalResource.NormalResType.NormalResType_Prefab);

        /// <summary>
        /// Unlike the prefabs above, this entry uses NormalResType_GameObject with a prefab path,
        /// so the load kind is chosen by the type argument and not by the folder.
        /// </summary>
        public static NormalResource VRPlugin = new NormalResource("Prefabs/SvrMain", NormalResource.NormalResType.NormalResType_GameObject);
        /// <summary>
        /// Scene descriptors carry a scene name instead of a folder path and use UIResType_Scene,
        /// and ContextDefine wraps each of them in a UISceneContext.
        /// </summary>
        public static UIResource scene_Splash = new UIResource("Splash", UIResource.UIResType.UIResType_Scene);

        public static UIResource scene_VRPlayer = new UIResource("VRPlayer", UIResource.UIResType.UIResType_Scene);

        public static UIResource scene_movie = new UIResource("new_theater", UIResource.UIResType.UIResType_Scene);
        public static UIResource scene_Camera = new UIResource("VRCamera", UIResource.UIResType.UIResType_Scene);
        /// <summary>
        /// Texture entries use NormalResType_Texture, and their paths are given without file
        /// extensions.
        /// </summary>
        public static NormalResource DefaultItemTexture_Pure = new NormalResource("LocalMediaUI/Default_bg_RectPure", NormalResource.NormalResType.NormalResType_Texture);
        public static NormalResource Home_Icon_Default = new NormalResource("LocalMediaUI/Default", NormalResource.NormalResType.NormalResType_Texture);
        public static NormalResource TreaureBox_CoverNormal = new NormalResource("Textures/TreasureBox/Giftbox_Albedo", NormalResource.NormalResType.NormalResType_Texture);
        public static NormalResource TreaureBox_CountGold = new NormalResource("Textures/TreasureBox/Giftbox_golden_Albedo", NormalResource.NormalResType.NormalResType_Texture);
        public static NormalResource Treasure_Result_cry = new NormalResource("Textures/TreasureBox/Thanks", NormalResource.NormalResType.NormalResType_Texture);
        public static NormalResource Treasure_Cover_Lose = new NormalResource("Textures/TreasureBox/card_lose", NormalResource.NormalResType.NormalResType_Texture);
        public static NormalResource Treasure_Cover_Win = new NormalResource("Textures/TreasureBox/card_win", NormalResource.NormalResType.NormalResType_Texture);


        /// <summary>
        /// The second AudioResource argument is 2 for every clip except Audio_Notify, which passes
        /// 1.
        /// </summary>
        public static AudioResource Audio_PressDown = new AudioResource("Auidos/audio_pressdown", 2);
        public static AudioResource Audio_Toast = new AudioResource("Auidos/audio_toast", 2);
        public static AudioResource Audio_Hover = new AudioResource("Auidos/audio_hover", 2);
        public static AudioResource Audio_Bounce = new AudioResource("Auidos/audio_bounce", 2);
        public static AudioResource Audio_Notify = new AudioResource("Auidos/audio_notify", 1);
        public static AudioResource Audio_EnvioronChange = new AudioResource("Auidos/crystal ball", 2);
        /// <summary>
        /// Both text entries name the same relative file and, unlike the other entries, keep the
        /// .json extension. One is marked StreamingAssets text and the other Device text, so only
        /// the type argument tells them apart and a path change must be made in both.
        /// </summary>
        public static NormalResource TextAsset_Setting = new NormalResource("Configs/app_setting.json", NormalResource.NormalResType.NormalResType_StreamingAssets_Text);
        public static NormalResource TextAsset_ConfigSetting = new NormalResource("Configs/app_setting.json", NormalResource.NormalResType.NormalResType_Device_Text);
        public static NormalResource Material_TextHover = new NormalResource("Materials/MivetixMeshText_1", NormalResource.NormalResType.NormalResType_Material);

        public static NormalResource Texture_TransitionKitLoading = new NormalResource("Textures/pic_player_loading", NormalResource.NormalResType.NormalResType_Texture);
        public static NormalResource Material_HomePage = new NormalResource("Materials/HomePage", NormalResource.NormalResType.NormalResType_Material);
        //电影院

        public static NormalResource HomeSpaceURL = new NormalResource("Prefabs/Cinema/HomeTheater", NormalResource.NormalResType.NormalResType_Prefab);
        /// <summary>
        /// Despite the URL suffix, these cinema fields hold local prefab paths under Prefabs/Cinema
        /// and are loaded with the prefab type.
        /// </summary>
        public static NormalResource OutdoorURL = new NormalResource("Prefabs/Cinema/Outdoor", NormalResource.NormalResType.NormalResType_Prefab);
        
        public static NormalResource PanoURL = new NormalResource("Prefabs/Cinema/Pano", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource CinemaURL = new NormalResource("Prefabs/Cinema/IMAX", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource SemisphereURL = new NormalResource("Prefabs/Cinema/SemiPano", NormalResource.NormalResType.NormalResType_Prefab);
        public static NormalResource DefaultSpaceURL = new NormalResource("Prefabs/Cinema/Default", NormalResource.NormalResType.NormalResType_Prefab);

        public static NormalResource WaitingPanel = new NormalResource("Prefabs/Dialogs/WaittingPanel", NormalResource.NormalResType.NormalResType_Prefab);
        /// <summary>
        /// Another scene descriptor, which ContextDefine wraps as scene_soccerVR_Splash.
        /// </summary>
        public static UIResource scene_soccerVr =
             new UIResource("SoccerVRSplash", UIResource.UIResType.UIResType_Scene);
        #region Assetbundle资源

        /// <summary>
        /// Bundle entries take a third argument. Both share the first argument "ss" and differ only
        /// in the third, which gives each its own name.
        /// </summary>
        public static NormalResource CarTheaterScene = new NormalResource("ss", NormalResource.NormalResType.NormalResType_Bundle_Material,"CarTheaterScene");
        public static NormalResource HomeTheaterScene = new NormalResource("ss", NormalResource.NormalResType.NormalResType_Bundle_Material, "HomeTheaterScene");
        #endregion
    }
}
