/// <summary>
/// Defines the ids that senders and listeners of the program's notifications agree on, plus a few
/// names kept as plain text. Nearly every id is the hash of a fixed string, computed once when the
/// static fields are first initialized. The string's exact characters, case included, fix the id;
/// the field name does not. Listeners can only compare the integer, so two fields built from the
/// same string, or given the same literal, are one notification. The string fields stay as text
/// rather than being hashed, and two ids are plain literals instead of hashes.
/// </summary>
public class NotificationDefine
{
	/// <summary>
	/// These are static readonly rather than const because GetHashCode has to run when the type is
	/// initialized. As a result none of the ids can be a plain switch case label, so code that
	/// dispatches on them must compare with if tests or use them as dictionary keys.
	/// </summary>
	public static readonly int LEFT_SLIDE = "left_slide".GetHashCode();
	//表示滑向右
	public static readonly int RIGHT_SLIDE = "right_slide".GetHashCode();
	//切换到兑换界面
	public static readonly int GOTO_REDEEM_PANEL = "go_to_redeem_panel".GetHashCode();
	//切换到订阅界面
	public static readonly int GOTO_SUBSCRIBE_PANEL = "go_to_Subescribe_panel".GetHashCode();
	//登录之后的结果
	public static readonly int LOGIN_RESULT = "user_login_result".GetHashCode();
	//refreshtoken之后的结果
	public static readonly int REFRESHTOKEN_RESULT = "refreshtoken_result".GetHashCode();
	//获取用户信息之后的结果
	public static readonly int GET_USERINFO_RESULT = "get_userinfo_result".GetHashCode();
	//兑换码之后的返回结果
	public static readonly int EXCHANGE_CODE_RESULT = "exchange_code_result".GetHashCode();
	//设置宝箱抽奖中奖时显示信息
	public static readonly int TREASURE_BOX_RESULET_WINPRIVZE = "win_prize".GetHashCode();
	//设置宝箱抽奖未中奖时显示信息
	public static readonly int TREASURE_BOX_RESULET_LOSSPRIZE = "loss_prize".GetHashCode();
	//宝箱开始运行
	public static readonly int TREASURE_BOX_START = "start_treasurebox".GetHashCode();
	//宝箱获取抽奖之后的结果
	public static readonly int GET_LOTTERY_RESULT = "get_lottery_result".GetHashCode();
	//隐藏宝箱界面
	public static readonly int CONCEAL_TREASURE_BOX = "conceal_treasure_box".GetHashCode();
	//宝箱请求网络是否出错
	public static readonly int TREASURE_BOX_ON_NET_ERROR = "treasure_box_on_net_error".GetHashCode();
	//兑换码界面输入文本框
	public static readonly int EXCHANGECODE_TEXT = "exchange_code".GetHashCode();
	//兑换码界面跳转到购买兑换码界面
	public static readonly int GO_TO_BUY_EXCHANGECODE = "buy_exchange_code".GetHashCode();
	//激活兑换码之后的结果
	public static readonly int ACTIVE_EXCHANGECODE_Result = "exchange_result".GetHashCode();
	//播放收费视频之前的界面
	public static readonly int PLAY_CHARGEABLE_VIDEO = "play_chargeale_video".GetHashCode();
	//调用web层来播放视频
	public static readonly int PlAY_VIDEO = "play_video".GetHashCode();
	//获取应用商店分类成功消失
	public static readonly int APP_TYPES_SUCCESS = "store_types_success".GetHashCode();
	//获取应用商店分类失败消息
	public static readonly int APP_TYPES_FAILED = "store_types_failed".GetHashCode();
	//获取应用商店具体应用成功消息
	public static readonly int APP_LIST_SUCCESS = "store_list_success".GetHashCode();
	//获取应用商店具体应用失败消息
	public static readonly int APP_LIST_FAILED = "store_list_failed".GetHashCode();
	//应用商店，获取应用详情成功消息
	public static readonly int APP_DETAIL_SUCCESS = "store_detail_success".GetHashCode();
	//应用商店，获取应用详情失败消息
	public static readonly int APP_DETAIL_FAILED = "store_detail_failed".GetHashCode();
	//应用商店，安装应用成功消息
	public static readonly int APP_INSTALL_SUCCESS = "app_install_success".GetHashCode();
	//应用商店，安装应用失败消息
	public static readonly int APP_INSTALL_FAILED = "app_install_failed".GetHashCode();
	//应用商店，担当下载状态消息
	public static readonly string APP_DOWNLOAD_STATE_CHANGE = "app_download_state_change";
	//应用商店显示详情界面
	public static readonly int APP_DETAIL_VIEW = "app_detail_view".GetHashCode();
	//应用商店，应用下载一次的消息
	public static readonly int APP_DOWNLOAD_ONCE = "app_download_once".GetHashCode();

	/// <summary>
	/// string.GetHashCode is not guaranteed to give the same number on another runtime, platform or
	/// version. An id such as this one is therefore only fit for matching inside the running
	/// program, not for saving or for comparing with a number produced elsewhere.
	/// </summary>
	public static readonly int NOTICE_TEXTTIP = "Notice_texttip".GetHashCode();



	//电影页面切换请求类型
	public static readonly int MOVIE_REQUIREST_TYPE = "movie_requirest_type".GetHashCode();
	//直播页面切换请求类型
	public static readonly int LIVE_REQUIREST_TYPE = "live_requirest_type".GetHashCode();
	//视频节目切换类型时请求
	public static readonly int VIDEO_REQUIREST_TYPE = "video_requirest_type".GetHashCode();
	//应用切换类型时请求
	public static readonly int APP_REQUIREST_TYPE = "app_requirest_type".GetHashCode();
	//获取相关视频列表成功
	public static readonly int RELATIVE_VIDEOS_SUCCESS = "relative_videos_success".GetHashCode();
	//获取相关视频列表失败
	public static readonly int RELATIVE_VIDEOS_FAILED = "relative_videos_failed".GetHashCode();

	//直播分类回调
	public static readonly int LIVE_TYPES_SUCCESS = "live_types_success".GetHashCode();
	//直播分类失败回调
	public static readonly int LIVE_TYPES_FAILDED = "live_types_failed".GetHashCode();

	//直播栏目id下的直播列表请求成功响应
	public static readonly int LIVE_LIST_SUCCESS = "live_list_success".GetHashCode();
	//直播栏目id下的直播列表请求失败响应
	public static readonly int LIVE_LIST_FAILED = "live_list_failed".GetHashCode();

	//直播详情请求成功响应
	public static readonly int LIVE_DETAIL_SUCCESS = "live_detail_success".GetHashCode();
	//直播详情请求失败响应
	public static readonly int LIVE_DETAIL_FAILED = "live_detail_failed".GetHashCode();

	//华数分类回调
	public static readonly int WASU_TYPES_SUCCESS = "wasu_types_success".GetHashCode();
	//华数分类失败回调
	public static readonly int WASU_TYPES_FAILED = "wasu_types_failed".GetHashCode();

	//华数电影列表请求成功响应
	public static readonly int WASU_LIST_SUCCESS = "wasu_list_success".GetHashCode();
	//华数电影列表请求失败响应
	public static readonly int WASU_LIST_FAILED = "wasu_list_failed".GetHashCode();
	
	//华数详情请求成功响应
	public static readonly int WASU_DETAIL_SUCCESS = "wasu_detail_success".GetHashCode();
	//华数详情请求失败响应
	public static readonly int WASU_DETAIL_FAILED = "wasu_detail_failed".GetHashCode();

	//乐喔分类回调
	public static readonly int LEWO_TYPES_SUCCESS = "lewo_types_success".GetHashCode();
	//乐喔分类失败回调
	public static readonly int LEWO_TYPES_FAILED = "lewo_types_failed".GetHashCode();

	//乐喔电影列表请求成功响应
	public static readonly int LEWO_LIST_SUCCESS = "lewo_list_success".GetHashCode();
	//乐喔电影列表请求失败响应
	public static readonly int LEWO_LIST_FAILED = "lewo_list_failed".GetHashCode();
	
	//乐喔详情请求成功响应
	public static readonly int LEWO_DETAIL_SUCCESS = "lewo_detail_success".GetHashCode();
	//乐喔详情请求失败响应
	public static readonly int LEWO_DETAIL_FAILED = "lewo_detail_failed".GetHashCode();

	//电影分类回调
	public static readonly int MIVETIX_TYPES_SUCCESS = "mivetix_types_success".GetHashCode();
	//电影分类失败回调
	public static readonly int MIVETIX_TYPES_FAILED = "mivetix_types_failed".GetHashCode();

	//电影列表请求成功响应
	public static readonly int MIVETIX_LIST_SUCCESS = "mivetix_list_success".GetHashCode();
	//电影列表请求失败响应
	public static readonly int MIVETIX_LIST_FAILED = "mivetix_list_failed".GetHashCode();
	
	//详情请求成功响应
	public static readonly int MIVETIX_DETAIL_SUCCESS = "mivetix_detail_success".GetHashCode();
	//详情请求失败响应
	public static readonly int MIVETIX_DETAIL_FAILED = "mivetix_detail_failed".GetHashCode();


	//本地媒体列表请求成功相应
	public static readonly int LOCALMEDIA_LIST_SUCCESS = "localmedia_list_success".GetHashCode();
	//本地媒体列表请求失败相应
	public static readonly int LOCAMEDIA_LIST_FAILED = "localmedia_list_failed".GetHashCode();

	//本地媒体详情请求成功相应
	public static readonly int LOCALMEDIA_DETAIL_SUCCESS = "localmedia_detail_success".GetHashCode();
	//本地媒体详情请求失败相应
	public static readonly int LOCALMEDIA_DETAIL_FAILED = "localmedia_detail_failed".GetHashCode();

	//动态添加下载完成
	public static readonly int LOCALDOWNLOAD_FINISH = "Localmedia_download_finish".GetHashCode();

	//本地应用相关
	public static readonly int LOCALAPP_LIST_SUCCESS = "localapp_list_success".GetHashCode();
	/// <summary>
	/// Success and failure of one request use two different strings and so two separate ids;
	/// anything that needs the outcome has to react to both.
	/// </summary>
	public static readonly int LOCALAPP_LIST_FAILED = "localapp_list_failed".GetHashCode();

	public static readonly int LOCALAPP_DETAIL_SUCCESS = "localapp_detail_success".GetHashCode();
	public static readonly int LOCALAPP_DETAIL_FAILED = "localapp_detail_failed".GetHashCode();

	public static readonly int LOCALAPP_RECENT_LIST_SUCCESS = "localapp_recent_list_success".GetHashCode();
	public static readonly int LOCALAPP_RECENT_LIST_FAILED = "localapp_recent_list_failed".GetHashCode();

	public static readonly int LOCALAPP_UNINSTALL_SUCCESS = "localapp_uninstall_success".GetHashCode();
	public static readonly int LOCALAPP_UNINSTALL_FAILED = "localapp_uninstall_failed".GetHashCode();

	/*推荐列表相关*/
	public static readonly int RECOMMAND_DATA_SUCCESS = "recommand_data_success".GetHashCode();
	public static readonly int RECOMMAND_DATA_FAILED = "recommand_data_failed".GetHashCode();

	public static readonly int ON_HOVER_BTN = "on_hover_btn".GetHashCode();

	public static readonly int APPLIBRARY_DATA_SUCCESS = "applibrary_data_success".GetHashCode();
	/// <summary>
	/// Hashes "applibaray_data_failed" exactly as written, so code that builds its id from any
	/// other spelling gets a different number and never meets this one.
	/// </summary>
	public static readonly int APPLIBRARY_DATA_FAILED = "applibaray_data_failed".GetHashCode();

	public static readonly int NATIVE_APP = "native_app".GetHashCode();

	/// <summary>
	/// Starts with capitals while its neighbours are lowercase; string hashing is case-sensitive,
	/// so "global_onback" would give a different id.
	/// </summary>
	public static readonly int GLOBAL_ONBACK = "Global_OnBack".GetHashCode();
	public static readonly int GLOBAL_KEY_DOWN = "global_on_key_down".GetHashCode();
	public static readonly int GLOBAL_KEY_UP = "global_on_key_up".GetHashCode();
	public static readonly int GLOBAL_KEY_LONG_PRESS = "global_on_key_long_press".GetHashCode();

	public static readonly int GLOBAL_ACTIVITY_RESUME = "global_on_activity_resume".GetHashCode();

	public static readonly int GLOBAL_SENCOR_CHANGED = "global_on_sencor_changed".GetHashCode();

	public static readonly int GLOBAL_WARN_MESSAGE = "global_on_warn".GetHashCode();

	public static readonly int GLOBAL_NOTIFY_VOLUMN = "global_notify_volumn".GetHashCode();

	/// <summary>
	/// Hashes "movie_detail_enable", so the text says enable where the field name says show;
	/// searches by either word find only one side.
	/// </summary>
	public static readonly int MOVIE_DETAIL_PANEL_SHOW = "movie_detail_enable".GetHashCode();
	public static readonly int APP_DETAIL_PANEL_SHOW = "app_detail_enable".GetHashCode();

	public static readonly int ITEM_POSITION_ADJUST = "item_position_adjust".GetHashCode();

	/// <summary>
	/// LAST_PAGE and NEXT_PAGE are built from mixed-case text, unlike the snake_case strings around
	/// them, and that exact case is part of each hash.
	/// </summary>
	public static readonly int LAST_PAGE = "LastPage".GetHashCode();
	public static readonly int NEXT_PAGE = "NextPage".GetHashCode();

	//Wifi相关
	public static readonly int WIFI_STATE_CHANGED = "wifi_state_changed".GetHashCode();
	public static readonly int WIFI_CHECK_STATE = "wifi_check_state".GetHashCode();
	/// <summary>
	/// The id is the hash of "wifi_connectiong_state_changed" as spelled, which is what any code
	/// hashing the text itself must reproduce.
	/// </summary>
	public static readonly int WIFI_CONNECTION_STATE_CHANGED = "wifi_connectiong_state_changed".GetHashCode();
	public static readonly int WIFI_CLEAR_WIFILIST = "wifi_clear_wifilist".GetHashCode();
	public static readonly int WIFI_SHOWITEM_INFORMATION = "wifi_showitem_information".GetHashCode();
	public static readonly int WIFI_SHOWITEM_FINISH = "wifi_showitem_finish".GetHashCode();
	public static readonly int WIFI_DISCONNECT = "wifi_disconnect".GetHashCode();
	public static readonly int WIFI_SETITEM_INFORMATION = "wifi_setitem_information".GetHashCode();
	public static readonly int INTERNET_STATUS_CHANGED = "internet_status_changed".GetHashCode();

	//蓝牙相关
	public static readonly int BLUETOOTH_STATE_CHANGED = "bluetooth_state_changed".GetHashCode();
	public static readonly int BLUETOOTH_ADD_DEVICE = "bluetooth_add_device".GetHashCode();
	public static readonly int BLUETOOTH_ITEM_BOND_STATE_CHANGED = "bluetooth_item_bond_state_changed".GetHashCode();
	public static readonly int BLUETOOTH_CHECK_IFISDISCOVERING = "bluetooth_check_ifisdiscovering".GetHashCode();
	public static readonly int BLUETOOTH_ITEM_CONNECTION_CHANGED = "bluetooth_item_connection_changed".GetHashCode();

	//manager处理接收的消息
	//处理播高清图和播視頻
	public static readonly int MANAGER2LAUNCHER_START_SCENE = "StartScene".GetHashCode();
	//直接央视频场景中自定义处理Launcher处理Player传过来的数据
	public static readonly int MANAGER2LAUNCHER_VIEW_360IMAGE = "View360Image".GetHashCode();
	//Player场景中插件回调
	public static readonly int PLUGIN_SYN_DATA = "PluginSynData".GetHashCode();

	//Plugin的消息回调
	public static readonly int EVENT_SEND_ISTEST = "sendIsTest".GetHashCode();
	public static readonly int VIDEO_PAYMENT_CALLBACK = "videoPaymentCallback".GetHashCode();
	/// <summary>
	/// These reply strings are request names kept further down with a suffix added: "reportDevice"
	/// becomes "reportDeviceCallback" and "operation_localvideo" becomes
	/// "operation_localvideo_callback". The outgoing names stay text while the replies are hashed
	/// ids.
	/// </summary>
	public static readonly int EVENT_REPORT_DEVICE_CALLBACK = "reportDeviceCallback".GetHashCode();
	public static readonly int EVENT_CHECK_DEVICE_CALLBACK = "checkDeviceCallback".GetHashCode();
	public static readonly int EVENT_OPERATION_LOCALVIDEO_CALLBACK = "operation_localvideo_callback".GetHashCode();
	//电影的Event
	public static readonly int MANAGER_IOS_BUY = "confirmIosPay".GetHashCode();

	//发送给播放器的Event
	public static readonly int PLAYER_LOAD_MOVIE = "LoadMovie".GetHashCode();
	/// <summary>
	/// The id is built from "LoadSeekPostion", which shares no words with the field name, so
	/// searching for one will not turn up the other.
	/// </summary>
	public static readonly int PLAYER_LOADPROGRESS = "LoadSeekPostion".GetHashCode();
	//应用详情
	public static readonly int APP_CHANGEQUALITY = "split_next_definition".GetHashCode();
	/// <summary>
	/// This group is named APP_ but every string starts with "split_", so code using the text must
	/// use the split_ forms; APP_CHANGEQUALITY, for one, hashes "split_next_definition".
	/// </summary>
	public static readonly int APP_STARTPLAY = "split_start".GetHashCode();
	public static readonly int APP_PAUSE = "split_pause".GetHashCode();
	public static readonly int APP_RESTART = "split_restart".GetHashCode();
	public static readonly int APP_DESTROY = "split_destroy".GetHashCode();
	public static readonly int APP_CHANGEPROGRESS = "split_change_progress".GetHashCode();
	public static readonly int APP_HOTAREA = "split_click_hot_spot".GetHashCode();


	//系统界面
	//电池相关
	public static readonly int BATTERY_RECEIVER = "BatteryRecevier".GetHashCode();

	//录制状态
	public static readonly int RECORD_STATE_CHANGED = "RecordStateChange".GetHashCode();

	public static readonly int UNITY_SHADER = "UnityShader".GetHashCode();

	//登录相关
	public static readonly int PLUGIN_LOGIN_DIALOG ="plugin_login_dialog".GetHashCode();

	public static readonly int ON_PLUGIN_LOGIN_DIALOG_EVENT = "on_plugin_login_event".GetHashCode();

	public static readonly int PLUGIN_LOGIN_DIALOG_EVENT = "plugin_dialog_login_event".GetHashCode();
	
	/// <summary>
	/// Hashes its own string, so it is a separate notification from ON_PLUGIN_LOGIN_DIALOG_EVENT,
	/// not another name for it; PLUGIN_LOGIN_DIALOG_EVENT above is a third, distinct id.
	/// </summary>
	public static readonly int ON_PLUGIN_LOGIN_DIALOG_EVENT_2 = "on_plugin_login_event_2".GetHashCode()	;

	public static readonly int CHECK_USER_LOGIN = "CheckUserLogin".GetHashCode();

	public static readonly int CHECK_USER_ATTEND_BOX = "CheckUserAttendBOX".GetHashCode();
	public static readonly int CHECK_USER_RETURN_LOGIN = "ChenckUserReturnLogin".GetHashCode();
	/// <summary>
	/// A different notification from GET_LOTTERY_RESULT, since its text "NoticeLotteryReuslt"
	/// differs from "get_lottery_result".
	/// </summary>
	public static readonly int NOTICE_LOTTERY_RESULT = "NoticeLotteryReuslt".GetHashCode();
	public static readonly int NOTICE_TREASUREBOX_OPEN = "Notice_treasurebox_Open".GetHashCode();
	public static readonly int NOTICE_DANMU_OPEN = "Notice_danmu_Open".GetHashCode();

	//讯飞相关
	public static readonly int XUNFEI_MESSAGE = "ListenMessage".GetHashCode();
	public static readonly int XUNFEI_MESSAGE_ERROR = "ListenMessageError".GetHashCode();

	/**初始化数据相关*/
	public static readonly int PLUGIN_DATA_USERINFO_CHANGED = "PluginData_UserInfo_Changed".GetHashCode();
	/// <summary>
	/// The hashed text uses SolteDor where the field name says LIVEVR, the same pairing
	/// VRMANAGER_STARTLIVEVR shows with "startSolteDor".
	/// </summary>
	public static readonly int PLUGIN_DATA_LIVEVRINFO_CHANGED = "PluginData_SolteDorInfo_Changed".GetHashCode();


	//VRManager相关
	public const string VRMANAGER_ADD_REDEEM = "addRedeemCode";
	/// <summary>
	/// This group is const string: the text is kept as is, not hashed. A const value is copied into
	/// each assembly that uses it at compile time, so an edit here reaches other assemblies only
	/// once they are rebuilt.
	/// </summary>
	public const string VRMANAGER_REQUIRETOKEN = "requireToken";
	public const string VRMANAGER_REGISTER = "requireRegister";
	public const string VRMANAGER_VIEWGIFT = "viewGift";
	public const string VRMANAGER_STARTSCENE = "startScene";
	public const string VRMANAGER_STARTPLAYER = "startPlayer";
	public const string VRMANAGER_STARTLIVEVR = "startSolteDor";
	public const string VIDEO_PAYMENT = "videoPayment";
	public const string PACKAGE_PAYMENT = "programSetPayment";
	public const string REPORT_VIDEO_PROGRESS = "reportVideoProgress";
	public const string EVENT_OPERATION_LOCALVIDEO = "operation_localvideo";
	public const string EVENT_REPORT_DEVICE = "reportDevice";
	public const string EVENT_CHECK_DEVICE = "checkDevice";
	public const string BUY_EXCHANGE_CODE = "buy_Exchange_code";
	public const string CONSULT_IOS_PAY = "consult_ios_pay";
	public const string INPUT_REDEEM_CODE = "input_redeem_Code";
	public const string VRMANAGER_STARTSOCCERVR = "startSoccerVR";
	/// <summary>
	/// The only int in this block of text names. It is hashed like the ids above, and its text
	/// "Manager2UnityResume" differs from the text of UNITY_RESUME and GLOBAL_ACTIVITY_RESUME, so
	/// the three are separate notifications.
	/// </summary>
	public static readonly int VRMANAGER_UNITYRESUME = "Manager2UnityResume".GetHashCode();


	public static readonly int UNITY_BACKTO_MANAGER = "UnityBackToManager".GetHashCode();


	//语音弹幕开启语音登录
	public static readonly int DANMAKU_VOICE_LOGIN_REQUEST = "DANMAKUCONFIRMREQUEST".GetHashCode();


	//缓存中用到，错误结果显示
	public static readonly int CACHE_DOWNLOAD_ERROR_RESULT = "CacheDownload_ErrorResult".GetHashCode();


	//主页左右侧板块的切换
	public static readonly int ACTIVE_LOCALMEDIA_TOOGLE = "ActiveLocalMediaToggle".GetHashCode(); 
	public static readonly int ACTIVE_OPERATION_TOGGLE = "ActiveOperationToggle".GetHashCode();
	public static readonly int ACTIVE_BROWSEHISTORY_TOGGLE = "ActiveBrowseHistoryToggle".GetHashCode();
	public static readonly int ACTIVE_REDEEMCODE_TOGGLE = "Active_redeemCode_Toggle".GetHashCode();
	public static readonly int ACTIVE_SUBSCRIBE_TOGGLE = "Active_subscribe_Toggle".GetHashCode();
	public static readonly int ACTIVE_WHALEYCOIN_TOGGLE = "Active_whaleycoin_Toggle".GetHashCode();

	/// <summary>
	/// The text reads "CheckPayMediaPayResume", so the field name's MEIDA spelling does not appear
	/// in it.
	/// </summary>
	public static readonly int CHECK_PAY_MEIDA_RESUME = "CheckPayMediaPayResume".GetHashCode();

	public static readonly int TRY_TOSEE_PAY_MEDIA_TYPE = "TryToSeePayMeidaType".GetHashCode();
	public static readonly int BUY_PAY_MEDIA_TYPE = "BuyPayMediaType".GetHashCode();
	public static readonly int LOGIN_PAY_MEDIA_TYPE = "LoginPayMediaType".GetHashCode();
	public static readonly int HTTP_UPDATE_VIDEO_INFO = "HttpUpdateVideoInfo".GetHashCode();
	public static readonly int HTTP_UPDATE_LIVE_INFO = "HttpUpdateLiveInfo".GetHashCode();


	//new logo 新logo的样式
	//播放view上的新logo
	public static readonly string GET_ACTIVITY_METADATA = "GetMetaData";
	//返回
	public static readonly int ACTIVITY_METADATA_CALLBACK = "MetaDataValue".GetHashCode();
	/// <summary>
	/// EVENT_LAST_MOVIE and EVENT_NEXT_MOVIE are separate from LAST_PAGE and NEXT_PAGE; their text
	/// is "switch_Lastmovie" and "switch_Nextmovie", and the capital in the middle is part of the
	/// hash.
	/// </summary>
	public static readonly int EVENT_LAST_MOVIE = "switch_Lastmovie".GetHashCode();
	public static readonly int EVENT_NEXT_MOVIE = "switch_Nextmovie".GetHashCode();

	//分组相关
	//设置主图标可用
	public static readonly int ENABLE_MAINCANVAS_EVENT = "ENABLE_MAINCANVAS_EVENT".GetHashCode();
	//设置右侧图标可用
	public static readonly int ENABLE_RIGHT_USERPANEL_EVENT = "ENABLE_RIGHT_USERPANEL_EVENT".GetHashCode();
	//左右两侧图标模糊
	public static readonly int BLUR_LEFT_AND_RIGHT_USERPANEL_EVENT = "BLUR_LEFT_AND_RIGHT_USERPANEL_EVENT".GetHashCode();

	//初始化一级菜单滑动条的事件
	public static readonly int INIT_PAGESLIDER_EVENT = "INIT_PAGESLIDER_EVENT".GetHashCode();

	//一级菜单的滑动条向左向右移动而触发的事件
	public static readonly int PAGESLIDER_Left_EVENT = "PAGESLIDER_Left_EVENT".GetHashCode();
	/// <summary>
	/// From here on most entries hash a string identical to the field name, so a search for either
	/// finds both. The exceptions are VIDEOPLAYER_STATUS, ON_SYSTEM_STATUS, NOTICE_MEDIA_INFO,
	/// NOTICE_MEDIA_RESUMED, NOTICE_MEDIA_STOP and eSetScreenMode, plus the two literal ids.
	/// </summary>
	public static readonly int PAGESLIDER_RIGHT_EVENT = "PAGESLIDER_RIGHT_EVENT".GetHashCode();

	//选集大厅的相关
	public static readonly int OPEN_COMPILCATION_PANEL = "OPEN_COMPILCATION_PANEL".GetHashCode();

	//刷新一级日志二级菜单，防止回退时页面不刷新
	public static readonly int REFRESH_LEVELONEANDTWOPANELS = "REFRESH_LEVELONEANDTWOPANELS".GetHashCode();

	//当剩余内存小于15M时候 视频播放  不显示杜比logo
	public static readonly int VIDEOPLAYER_STATUS = "VRPlayerStatus".GetHashCode();

	//系统升级口令控制界面状态 敏感操作判断 status为0：表示普通操作 为1：表示开机等敏感操作
	public static readonly int ON_SYSTEM_STATUS = "AppStatus".GetHashCode();

	//影院播放与宝箱倒计时
	public static readonly int BACK_HOME_WHEN_WAITING_COUTDOWN = "BACK_HOME_WHEN_WAITING_COUTDOWN".GetHashCode();
	// MovieScreenMgr listens for the mesh and format switches on 8 and 18.
	public static readonly int CHANGE_MODEL_TYPE = 8;
	/// <summary>
	/// From BACK_HOME_WHEN_WAITING_COUTDOWN to the end, fields sit in ascending ordinal name order,
	/// with capitals before the lowercase e-prefixed names, so a new entry keeps that order by its
	/// name.
	/// </summary>
	public static readonly int CHANGE_MOVIE_CONTROLLER_LENGTH = "CHANGE_MOVIE_CONTROLLER_LENGTH".GetHashCode();
	public static readonly int CINEMACONTROL_MOVIE_END = "CINEMACONTROL_MOVIE_END".GetHashCode();
	public static readonly int INFO_BUFFERING_END = "INFO_BUFFERING_END".GetHashCode();
	public static readonly int LOCKSCREEN = "LOCKSCREEN".GetHashCode();
	public static readonly int MOVIE_END = "MOVIE_END".GetHashCode();
	public static readonly int MOVIE_OPEN_COUNT = "MOVIE_OPEN_COUNT".GetHashCode();
	public static readonly int MOVIE_RESOLUTION_CHANGE = "MOVIE_RESOLUTION_CHANGE".GetHashCode();
	public static readonly int MOVIE_TIME_PROGRESS = "MOVIE_TIME_PROGRESS".GetHashCode();
	public static readonly int NETWORK_NoREACHABLE = "NETWORK_NoREACHABLE".GetHashCode();
	/// <summary>
	/// Hashes "SET_MOVIE_TITLE", the same text as SET_MOVIE_TITLE below, so both fields hold one id
	/// and a post under either reaches listeners of both.
	/// </summary>
	public static readonly int NOTICE_MEDIA_INFO = "SET_MOVIE_TITLE".GetHashCode();
	public static readonly int NOTICE_MEDIA_PLAY = "NOTICE_MEDIA_PLAY".GetHashCode();
	public static readonly int NOTICE_MEDIA_PREPARED = "NOTICE_MEDIA_PREPARED".GetHashCode();
	// The head-follow of the cinema's UI starts and stops on the control window's play and pause.
	public static readonly int NOTICE_MEDIA_RESUMED = "ON_CINEMA_VEDIO_PLAY".GetHashCode();
	/// <summary>
	/// Paired with NOTICE_MEDIA_RESUMED, whose text is "ON_CINEMA_VEDIO_PLAY"; this one hashes
	/// "ON_CINEMA_VEDIO_PAUSE", so neither shares text with its field name.
	/// </summary>
	public static readonly int NOTICE_MEDIA_STOP = "ON_CINEMA_VEDIO_PAUSE".GetHashCode();
	public static readonly int NOTICE_MOUSE_IN = "NOTICE_MOUSE_IN".GetHashCode();
	public static readonly int NOTICE_MOUSE_OUT = "NOTICE_MOUSE_OUT".GetHashCode();
	public static readonly int NOTICE_WINDOW_OPEN = "NOTICE_WINDOW_OPEN".GetHashCode();
	public static readonly int PLAY_BUFFERING = "PLAY_BUFFERING".GetHashCode();
	public static readonly int PLAY_BUTTON = "PLAY_BUTTON".GetHashCode();
	public static readonly int RESUME_WAITING_COUNTDOWN = "RESUME_WAITING_COUNTDOWN".GetHashCode();
	public static readonly int ROTATESCREEN = "ROTATESCREEN".GetHashCode();
	/// <summary>
	/// Same id as NOTICE_MEDIA_INFO; changing the text of only one of the two would split them into
	/// separate notifications.
	/// </summary>
	public static readonly int SET_MOVIE_TITLE = "SET_MOVIE_TITLE".GetHashCode();
	public static readonly int SET_NEXT_QUALITY_SUCCESS = "SET_NEXT_QUALITY_SUCCESS".GetHashCode();
	public static readonly int SET_PROGRESS = "SET_PROGRESS".GetHashCode();
	public static readonly int SET_RESET_UI = "SET_RESET_UI".GetHashCode();
	public static readonly int SHOW_VR_HELP = "SHOW_VR_HELP".GetHashCode();
	public static readonly int SPACE_CHANGE = "SPACE_CHANGE".GetHashCode();
	public static readonly int STOP_PROPROGRESS = "STOP_PROPROGRESS".GetHashCode();
	public static readonly int STOP_UPDATE_ANDROID_FRAME = "STOP_UPDATE_ANDROID_FRAME".GetHashCode();
	public static readonly int SWITCH_PLAY_MODE = "SWITCH_PLAY_MODE".GetHashCode();
	public static readonly int TRYSEE_VEDIOPLAY = "TRYSEE_VEDIOPLAY".GetHashCode();
	public static readonly int UNITY_PAUSE = "UNITY_PAUSE".GetHashCode();
	public static readonly int UNITY_RESUME = "UNITY_RESUME".GetHashCode();
	public static readonly int UNLOCKSCREEN = "UNLOCKSCREEN".GetHashCode();
	public static readonly int UPDATE_RECONNECT_UI = "UPDATE_RECONNECT_UI".GetHashCode();
	public static readonly int WAITING_MEDIA = "WAITING_MEDIA".GetHashCode();
	public static readonly int WAITING_MEDIA_OVER = "WAITING_MEDIA_OVER".GetHashCode();
	public static readonly int eCommentShow = "eCommentShow".GetHashCode();
	public static readonly int eResetCinemaModeSelection = "eResetCinemaModeSelection".GetHashCode();
	/// <summary>
	/// Hashes "SWITCH_PLAY_MODE", the same text as SWITCH_PLAY_MODE, so the two fields are one
	/// notification and listeners of either see posts sent under both.
	/// </summary>
	public static readonly int eSetScreenMode = "SWITCH_PLAY_MODE".GetHashCode();
	/// <summary>
	/// Like CHANGE_MODEL_TYPE, this is a fixed literal rather than a hash, so its value stays the
	/// same under any runtime's string hashing.
	/// </summary>
	public static readonly int eShowCustomScreen = 18;
}
