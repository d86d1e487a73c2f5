/*
 * Drives the home page's right-hand panel: login and register buttons, the user's nickname and
 * avatar, the coin balance label, and menu buttons that open pages through ContextManager. Awake
 * and Start register NotificationCenter observers, and OnDestroy removes them; some observers set
 * a menu button's Selected state, others react to user-info changes or new content. Start shows
 * the current login state and requests the coin balance for a logged-in user. The login and
 * register buttons show a warning, wait three seconds, then send a request to the plugin. Hovering
 * temporarily raises alpha and scale to 1, and leaving restores the stored baseline values.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using Mivetix.Seldador;
using RallaLia.Data;
using RallaLia.UI;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;

public class HomePageRightView : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
{
    /// <summary>
    /// Holds the nickname Text among its children and an Image whose raycastTarget is off while
    /// logged in and on while logged out.
    /// </summary>
    public GameObject Username;
    public RawImage UserIcon;
    public Texture default_icon;

    public GameObject androidBtnRoot;
    public GameObject iosBtnRoot;
    public SelectedableBtn Local_media_btn;
    public SelectedableBtn Browse_history_btn;
    public SelectedableBtn Operation_guide_btn;
    public SelectedableBtn Redeem_code_btn;
    public SelectedableBtn Subscribe_btn;
    public SelectedableBtn Whaleycoin_btn;
    public SelectedableBtn Operation_guide_btn_IOS;
    public SelectedableBtn Redeem_code_btn_IOS;
    public SelectedableBtn Browse_history_btn_ForIOS;

    public Button Login_Btn;
    public Button Registe_Btn;
    public Text CalmenixCoinText;
    public Image NewUpdata_img;

    /// <summary>
    /// Raw "data" string from the last successful coin response, passed to the coin panel as a
    /// bundle; null until a response with code "200" arrives.
    /// </summary>
    private string whalyecoinValue;
    /// <summary>
    /// Prompt shown in the confirm window when the redeem-code or subscribe button is clicked while
    /// logged out.
    /// </summary>
    private string app_tips = "需要登录才能查看，确定返回App竖屏模式进行登录吗？";
    private string Third_tips = "需要登录才能查看，确定进行登录吗？";
    private string logout_tips = "确定要退出登录吗？";
    /// <summary>
    /// Shows the Android button set and hides the iOS one. Every observer registered here casts its
    /// payload to bool, so posts on these keys must carry a bool.
    /// </summary>
    void Awake()
    {
        androidBtnRoot.SetActive(true);
        iosBtnRoot.SetActive(false);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, inactiveLoacalToggle);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVE_OPERATION_TOGGLE, inactiveOperationToggle);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, SetActiveBrowseHistoryToggle);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVE_REDEEMCODE_TOGGLE, SetActiveRedeemCodeToggle);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVE_SUBSCRIBE_TOGGLE, SetActiveSubscribeToggle);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVE_WHALEYCOIN_TOGGLE, SetActiveWhaleycoinToggle);
        if (PluginDataManager.GetInstance().isLogin())
        {
            Username.GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            Username.GetComponent<Image>().raycastTarget = true;
        }
    }

    /// <summary>
    /// Removes the observers added in both Awake and Start, so the notification center no longer
    /// calls into this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, inactiveLoacalToggle);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVE_OPERATION_TOGGLE, inactiveOperationToggle);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVE_BROWSEHISTORY_TOGGLE, SetActiveBrowseHistoryToggle);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVE_REDEEMCODE_TOGGLE, SetActiveRedeemCodeToggle);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVE_SUBSCRIBE_TOGGLE, SetActiveSubscribeToggle);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVE_WHALEYCOIN_TOGGLE, SetActiveWhaleycoinToggle);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, LoginResult);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOGIN_RESULT, LoginResult); 
        NotificationCenter.GetInstance().RemoveObsever("new_content".GetHashCode(), CheckoutSubscribeUpdate);
        NewUpdata_img.gameObject.SetActive(false);
    }
    /// <summary>
    /// The new-content observer is added before GetUserInfo, and the user-info observer after it,
    /// so later login changes go through LoginResult.
    /// </summary>
    void Start()
    {
        NotificationCenter.GetInstance().AddObsever("new_content".GetHashCode(), CheckoutSubscribeUpdate);
        GetUserInfo();
        SetMivetixCoinInfo();
        Login_Btn.onClick.AddListener(OnLoginBtn);
        Registe_Btn.onClick.AddListener(OnRegisteBtn);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, LoginResult);
    }

    /// <summary>
    /// Shows the new-update badge; OnSubscribe and OnDestroy hide it again.
    /// </summary>
    public void CheckoutSubscribeUpdate(object x)
    {
        NewUpdata_img.gameObject.SetActive(true);
    }
    /// <summary>
    /// Baseline alpha and scale that OnPointerExit restores; isInteractable gates both hover
    /// handlers.
    /// </summary>
    float canvasAlpha = 1;
    float canvasScale = 1;
    bool isInteractable = true;

    public float CanvasAlpha
    {
        get
        {
            return canvasAlpha;
        }
    }
    /// <summary>
    /// Adds a CanvasGroup if none exists. With isTempory true only the displayed alpha changes:
    /// SetCanvasGroupAlpha(0.5f) stores 0.5, hovering shows 1 without touching the stored value,
    /// and exiting shows 0.5 again.
    /// </summary>
    public void SetCanvasGroupAlpha(float alpha, bool isTempory = false)
    {
        CanvasGroup canvasgroup = GetComponent<CanvasGroup>();
        if (canvasgroup == null)
        {
            canvasgroup = gameObject.AddComponent<CanvasGroup>();
        }
        if (!isTempory)
        {
            canvasAlpha = alpha;
        }
        canvasgroup.alpha = alpha;
    }
    /// <summary>
    /// 设置可交互性
    /// </summary>
    public void SetCanvasGroupInterable(bool isOn)
    {
        CanvasGroup canvasgroup = GetComponent<CanvasGroup>();
        if (canvasgroup == null)
        {
            canvasgroup = gameObject.AddComponent<CanvasGroup>();
        }
        canvasgroup.interactable = isOn;
        canvasgroup.blocksRaycasts = isOn;
        isInteractable = isOn;
    }

    /// <summary>
    /// Tweens the uniform scale over 0.2 seconds with DOTween; isTempory works as it does in
    /// SetCanvasGroupAlpha.
    /// </summary>
    public void SetLocalScale(float scale, bool isTempory = false)
    {
        if (!isTempory)
        {
            canvasScale = scale;
        }
        transform.DOScale(scale, 0.2f);
    }

    /// <summary>
    /// Casting a payload that is not a bool throws InvalidCastException.
    /// </summary>
    private void inactiveLoacalToggle(object x)
    {
        this.Local_media_btn.Selected = (bool)x;
    }
    private void inactiveOperationToggle(object x)
    {
        this.Operation_guide_btn.Selected = (bool)x;
    }

    private void SetActiveBrowseHistoryToggle(object x)
    {
        this.Browse_history_btn.Selected = (bool)x;
    }

    private void SetActiveRedeemCodeToggle(object x)
    {
        this.Redeem_code_btn.Selected = (bool)x;
    }

    private void SetActiveSubscribeToggle(object x)
    {
        this.Subscribe_btn.Selected = (bool)x;
    }
    private void SetActiveWhaleycoinToggle(object x)
    {
        this.Whaleycoin_btn.Selected = (bool)x;
    }
    /// <summary>
    /// Called once from Start. When logged in, it also logs the persistent connection in with the
    /// user's mwid as a string.
    /// </summary>
    protected void GetUserInfo()
    {
        if (PluginDataManager.GetInstance().isLogin())
        {
            LoadUserIconFromCache();
            Login_Btn.gameObject.SetActive(false);
            Registe_Btn.gameObject.SetActive(false);
            Username.gameObject.SetActive(true);
            Singleton<PersistentConnectManager>.Instance.Login(PluginDataManager.GetInstance().userInfo.mwid.ToString());
            Debug.Log("PersistentConnectManager==uid==>" + PluginDataManager.GetInstance().userInfo.mwid);
            Debug.Log("PersistentConnectManager.Instance.Start==1111111111111111>");


        }
        else
        {
            Login_Btn.gameObject.SetActive(true);
            Registe_Btn.gameObject.SetActive(true);
            Username.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Observer for user-info changes. On login it also posts REFRESH_LEVELONEANDTWOPANELS and
    /// turns off the Username raycast, the same rule Awake applies.
    /// </summary>
    protected void LoginResult(object x)
    {
        if (PluginDataManager.GetInstance().isLogin())
        {
            SetUserInfo();
            Login_Btn.gameObject.SetActive(false);
            Registe_Btn.gameObject.SetActive(false);
            Username.gameObject.SetActive(true);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.REFRESH_LEVELONEANDTWOPANELS);
            Username.GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            Login_Btn.gameObject.SetActive(true);
            Registe_Btn.gameObject.SetActive(true);
            Username.gameObject.SetActive(false);
            Username.GetComponent<Image>().raycastTarget = true;
        }

    }
    /// <summary>
    /// Writes the nickname into the first Text under Username, including inactive ones, and
    /// URL-unescapes the avatar address before loading it.
    /// </summary>
    protected void LoadUserIconFromCache()
    {
        Username.GetComponentInChildren<Text>(true).text = PluginDataManager.GetInstance().userInfo.nickname;
        string url = PluginDataManager.GetInstance().userInfo.avater;
        Debug.Log("解码前url===>" + url);
        string newUrl = WWW.UnEscapeURL(url);//需要解码
        StartCoroutine(GetTexture(newUrl));

    }
    protected void SetUserInfo()
    {
        Username.GetComponentInChildren<Text>(true).text = PluginDataManager.GetInstance().userInfo.nickname;
        string url = PluginDataManager.GetInstance().userInfo.avater;

        Debug.Log("解码前url===>" + url);
        string newUrl = WWW.UnEscapeURL(url);//需要解码
        StartCoroutine(GetTexture(newUrl));
        Debug.Log("解码后ur==>" + newUrl);
        Task t = new Task(GetTexture(newUrl), false, true);

    }

    /// <summary>
    /// Requests a 128x128 head icon. The texture is assigned only when the result reports isDone,
    /// so a failed load leaves the current icon in place.
    /// </summary>
    protected IEnumerator GetTexture(string url)
    {
        TexureResult texure_result = TextureManager.LoadHeadIconAsync(url, 128, 128);
        yield return texure_result;
        if (texure_result.isDone)
        {
            UserIcon.texture = texure_result.texture;
        }
    }

    /// <summary>
    /// 延迟执行：
    /// </summary>
    public void OnRegisteBtn()
    {
        Task t = new Task(WaitSecond("注册"), false, true);
    }

    public void OnLoginBtn()
    {
        Task t = new Task(WaitSecond("登入"), false, true);
    }

    /// <summary>
    /// Shows a pay-tip warning, waits three seconds, then sends "requireRegister" or "requireToken"
    /// to the plugin. Any other message shows the warning but sends nothing.
    /// </summary>
    IEnumerator WaitSecond(string message)
    {
        Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Pay_BuyTipType, "", 3);

        yield return new WaitForSeconds(3f);
        if (message == "注册")
        {
            PluginInterface.SendMessageToPlugin("requireRegister", "", "");
            Debug.Log("注册功能");
        }
        else if (message == "登入")
        {
            PluginInterface.SendMessageToPlugin("requireToken", "", "");
            Debug.Log("登入功能");
        }

    }

    /// <summary>
    /// When logged out, it opens the login panel and deselects the coin button instead of opening
    /// the coin panel.
    /// </summary>
    public void OnMivetixCoinButton()
    {
        Debug.Log("MivetixCoin Button is clicked");
        if (!PluginDataManager.GetInstance().isLogin())
        {
            Singleton<ContextManager>.Instance.Show(ContextDefine.panel_UserLogin);
            SetActiveWhaleycoinToggle(false);
            return;
        }
        Debug.Log("go to the view ");
        ContextDefine.panel_MivetixCoin.AddBundle("mivetixCoinData", whalyecoinValue);
        Singleton<ContextManager>.Instance.Show(ContextDefine.panel_MivetixCoin);
        SynSingleton<ActivityLogMgr>.Instance.SingleClickLog("CoinClick");
    }
    /// <summary>
    /// 鲸币信息
    /// </summary>
    private void SetMivetixCoinInfo()
    {
        if (PluginDataManager.GetInstance().isLogin())
        {
            SmurfsHttpInterface.Instance.GetRentevioCoin(PluginDataManager.GetInstance().userInfo.mwid.ToString(), GetMivetixCoinResponse, null);
        }
    }
    /// <summary>
    /// 鲸币接口返回值
    /// </summary>
    /// <param name="jsondate">Jsondate.</param>
    void GetMivetixCoinResponse(JsonData jsondate)
    {
        Debug.Log("Get MivetixCoin value response： " + jsondate.ToJson());
        string code = jsondate["code"].ToString();
        if (code == "200")
        {
            string value = jsondate["data"].ToString();
            whalyecoinValue = value;
            Debug.Log("Get MivetixCoin value successfully:" + value);
            // Convert.ToDecimal throws on non-numeric text. Whole values pad to four digits:
            // 7 gives "0007", 12345 stays "12345".
            decimal coinValue = Convert.ToDecimal(value);
            string coinShown = coinValue == decimal.Truncate(coinValue) ? coinValue.ToString("0000") : coinValue.ToString();
            CalmenixCoinText.text = "鲸币(余额" + coinShown + ")";
            string WhaleycoinAmount = "鲸币余额："  + coinShown;
            RallaLia.UI.ContextDefine.panel_MivetixCoin.AddBundle("WhaleycoinAmount", WhaleycoinAmount);
        }
        else
        {
            Debug.LogError("获取WhaleyCoin失败！" + jsondate["msg"].ToString());
            string str = Regex.Unescape(jsondate["msg"].ToString());
            CalmenixCoinText.text = "鲸币";
        }
    }

    //My Local Meida
    public void OnLocalMedia()
    {
        if (Singleton<ContextManager>.Instance.ActiveContext != ContextDefine.page_Home)
        {
            Singleton<ContextManager>.Instance.PopView();
        }
        Singleton<ContextManager>.Instance.Show(ContextDefine.page_LocalManager); 
    }

    //Operation Guide
    public void OnOperationGuide()
    {
        if (Singleton<ContextManager>.Instance.ActiveContext != ContextDefine.page_Home)
        {
            Singleton<ContextManager>.Instance.PopView();
        }

        Singleton<ContextManager>.Instance.Show(ContextDefine.page_OperationGuide);
    }

    //Browse History
    public void OnBrowseHistory()
    {
        if (Singleton<ContextManager>.Instance.ActiveContext != ContextDefine.page_Home)
        {
            Singleton<ContextManager>.Instance.PopView();
        }
        Singleton<ContextManager>.Instance.Show(ContextDefine.page_BrowseHistory);
        
    }

    /// <summary>
    /// 兑换码
    /// </summary>
    public void OnRedeemCode()
    {
        if (PluginDataManager.GetInstance().isLogin())
        {
            if (Singleton<ContextManager>.Instance.ActiveContext != ContextDefine.page_Home)
            {
                Singleton<ContextManager>.Instance.PopView();
            }
            Singleton<ContextManager>.Instance.Show(ContextDefine.page_RedeemCode);
        }
        else
        {
            Singleton<PayMediaWarningManager>.Instance.ConfirmAndCancleShow(showType.Nor_ConfirmAndCancleWindow, app_tips, OnSureBtn, OnCancleBtn);
        }
    }

    public void OnSubscribe()
    {
        if (PluginDataManager.GetInstance().isLogin())
        {
            if (Singleton<ContextManager>.Instance.ActiveContext != ContextDefine.page_Home)
            {
                Singleton<ContextManager>.Instance.PopView();
            }
            Singleton<ContextManager>.Instance.Show(ContextDefine.page_Subscribe);
        }
        else
        {
            Singleton<PayMediaWarningManager>.Instance.ConfirmAndCancleShow(showType.Nor_ConfirmAndCancleWindow, app_tips, OnSureBtn, OnCancleBtn);
        }
        // The badge is hidden whether or not the user is logged in.
        NewUpdata_img.gameObject.SetActive(false);
    }

    public void OnUserNameClicked()
    {

    }


    /// <summary>
    /// Starts the same delayed login as the login button and posts false so the redeem-code button
    /// is deselected.
    /// </summary>
    public void OnSureBtn()
    {
        Task t = new Task(WaitSecond("登入"), false, true);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_REDEEMCODE_TOGGLE, false);
    }

    /// <summary>
    /// Deselects both the redeem-code button (through its observer) and the coin button.
    /// </summary>
    public void OnCancleBtn()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_REDEEMCODE_TOGGLE, false);
        SetActiveWhaleycoinToggle(false);
    }

    /// <summary>
    /// Unsubscribes itself after showing the page, so each registration fires only once;
    /// ToSubscribe does the same.
    /// </summary>
    public void ToRedeemPanel(object x)
    {
        Debug.Log("进来");
        Singleton<ContextManager>.Instance.Show(ContextDefine.page_RedeemCode);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.GOTO_REDEEM_PANEL, ToRedeemPanel);
    }
    /// <summary>
    /// 去到订阅界面
    /// </summary>
    public void ToSubscribe(object x)
    {
        Singleton<ContextManager>.Instance.Show(ContextDefine.page_Subscribe);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.GOTO_SUBSCRIBE_PANEL, ToSubscribe);
    }
    
    /// <summary>
    /// Temporary changes only, so the stored baselines survive for OnPointerExit.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isInteractable)
        {
            SetCanvasGroupAlpha(1, true);
            SetLocalScale(1, true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isInteractable)
        {
            SetCanvasGroupAlpha(canvasAlpha, true);
            SetLocalScale(canvasScale, true);
        }
    }
}
