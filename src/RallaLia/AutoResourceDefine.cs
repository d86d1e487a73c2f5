/*
 * Declares the resource handles that other code loads by field name: each entry pairs a load path
 * with a type flag and a third string argument. Entries fall into three groups: Normal resources
 * with paths under Normal/, UI views under UI/, and scene bundles whose path is a bundle name and
 * whose third argument repeats the field name. All fields are public static and are built by their
 * initializers no later than the first use of the class. The trailing comment on each line repeats
 * its path string.
 */
using RallaLia.ResourceManage;
namespace RallaLia
{
    /// <summary>
    /// Holds no instance state; every member is a static field, so callers use it without creating
    /// an instance.
    /// </summary>
    public class AutoResourceDefine
    {
        //Normal Resources
        public static NormalResource DefaultCinema = new NormalResource("Normal/Cinema/DefaultCinema", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/Cinema/DefaultCinema
        /// <summary>
        /// This prefab under Normal/Cinema is separate from HomeTheaterScene in the scene group, so
        /// changing one path leaves the other alone.
        /// </summary>
        public static NormalResource HomeTheater = new NormalResource("Normal/Cinema/HomeTheater", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/Cinema/HomeTheater
        /// <summary>
        /// The six entries from DefaultCinema to SemiPano share the Normal/Cinema folder and the
        /// prefab flag.
        /// </summary>
        public static NormalResource IMAX = new NormalResource("Normal/Cinema/IMAX", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/Cinema/IMAX
        /// <summary>
        /// Outdoor is a prefab path here; the bundle named cinema_outdoor is the separate
        /// CarTheaterScene entry.
        /// </summary>
        public static NormalResource Outdoor = new NormalResource("Normal/Cinema/Outdoor", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/Cinema/Outdoor
        /// <summary>
        /// In every Normal and UI entry the field name equals the last part of its path, for
        /// example Pano and Normal/Cinema/Pano; new entries can follow the same rule.
        /// </summary>
        public static NormalResource Pano = new NormalResource("Normal/Cinema/Pano", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/Cinema/Pano
        public static NormalResource SemiPano = new NormalResource("Normal/Cinema/SemiPano", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/Cinema/SemiPano
        /// <summary>
        /// The four LevelOnePanels entries, from MovieListPanel to TVListPanel, are all prefabs.
        /// </summary>
        public static NormalResource MovieListPanel = new NormalResource("Normal/LevelOnePanels/MovieListPanel", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/LevelOnePanels/MovieListPanel
        public static NormalResource OnePicPanel = new NormalResource("Normal/LevelOnePanels/OnePicPanel", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/LevelOnePanels/OnePicPanel
        public static NormalResource RecommendPanel = new NormalResource("Normal/LevelOnePanels/RecommendPanel", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/LevelOnePanels/RecommendPanel
        public static NormalResource TVListPanel = new NormalResource("Normal/LevelOnePanels/TVListPanel", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/LevelOnePanels/TVListPanel
        /// <summary>
        /// The three LevelTwoPanels entries, from CompilationPanel to VideoDetailPanel, are all
        /// prefabs.
        /// </summary>
        public static NormalResource CompilationPanel = new NormalResource("Normal/LevelTwoPanels/CompilationPanel", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/LevelTwoPanels/CompilationPanel
        public static NormalResource TVDetailPanel = new NormalResource("Normal/LevelTwoPanels/TVDetailPanel", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/LevelTwoPanels/TVDetailPanel
        public static NormalResource VideoDetailPanel = new NormalResource("Normal/LevelTwoPanels/VideoDetailPanel", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/LevelTwoPanels/VideoDetailPanel
        /// <summary>
        /// NavigationBarCanvas and UpLoading are the only prefabs under Normal/MainView, which is a
        /// separate path from the MainView UI view.
        /// </summary>
        public static NormalResource NavigationBarCanvas = new NormalResource("Normal/MainView/NavigationBarCanvas", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/MainView/NavigationBarCanvas
        public static NormalResource UpLoading = new NormalResource("Normal/MainView/UpLoading", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/MainView/UpLoading
        /// <summary>
        /// card_lose carries the texture flag while card_new below is a prefab, so the type has to
        /// be checked entry by entry rather than assumed from the folder.
        /// </summary>
        public static NormalResource card_lose = new NormalResource("Normal/TreasureBox/card_lose", NormalResource.NormalResType.NormalResType_Texture, ""); //Normal/TreasureBox/card_lose
        public static NormalResource card_new = new NormalResource("Normal/TreasureBox/card_new", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/TreasureBox/card_new
        /// <summary>
        /// TreasureBox has 12 entries: card_lose, card_win, the two Giftbox albedo entries and
        /// Thanks are textures, and the other 7 are prefabs.
        /// </summary>
        public static NormalResource card_win = new NormalResource("Normal/TreasureBox/card_win", NormalResource.NormalResType.NormalResType_Texture, ""); //Normal/TreasureBox/card_win
        public static NormalResource Fireworks = new NormalResource("Normal/TreasureBox/Fireworks", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/TreasureBox/Fireworks
        public static NormalResource fire_OpenBox = new NormalResource("Normal/TreasureBox/fire_OpenBox", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/TreasureBox/fire_OpenBox
        /// <summary>
        /// Both Giftbox entries are textures, unlike the neighbouring Fireworks and fire_OpenBox
        /// prefabs.
        /// </summary>
        public static NormalResource Giftbox_Albedo = new NormalResource("Normal/TreasureBox/Giftbox_Albedo", NormalResource.NormalResType.NormalResType_Texture, ""); //Normal/TreasureBox/Giftbox_Albedo
        public static NormalResource Giftbox_golden_Albedo = new NormalResource("Normal/TreasureBox/Giftbox_golden_Albedo", NormalResource.NormalResType.NormalResType_Texture, ""); //Normal/TreasureBox/Giftbox_golden_Albedo
        public static NormalResource ring = new NormalResource("Normal/TreasureBox/ring", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/TreasureBox/ring
        public static NormalResource smoke = new NormalResource("Normal/TreasureBox/smoke", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/TreasureBox/smoke
        public static NormalResource Thanks = new NormalResource("Normal/TreasureBox/Thanks", NormalResource.NormalResType.NormalResType_Texture, ""); //Normal/TreasureBox/Thanks
        /// <summary>
        /// The field shares its name with its folder, giving the path
        /// Normal/TreasureBox/TreasureBox.
        /// </summary>
        public static NormalResource TreasureBox = new NormalResource("Normal/TreasureBox/TreasureBox", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/TreasureBox/TreasureBox
        public static NormalResource WarningLotteryResult = new NormalResource("Normal/TreasureBox/WarningLotteryResult", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/TreasureBox/WarningLotteryResult
        /// <summary>
        /// This is the only entry under Normal/Userlogin; the login views are in the UI/Userlogin
        /// group below.
        /// </summary>
        public static NormalResource blackballGlobal = new NormalResource("Normal/Userlogin/blackballGlobal", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/Userlogin/blackballGlobal
        /// <summary>
        /// The four View_new entries, from HomePageRightView to WarningSubmitInfo, are all prefabs.
        /// </summary>
        public static NormalResource HomePageRightView = new NormalResource("Normal/View_new/HomePageRightView", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/View_new/HomePageRightView
        public static NormalResource PayMediaWarningView = new NormalResource("Normal/View_new/PayMediaWarningView", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/View_new/PayMediaWarningView
        public static NormalResource ToastViewManage = new NormalResource("Normal/View_new/ToastViewManage", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/View_new/ToastViewManage
        public static NormalResource WarningSubmitInfo = new NormalResource("Normal/View_new/WarningSubmitInfo", NormalResource.NormalResType.NormalResType_Prefab, ""); //Normal/View_new/WarningSubmitInfo
        //UI Resources
        public static UIResource FilmDetailPanel = new UIResource("UI/HomeView/FilmDetailPanel", UIResource.UIResType.UIResType_View, ""); //UI/HomeView/FilmDetailPanel
        /// <summary>
        /// Every UI entry uses the view flag and an empty third argument.
        /// </summary>
        public static UIResource GlobalWarning = new UIResource("UI/HomeView/GlobalWarning", UIResource.UIResType.UIResType_View, ""); //UI/HomeView/GlobalWarning
        /// <summary>
        /// Loads UI/HomeView/MainView, a different path from the Normal/MainView prefabs above.
        /// </summary>
        public static UIResource MainView = new UIResource("UI/HomeView/MainView", UIResource.UIResType.UIResType_View, ""); //UI/HomeView/MainView
        public static UIResource NetError = new UIResource("UI/HomeView/NetError", UIResource.UIResType.UIResType_View, ""); //UI/HomeView/NetError
        /// <summary>
        /// The eight Page_new entries run from BrowseHistoryPanel to SubscribePanel.
        /// </summary>
        public static UIResource BrowseHistoryPanel = new UIResource("UI/Page_new/BrowseHistoryPanel", UIResource.UIResType.UIResType_View, ""); //UI/Page_new/BrowseHistoryPanel
        public static UIResource CacheMediaPage = new UIResource("UI/Page_new/CacheMediaPage", UIResource.UIResType.UIResType_View, ""); //UI/Page_new/CacheMediaPage
        public static UIResource HistoryRoot = new UIResource("UI/Page_new/HistoryRoot", UIResource.UIResType.UIResType_View, ""); //UI/Page_new/HistoryRoot
        public static UIResource LocalMediaPage = new UIResource("UI/Page_new/LocalMediaPage", UIResource.UIResType.UIResType_View, ""); //UI/Page_new/LocalMediaPage
        public static UIResource OperationGuidePage = new UIResource("UI/Page_new/OperationGuidePage", UIResource.UIResType.UIResType_View, ""); //UI/Page_new/OperationGuidePage
        public static UIResource RecommendPublisherPage = new UIResource("UI/Page_new/RecommendPublisherPage", UIResource.UIResType.UIResType_View, ""); //UI/Page_new/RecommendPublisherPage
        public static UIResource RedeemCodePanel = new UIResource("UI/Page_new/RedeemCodePanel", UIResource.UIResType.UIResType_View, ""); //UI/Page_new/RedeemCodePanel
        public static UIResource SubscribePanel = new UIResource("UI/Page_new/SubscribePanel", UIResource.UIResType.UIResType_View, ""); //UI/Page_new/SubscribePanel
        /// <summary>
        /// This is the only entry under UI/Search.
        /// </summary>
        public static UIResource SearchPageView = new UIResource("UI/Search/SearchPageView", UIResource.UIResType.UIResType_View, ""); //UI/Search/SearchPageView
        /// <summary>
        /// The nine UI/Userlogin views run from ChangePassword to mivetixCoin.
        /// </summary>
        public static UIResource ChangePassword = new UIResource("UI/Userlogin/ChangePassword", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/ChangePassword
        public static UIResource ExchangeCodeInput = new UIResource("UI/Userlogin/ExchangeCodeInput", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/ExchangeCodeInput
        public static UIResource ExchangeSuccess = new UIResource("UI/Userlogin/ExchangeSuccess", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/ExchangeSuccess
        public static UIResource ForgetPassword_sendSMS = new UIResource("UI/Userlogin/ForgetPassword_sendSMS", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/ForgetPassword_sendSMS
        public static UIResource MsgLogin = new UIResource("UI/Userlogin/MsgLogin", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/MsgLogin
        public static UIResource Register = new UIResource("UI/Userlogin/Register", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/Register
        public static UIResource SetUsernameAndPassword = new UIResource("UI/Userlogin/SetUsernameAndPassword", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/SetUsernameAndPassword
        public static UIResource UserLogin = new UIResource("UI/Userlogin/UserLogin", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/UserLogin
        /// <summary>
        /// The lower-case field name is kept identical to its path leaf, like every other UI entry.
        /// </summary>
        public static UIResource mivetixCoin = new UIResource("UI/Userlogin/mivetixCoin", UIResource.UIResType.UIResType_View, ""); //UI/Userlogin/mivetixCoin
        //Scene Resources
        public static NormalResource ChurchCinema = new NormalResource("cinema_church", NormalResource.NormalResType.NormalResType_Bundle_Material, "ChurchCinema"); //cinema_church
        /// <summary>
        /// Scene entries use a bundle name as the path, the Bundle_Material flag and the field name
        /// as the third argument; for example GalleryCinema gives cinema_gallery and GalleryCinema.
        /// </summary>
        public static NormalResource GalleryCinema = new NormalResource("cinema_gallery", NormalResource.NormalResType.NormalResType_Bundle_Material, "GalleryCinema"); //cinema_gallery
        /// <summary>
        /// The bundle name cinema_home does not contain the field's words, so look up bundles by
        /// the path string.
        /// </summary>
        public static NormalResource HomeTheaterScene = new NormalResource("cinema_home", NormalResource.NormalResType.NormalResType_Bundle_Material, "HomeTheaterScene"); //cinema_home
        /// <summary>
        /// CarTheaterScene loads the bundle cinema_outdoor, so field name and bundle name don't
        /// share words.
        /// </summary>
        public static NormalResource CarTheaterScene = new NormalResource("cinema_outdoor", NormalResource.NormalResType.NormalResType_Bundle_Material, "CarTheaterScene"); //cinema_outdoor
        public static NormalResource SubWeyCinema = new NormalResource("cinema_subwey", NormalResource.NormalResType.NormalResType_Bundle_Material, "SubWeyCinema"); //cinema_subwey
        /// <summary>
        /// Last of the six scene entries, all with the cinema_ prefix on their bundle name.
        /// </summary>
        public static NormalResource SwimmingPoolCinema = new NormalResource("cinema_swimmingpool", NormalResource.NormalResType.NormalResType_Bundle_Material, "SwimmingPoolCinema"); //cinema_swimmingpool
    }
}
