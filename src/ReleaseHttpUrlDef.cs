/// <summary>
/// Overrides HttpUrlDef's endpoint properties with production addresses for image resizing, log
/// reporting through BIURL, the treasure box, exchange codes, live and program lookups, danmaku and
/// the show server. Texture and TextureEtc are format strings filled with width, height and image
/// URL in positions {0}, {1} and {2}; TextureEtc adds the etc type and turn flag. Among the
/// treasure box endpoints, only TreasureBoxLogin uses https. ExchangeCodeValidate, ActivityConsult,
/// LoopLiveInfo and LoopVideoInfo also use https. Every getter returns a fixed string, so reads
/// have no side effects.
/// </summary>
public class ReleaseHttpUrlDef : HttpUrlDef
{
    public override string Texture
    {
        get { return "http://img.mediahost.example/image/change?appid=YOUR_APP_ID&width={0}&height={1}&url={2}"; }
    }

    public override string BIURL
    {
        get { return "http://log.mediahost.example/vrapplog"; }
    }

    public override string TextureEtc
    {
        get { return "http://img.mediahost.example/image/change?appid=YOUR_APP_ID&type=etc&turn=1&width={0}&height={1}&url={2}"; }
    }

    public override string TreasureBoxTime
    {
        get { return "http://api.vrportal.example/lottery/time"; }
    }

    public override string TreasureBoxOpen
    {
        get { return "http://api.vrportal.example/lottery/start"; }
    }

    public override string TreasureBoxLogin
    {
        get { return "https://api.vrportal.example/user/auth"; }
    }

    public override string ExchangeCodeValidate
    {
        get
        {
            return "https://api.mediahost.example/newVR-report-service/check/redeemCheck";
        }
    }

    public override string BuyExchangeCodeUrl
    {
        get { return "http://shop.vrportal.example/payment/"; }
    }

    public override string ActivityConsult
    {
        get
        {
            return "https://api.mediahost.example/newVR-service/appservice/live/getLiveConfigByCode";
        }
    }

    public override string LoopLiveInfo
    {
        get
        {
            return "https://api.mediahost.example/newVR-service/appservice/liveProgram/getLiveOps";
        }
    }

    public override string LoopVideoInfo
    {
        get
        {
            return "https://api.mediahost.example/newVR-service/appservice/program/getProgramOps";
        }
    }

    public override string DanmakuUrl
    {
        get
        {
            return "http://bus.mediahost.example";
        }
    }

    public override string SolteDorServerUrl
    {
        get
        {
            return "http://show.vrportal.example";
        }

    }
}
