using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;

/// <summary>
/// 兑换码输入界面：兑换码格式正确才发送兑换请求，兑换成功后显示兑换成功界面
/// </summary>
public class ExchangeCodeInputView : UITransitionView_enableRightpart
{
    /// <summary>
    /// Assigned in Start, so the view that started last is the one referenced.
    /// </summary>
    public static ExchangeCodeInputView _instance;
    public InputField exchangeCode;
    public Button exchangeBtn;
    public Text stateshow;
    public KeyboardManager_new keyboard;
    public TextMark textmark;
    private Button enterKey;

    public void Start()
    {
        _instance = this;
        exchangeBtn.onClick.AddListener(OnExchangeBtnClick);
        // The shared keyboard's enter key also submits. It stays disabled, like exchangeBtn, until
        // LightButtons(true).
        enterKey = KeyboardManager_new._instance.enterKeyobj.GetComponent<Button>();
        enterKey.onClick.AddListener(OnExchangeBtnClick);
        LightButtons(false);
        SetStateShow(" ", Color.white);
        KeyboardManager_new._instance.TransformKeyboardShape(KeyBoardType.Normal);
        KeyboardManager_new._instance.keyboardInputField = exchangeCode;
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // On every resume, the shared keyboard and text mark singletons are pointed at this view's
        // own ones.
        KeyboardManager_new._instance = keyboard;
        TextMark._instance = textmark;
    }

    public void LightButtons(bool light)
    {
        exchangeBtn.enabled = light;
        enterKey.enabled = light;
        exchangeBtn.GetComponent<Image>().color = light ? ColorDefine.blueColor : ColorDefine.backColor;
        exchangeBtn.GetComponentInChildren<Text>().color = light ? Color.white : ColorDefine.TransparentWhiteColor;
        UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = light ? ColorDefine.blueColor : ColorDefine.backColor;
    }

    public void SetStateShow(string str, Color color)
    {
        stateshow.text = str;
        stateshow.color = color;
    }

    public void OnBackBtnClick()
    {
        Singleton<ContextManager>.Instance.OnBack();
    }

    void OnExchangeBtnClick()
    {
        // The code is upper-cased first, so lowercase input passes the [0-9A-Z] check, and the
        // code sent and stored is upper case. Its length must equal LegalLength exactly.
        string code = exchangeCode.text.ToUpper();
        if (!Regex.IsMatch(code, "^[0-9A-Z]{" + InputTextControl_exchangeCode.LegalLength + "}$"))
        {
            SetStateShow("兑换码格式错误", ColorDefine.warningredColor);
            return;
        }
        // Both buttons stay off while the request runs, which blocks a second send. Only the error
        // callback turns them back on; success moves to another panel.
        LightButtons(false);
        SetStateShow("兑换中…", Color.white);
        CouponModel.Instance.UserDoRedeem(code, (string error) =>
        {
            SetStateShow(error, ColorDefine.warningredColor);
            LightButtons(true);
        }, (CouponData data) =>
        {
            SetStateShow(" ", Color.white);
            PersistentDataManager.Instance.AddValidExchangeCode(data.relatedCode, code);
            ExchangeResultMsg msg = new ExchangeResultMsg();
            msg.exchangeCodeText = code;
            msg.couponCode = data.CouponCode;
            msg.videoName = data.CouponName;
            System.DateTime buytime = SolteDor.UtilityMethods.TimeStampToDateTime(data.CreateTime);
            // Month and day are written without zero padding.
            msg.buyData = "购买于" + buytime.Year + "年" + buytime.Month + "月" + buytime.Day + "日";
            // Price is in hundredths, so 1999 shows as ￥19.99.
            msg.price = "￥" + data.Price / 100f;
            // "未开播" appears only for a live coupon whose LiveStatus is 0; every other case shows
            // "查看".
            msg.validstate = data.IsLive && data.LiveStatus == 0 ? "未开播" : "查看";
            ContextDefine.panel_SuccessExchange.AddBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_EXCHANGECODE, msg);
            Singleton<ContextManager>.Instance.Show(ContextDefine.panel_SuccessExchange);
        });
    }
}
