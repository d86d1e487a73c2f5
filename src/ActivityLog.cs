/*
 * Builds analytics log entries and batches them for upload. Each ActivityLog subclass picks a
 * LogEntity subclass in its constructor. Its Build then stamps an itemid from the current time,
 * fills the entity from the event id and an optional page or voucher struct, and copies the shared
 * metadata from ActivityLogMgr. LogData gathers entries through one Build…Log method per event
 * kind and holds at most 101 of them. BuildLog hashes the serialized list with ts and a key into
 * md5, and PushLog posts logs, ts, md5 and checkVersion. BuildLog must run after the last entry is
 * added and before PushLog, or the hash will not cover what is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Base for one log entry. It never assigns logInfo itself, so Build only works on a subclass whose
/// constructor has already set logInfo; otherwise the call to logInfo.Build hits a null reference.
/// </summary>
public class ActivityLog
{

    public ActivityLog()
    {
    }

    /// <summary>
    /// Each Build overload runs the same three steps and differs only in which LogEntity overload
    /// receives the extra struct. Metadata is read from the ActivityLogMgr singleton on every call,
    /// so entries built at different times can carry different metadata.
    /// </summary>
    virtual public void Build(string eventId)
    {
        itemid = ActivityLogMgr.ConvertDateTimeInt(System.DateTime.Now);
        logInfo.Build(eventId);
        metadata = SynSingleton<ActivityLogMgr>.Instance.Metadata;
    }

    virtual public void Build(string eventId, PagePerStruct pStruct)
    {
        itemid = ActivityLogMgr.ConvertDateTimeInt(System.DateTime.Now);
        logInfo.Build(eventId, pStruct);
        metadata = SynSingleton<ActivityLogMgr>.Instance.Metadata;
    }

    virtual public void Build(string eventId, VoucherStruct pStruct)
    {
        itemid = ActivityLogMgr.ConvertDateTimeInt(System.DateTime.Now);
        logInfo.Build(eventId, pStruct);
        metadata = SynSingleton<ActivityLogMgr>.Instance.Metadata;
    }

    // common field in log entity

    public long itemid; //日志条目ID（MetaData+EvenData&时间戳来确定日志唯一性）
    public ActivityMetadata metadata; //环境信息
    /// <summary>
    /// Each subclass constructor assigns this to the entity type for its event kind, and Build
    /// hands all event fields to it.
    /// </summary>
    public LogEntity logInfo;
}

/// <summary>
/// The subclasses differ only in the LogEntity type they create. Each one overrides just the single
/// Build overload that its LogData builder calls, and that override simply forwards to the base.
/// </summary>
public class MovieActivityLog : ActivityLog
{
    public MovieActivityLog()
    {
        logInfo = new MovieLogEntity();
    }
    override public void Build(string eventId)
    {
        base.Build(eventId);
    }
}

public class SubjectEnterActLog : ActivityLog
{
    public SubjectEnterActLog()
    {
        logInfo = new SubjectEnterLog();
    }
    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class SubjectClickActLog : ActivityLog
{
    public SubjectClickActLog()
    {
        logInfo = new SubjectPlayClickLog();
    }
    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class OpenPaymentActLog : ActivityLog
{
    public OpenPaymentActLog()
    {
        logInfo = new OpenPaymentLog(); 
    }
    override public void Build(string eventId, VoucherStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class PaymentSuccessActLog : ActivityLog
{
    public PaymentSuccessActLog()
    {
        logInfo = new PaymentSuccessLog(); 
    }

    override public void Build(string eventId, VoucherStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class DownloadAndGetActLog : ActivityLog
{
    public DownloadAndGetActLog()
    {
        logInfo = new DownloadAndGetLog();
    }

    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class PackageClickActLog : ActivityLog
{
    public PackageClickActLog()
    {
        logInfo = new PackageClickLog();
    }

    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class PackageScanActLog : ActivityLog
{
    public PackageScanActLog()
    {
        logInfo = new PackageScanLog();
    }

    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class LiveScanAndPrevueActLog : ActivityLog
{
    public LiveScanAndPrevueActLog()
    {
        logInfo = new LiveScanAndPrevueLog();
    }

    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class ExchangeActLog : ActivityLog
{
    public ExchangeActLog()
    {
        logInfo = new ExchangeEventLog();
    }

    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

public class InteractSelectActLog : ActivityLog
{
    public InteractSelectActLog()
    {
        logInfo = new InteractSelectEventLog();
    }

    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

//单击类事件（首页banner）
public class SingleClickActLog : ActivityLog
{
    public SingleClickActLog()
    {
        logInfo = new SingleClickEventLog();
    }
    override public void Build(string eventId)
    {
        base.Build(eventId);
    }
}

public class SubScribeClickActLog : ActivityLog
{
    public SubScribeClickActLog()
    {
        logInfo = new SubScribeClickEventLog();
    }

    override public void Build(string eventId, PagePerStruct pStruct)
    {
        base.Build(eventId, pStruct);
    }
}

/// <summary>
/// One upload batch: the list of entries plus the fields that PushLog sends alongside it.
/// </summary>
public class LogData
{
    public List<ActivityLog> logs = null; //对应着环境信息和多个日志条目

    public long ts; //日志产生时间
    public string md5; //验证字段
    public string checkVersion; //版本号
    public LogData()
    {
        logs = new List<ActivityLog>();
        // ts is taken once here and never refreshed. A batch reused after Clear keeps its original
        // timestamp in both the hash and the request.
        ts = ActivityLogMgr.ConvertDateTimeInt(System.DateTime.Now);
        md5 = "";
        // Fixed value that goes out with every push, next to md5.
        checkVersion = "02";
    }

    //电影
    public void BuildMovieLog(string eventID)
    {
        // Every Build…Log method follows the same pattern: create the entry subclass, build it
        // with the arguments, then append it through buildLogString.
        MovieActivityLog item = new MovieActivityLog();
        item.Build(eventID);
        buildLogString(item);
    }

    //专题页进入
    public void BuildSubjectEnterLog(string eventID, PagePerStruct pStruct)
    {
        SubjectEnterActLog item = new SubjectEnterActLog();
        item.Build(eventID, pStruct);
        buildLogString(item);
    }

    //专题页单击
    public void BuildSubjectClickLog(string eventID, PagePerStruct pStruct)
    {
        SubjectClickActLog item = new SubjectClickActLog();
        item.Build(eventID, pStruct);
        buildLogString(item);
    }

    //打开收银台
    public void BuildOpenPaymentLog(string eventID, VoucherStruct vStruct)
    {
        OpenPaymentActLog item = new OpenPaymentActLog();
        item.Build(eventID, vStruct);
        buildLogString(item);
    }

    //支付成功
    public void BuildPaymentSuccessLog(string eventID, VoucherStruct vStruct)
    {
        PaymentSuccessActLog item = new PaymentSuccessActLog();
        item.Build(eventID, vStruct);
        buildLogString(item);
    }

    //直播扫码预告
    public void BuildLiveScanAndPrevueLog(string eventID, PagePerStruct vStruct)
    {
        LiveScanAndPrevueActLog item = new LiveScanAndPrevueActLog();
        item.Build(eventID, vStruct);
        buildLogString(item);
    }

    //礼包扫码
    public void BuildPackageScanLog(string eventID, PagePerStruct vStruct)
    {
        PackageScanActLog item = new PackageScanActLog();
        item.Build(eventID, vStruct);
        buildLogString(item);
    }


    public void BuildExchangeLog(string eventID, PagePerStruct vStruct)
    {
        ExchangeActLog item = new ExchangeActLog();
        item.Build(eventID, vStruct);
        buildLogString(item);
    }

    public void BuildInteractSelectLog(string eventID, PagePerStruct vStruct)
    {
        InteractSelectActLog item = new InteractSelectActLog();
        item.Build(eventID, vStruct);
        buildLogString(item);
    }

    public void BuildDownloadAndGetLog(string eventID, PagePerStruct vStruct)
    {
        DownloadAndGetActLog item = new DownloadAndGetActLog();
        item.Build(eventID, vStruct);
        buildLogString(item);
    }

    public void BuildPackageClickLog(string eventID, PagePerStruct vStruct)
    {
        PackageClickActLog item = new PackageClickActLog();
        item.Build(eventID, vStruct);
        buildLogString(item);
    }

    public void BuildSingleClickLog(string eventID)
    {
        SingleClickActLog item = new SingleClickActLog();
        item.Build(eventID);
        buildLogString(item);
    }

    public void BuildSubScribeClickLog(string eventID, PagePerStruct pStruct)
    {
        SubScribeClickActLog item = new SubScribeClickActLog();
        item.Build(eventID, pStruct);
        buildLogString(item);
    }

    /// <summary>
    /// The oldest entry is dropped only when more than 100 are already held, so the list settles at
    /// 101. With 100 entries nothing is removed and the count becomes 101. With 101 entries the
    /// first is removed and the new one added, so the count stays at 101.
    /// </summary>
    private void buildLogString(ActivityLog item)
    {
        if (logs.Count > 100)
        {
            logs.RemoveAt(0);
        }
        logs.Add(item);
    }

    string UTF8String(string str)
    {
        System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(str, @"([\w]+)|(\\u([\w]{4}))");
        if (mc != null && mc.Count > 0)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (System.Text.RegularExpressions.Match ma in mc)
            {
                string v = ma.Value;
                if (v.StartsWith(@"\"))
                {
                    string word = v.Substring(2);
                    byte[] codes = new byte[2];
                    int code = System.Convert.ToInt32(word.Substring(0, 2), 16);
                    int code2 = System.Convert.ToInt32(word.Substring(2), 16);
                    codes[0] = (byte)code2;
                    codes[1] = (byte)code;
                    sb.Append(System.Text.Encoding.Unicode.GetString(codes));
                }
                else
                {
                    sb.Append(v);
                }
            }
            return sb.ToString();
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Serializes logs with LitJson and posts them with ts, md5 and checkVersion. md5 is whatever
    /// the last BuildLog produced, so BuildLog must follow the final added entry for the hash to
    /// match these logs.
    /// </summary>
    public void PushLog()
    {
        RallaLia.Http.HttpBase http = new RallaLia.Http.HttpBase();
        http.Method = "POST";
        http.SendUrl = HttpUrlDef.Instance.BIURL;
        http.SendData["logs"] = LitJson.JsonMapper.ToJson(logs);
        // Sent as the same ts value that BuildLog hashed into md5.
        http.SendData["ts"] = ts;
        http.SendData["md5"] = md5;
        http.SendData["checkVersion"] = checkVersion;
        http.SendRequest(false);
    }

    //对数据包校验
    public void BuildLog()
    {
        System.Security.Cryptography.MD5 md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider();
        // Reset first so that a repeated call does not append to an earlier digest.
        md5 = "";
        string jsonString = LitJson.JsonMapper.ToJson(logs);
        // The hashed text is the same JSON that PushLog sends, followed by ts in decimal and then
        // ActivityLogMgr.key, all encoded as UTF-8.
        byte[] md5Bytes = System.Text.Encoding.UTF8.GetBytes((jsonString + ts + ActivityLogMgr.key));//String类型的参数必须包装为byte型的数组
        byte[] bytes = md5Hash.ComputeHash(md5Bytes);
        // Each of the 16 digest bytes becomes two lowercase hex digits, so md5 ends as a
        // 32-character string.
        for (int i = 0; i < bytes.Length; i++)
        {
            md5 += bytes[i].ToString("x2");
        }
    }
    public int GetLogCount()
    {
        return logs.Count;
    }
    public void Clear()
    {
        logs.Clear();
    }
}

/// <summary>
/// Environment fields shared by every entry. userId, productModel and romVersion are not taken from
/// this struct's own fields: Build fetches them from PluginInterface at call time.
/// </summary>
public struct ActivityMetadata
{

    //会话ID，由纯虚App在首次启动生成。格式为:yyyymmdd-UUID;UUID为设备端生成规则为IMEI/MAC + 自毁时间在用MD5生成128bit ，然后把16个字节转换成16进制类型的字符串，转换后字符串的长度为32.
    public string sessionId; 
    public string userId;
    public string isRandom;
    public string accountId;
    public string promotionChannel;
    public string systemName;
    public string apkSeries;
    public string apkVersion;
    public string productModel;
    public string romVersion;

    //构建序列化对象
    //buildDate
    public string buildDate;

    public Dictionary<string, object> Build()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["sessionId"] = sessionId;
        dict["userId"] = PluginInterface.getDeviceToken();
        dict["isRandom"] = isRandom;
        // accountId is left out of the dictionary when it is empty or the literal text null, so
        // the key is absent instead of holding a placeholder.
        if(!string.IsNullOrEmpty(accountId) && accountId != "null")
        {
            dict["accountId"] = accountId;
        }       
        dict["promotionChannel"] = promotionChannel;
        dict["systemName"] = systemName;
        dict["apkSeries"] = apkSeries;
        dict["apkVersion"] = apkVersion;
        dict["productModel"] = PluginInterface.GetDeviceModel();
        dict["romVersion"] = PluginInterface.getRomVersion();
        dict["buildDate"] = buildDate;
        return dict;
    }
}

/// <summary>
/// Event fields of one entry. pageProperty and eventProperty start null here and must be set by a
/// subclass before any Build overload runs, because every overload calls Build on both.
/// </summary>
public class LogEntity
{
    public uint logId;
    public string happenTime;
    public string logVersion;
    public string currentPageId;
    public Dictionary<string, object> currentPageProp;
    public string eventId;
    public Dictionary<string, object> eventProp;
    public string nextPageId;
    //测试标示
    public uint isTest;

    protected PageProperty pageProperty = null;
    protected EventProperty eventProperty = null;

    public LogEntity()
    {
    }

    /// <summary>
    /// The overloads share every step except the page id and which property overload gets the
    /// struct. This one records currentPageId play, the struct overloads record detail, and eventId
    /// is always play. nextPageId is detail only when eventID is endplay, and play otherwise.
    /// </summary>
    virtual public void Build(string eventID)
    {
        logId = ActivityLogMgr.GetLogID();
        happenTime = ActivityLogMgr.ConvertDateTimeInt(System.DateTime.Now).ToString(); ;
        logVersion = "02";
        currentPageId = "play";
        currentPageProp = pageProperty.Build(eventID);
        eventId = "play";
        eventProp = eventProperty.Build(eventID);
        if (eventID == "endplay")
        {
            Debug.LogError("endplay");
            nextPageId = "detail";
        }
        else
        {
            nextPageId = "play";
        }
        // 1 when MovieMgr.HttpDebug is true and 0 otherwise; PluginDataManager.SetTestClient is
        // where that flag is copied in.
        isTest = (uint)(SynSingleton<MovieMgr>.Instance.HttpDebug == true ? 1 : 0);
    }

    virtual public  void Build(string eventID, PagePerStruct pStruct)
    {
        logId = ActivityLogMgr.GetLogID();
        happenTime = ActivityLogMgr.ConvertDateTimeInt(System.DateTime.Now).ToString(); ;
        logVersion = "02";
        currentPageId = "detail";
        currentPageProp = pageProperty.Build(eventID, pStruct);
        eventId = "play";
        eventProp = eventProperty.Build(eventID, pStruct);
        if (eventID == "endplay")
        {
            nextPageId = "detail";
        }
        else
        {
            nextPageId = "play";
        }
        isTest = (uint)(SynSingleton<MovieMgr>.Instance.HttpDebug == true ? 1 : 0);
    }

    virtual public void Build(string eventID, VoucherStruct pStruct)
    {
        logId = ActivityLogMgr.GetLogID();
        happenTime = ActivityLogMgr.ConvertDateTimeInt(System.DateTime.Now).ToString(); ;
        logVersion = "02";
        currentPageId = "detail";
        currentPageProp = pageProperty.Build(eventID, pStruct);
        eventId = "play";
        eventProp = eventProperty.Build(eventID, pStruct);
        if (eventID == "endplay")
        {
            nextPageId = "detail";
        }
        else
        {
            nextPageId = "play";
        }
        isTest = (uint)(SynSingleton<MovieMgr>.Instance.HttpDebug == true ? 1 : 0);
    }
}

/// <summary>
/// 页面属性抽象类
/// </summary>
public class PageProperty
{
    public PageProperty()
    {

    }
    /// <summary>
    /// Every overload returns null by default. An entity still using this base class therefore gets
    /// a null currentPageProp; subclasses override the overload that their entity calls.
    /// </summary>
    virtual public Dictionary<string, object> Build(string eventID)
    {
        return null;
    }

    virtual public Dictionary<string, object> Build(string eventID, PagePerStruct Json)
    {
        return null;
    }

    virtual public Dictionary<string, object> Build(string eventID, VoucherStruct pStruct)
    {
        return null;
    }
}

/// <summary>
/// 事件属性抽象类
/// </summary>
public class EventProperty
{
    public EventProperty()
    {

    }
    /// <summary>
    /// Same default as PageProperty: every overload returns null, which leaves eventProp null
    /// unless a subclass overrides it.
    /// </summary>
    virtual public Dictionary<string, object> Build(string eventID)
    {
        return null;
    }

    virtual public Dictionary<string, object> Build(string eventID, PagePerStruct Json)
    {
        return null;
    }

    virtual public Dictionary<string, object> Build(string eventID, VoucherStruct Json)
    {
        return null;
    }
}
