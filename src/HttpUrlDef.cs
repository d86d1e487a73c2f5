/*
 * Supplies the endpoint addresses the client calls: image resize templates, an event-log endpoint,
 * lottery and account/SMS login, redeem-code checks, live and program info, danmaku and another
 * show server. Callers go through Instance, which picks DebugHttpUrlDef or ReleaseHttpUrlDef from
 * ApplicationSetting.HttpDebug. Every property is virtual, so those subclasses can replace any
 * address, and the values here are the defaults they inherit.
 */
using RallaLia;
using RallaLia.UI;

public class HttpUrlDef
{
    /// <summary>
    /// Only written and read inside the Instance getter, and overwritten on every access.
    /// </summary>
    private static HttpUrlDef httpDef;

    public static HttpUrlDef Instance
    {
        get
        {
            // A new object is built on each read, so a change to HttpDebug takes effect on the
            // next access. ApplicationSetting is created in VRApplication.InitSettingAndPlugin,
            // which runs at the start of Awake.
            if (Singleton<ApplicationSetting>.Instance.HttpDebug)
                httpDef = new DebugHttpUrlDef();
            else
                httpDef = new ReleaseHttpUrlDef();

            return httpDef;
        }
    }

    /// <summary>
    /// Format template: {0} is width, {1} height and {2} the source image URL. For example,
    /// string.Format(Texture, 512, 256, src) requests a 512x256 copy of src.
    /// </summary>
    public virtual string Texture
    {
        get
        {
            return "http://image.media-cdn.example/image/change?appid=YOUR_APP_ID&width={0}&height={1}&url={2}";
        }
    }

    public virtual string BIURL
    {
        get
        {
            return "http://test-log.media-cdn.example/vrapplog";
        }
    }

    /// <summary>
    /// Same three placeholders as Texture, with extra fixed type and turn query parameters.
    /// </summary>
    public virtual string TextureEtc
    {
        get
        {
            return "http://image.media-cdn.example/image/change?appid=YOUR_APP_ID&type=etc&turn=1&width={0}&height={1}&url={2}";
        }
    }

    public virtual string TreasureBoxTime
    {
        get
        {
            return "http://vrapi.vr-portal.example/lottery/time";
        }
    }

    public virtual string TreasureBoxOpen
    {
        get
        {
            return "http://vrapi.vr-portal.example/lottery/start";
        }
    }

    public virtual string TreasureBoxLogin
    {
        get
        {
            return "http://vrapi.vr-portal.example/user/auth";
        }
    }

    public virtual string GetTokenByMsgLogin
    {
        get
        {
            return "https://account.vr-account.example/unify/sms/gettoken.do";
        }
    }

    public virtual string SendMsgToPhone
    {
        get
        {
            return "https://account.vr-account.example/unify/sms/login-code.do";
        }
    }

    public virtual string ExchangeCodeValidate
    {
        get
        {
            return "https://vr-api.media-cdn.example/newVR-report-service/check/redeemCheck";
        }
    }

    public virtual string MsgLogin
    {
        get
        {
            return "https://account.vr-account.example/unify/login/shortcut.do";
        }
    }

    public virtual string GetUserInfo
    {
        get
        {
            return "https://account.vr-account.example/unify/user/info.do";
        }
    }

    public virtual string BuyExchangeCodeUrl
    {
        get
        {
            return "http://minisite-c.vr-portal.example/payment/";
        }
    }

    public virtual string ActivityConsult
    {
        get
        {
            return "https://vrtest-api.media-cdn.example/newVR-service/appservice/live/getLiveConfigByCode";
        }
    }

    public virtual string LoopLiveInfo
    {
        get
        {
            return "https://vr-api.media-cdn.example/newVR-service/appservice/liveProgram/getLiveOps";
        }
    }

    public virtual string LoopVideoInfo
    {
        get
        {
            return "https://vr-api.media-cdn.example/newVR-service/appservice/program/getProgramOps";
        }
    }

    public virtual string DanmakuUrl
    {
        get
        {
            return "http://bus.media-cdn.example";
        }
    }

    public virtual string SolteDorServerUrl
    {
        get
        {
            return "http://showapi.vr-portal.example";
        }
    }
}
