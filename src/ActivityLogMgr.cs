/*
 * Collects analytics events, caches them in a local file and uploads them. Most public log methods
 * first request fresh metadata through UpdateMetaInfo and then add the event to the shared static
 * activityLogger. BuildAll starts a background thread that runs WriteFile: it builds and
 * serializes the logger to JSON, unescapes it, and overwrites Ashes/gaga.dat under the platform
 * directory. Init reads a non-empty file back and posts it with PushLog, and only a successful
 * upload clears the logger and deletes the file. Metadata itself is set only in OnReceiveMetadata,
 * which is registered in the constructor and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

class ActivityLogMgr : SynSingleton<ActivityLogMgr>
{
    /// <summary>
    /// Running count handed out by GetLogID; Init sets it back to 0, so the first ID after Init is
    /// 1.
    /// </summary>
    private static uint S_LOGCNT = 0;
    
    /// <summary>
    /// Full path of the cache file, Ashes/gaga.dat under the platform directory; assigned by Init
    /// and by each SaveLocalFile, and read by OnSucceed to delete the file after an upload.
    /// </summary>
    private string logFilePath = "";
    /// <summary>
    /// Platform directory captured once in the constructor; SaveLocalFile builds its path from this
    /// instead of calling GetPersistentPath again.
    /// </summary>
    private string FileSavePath;

    /// <summary>
    /// Indexed by the integer value of a VideoFrom in MoviePageProperty, so the entry order must
    /// follow that enum; an empty entry yields an empty videoType.
    /// </summary>
    public static string[] videoTypes = new string[] 
    { "", "live", "3D", "", "VR", "local_video", "local_video", "pelmemex_tv" };

    public static readonly string[] MOVIEMSG = new string[] 
    { "startplay", "endplay", "pause", "continue", "startbuffer", "endbuffer" };

    public static readonly string[] MOVIE_QUALITY = new string[]
    { "HD", "SD" ,"4K" };


    /// <summary>
    /// Static logger shared by every caller: the log methods add to it on the calling thread,
    /// WriteFile builds and serializes it on a background thread, and OnSucceed and OnDestroy clear
    /// it.
    /// </summary>
    public static LogData activityLogger = new LogData();

    private string ConfigURL = "http://test-log.service.example/env";
    private string metadateStr = "";
    private string metadata;
    private ActivityMetadata metadataMaker_;

    public static string key = "YOUR_LOG_KEY";
    /// <summary>
    /// Registering the observer here lets OnReceiveMetadata fill metadataMaker_ whenever a metadata
    /// notification is posted; OnDestroy removes the same observer.
    /// </summary>
    public ActivityLogMgr() {

        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVITY_METADATA_CALLBACK, OnReceiveMetadata);
        FileSavePath = GetPersistentPath();
    }

    /// <summary>
    /// Null until OnReceiveMetadata has run at least once.
    /// </summary>
    public ActivityMetadata Metadata
    {
        get { return metadataMaker_;}
    }

    /// <summary>
    /// Pre-increments the static counter, so IDs start at 1 and rise by one per call until Init
    /// resets them.
    /// </summary>
    public static uint  GetLogID()
    {
        S_LOGCNT++;
        return S_LOGCNT;
    }

    public void BuidMovieLog(string eventID)
    {
        // Offline playback produces no movie log: the method returns before requesting metadata or
        // building anything.
        if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_OFFLINE)
        {
            return;
        }
        Debug.LogError("eventID = " + eventID);

        UpdateMetaInfo();
        activityLogger.BuildMovieLog(eventID);
    }

    public void BuildSubEnterLog(PagePerStruct pStruct)
    {
    }

    public string UnicodeStr(string source)
    {
        Regex reg = new Regex(@"\\u([0-9A-F]{4})", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        string str = source;
        // The capture group holds four hex digits, which are parsed in base 16 into a UInt16 and
        // cast to a char.
        string result = reg.Replace(str,(x)=> string.Empty + Convert.ToChar(Convert.ToUInt16(x.Result("$1"), 16)));
        result = RemoveExcessBackslash(result);
        return result;
    }

    /// <summary>
    /// Removes every backslash that is not followed by a double quote, because
    /// IsNotChineseAndletter is false only for the quote character.
    /// </summary>
    string RemoveExcessBackslash(string str)
    {
        StringBuilder result = new StringBuilder(str);
        int length = result.Length;
        int count = 0;
        // The bound uses the original length while count tracks how many characters have been
        // removed, so i-count is the current position in the shrinking builder.
        for(int i = 0; i < length - 1; i++)
        {
            // Example with input backslash, backslash, quote: at i=0 the first backslash is
            // followed by a backslash, so it is removed and count becomes 1; at i=1 the check
            // looks at index 0, now the second backslash followed by the quote, so it stays and
            // the result is backslash, quote.
            if(result[i-count] == '\\' && IsNotChineseAndletter(result[i+1-count]))
            {
                result = result.Remove(i-count, 1);
                count++;
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Returns false only for the double quote; every other character, letters included, gives
    /// true.
    /// </summary>
    bool IsNotChineseAndletter(char c)
    {
        if(c == '"')
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True only for codes strictly between the two bounds; the bounds themselves give false.
    /// </summary>
    bool IsChinese(char str)
    {
        if (str > 0x4E00 && str < 0x9FA5)
            return true;
        return false;
    }

    public void BuildSubClickLog(PagePerStruct pStruct)
    {
    }
    public void OpenPaymentLog(VoucherStruct vStruct) {
       
    }
    public void PaymentSuccessLog(VoucherStruct vStruct) {
        // The metadata request goes out before the event is built, the same request-then-build
        // order each non-empty log method here follows.
        UpdateMetaInfo();
        string eventId = "pay_success";
        activityLogger.BuildPaymentSuccessLog(eventId, vStruct);
    }

    public void PackageScanLog(PagePerStruct vStruct) {
        UpdateMetaInfo();
        string eventId = "browse_view";
        activityLogger.BuildPackageScanLog(eventId, vStruct);
    }

    public void PackageClickLog(PagePerStruct vStruct) {
        UpdateMetaInfo();
        string eventId = "onClick_view";
        activityLogger.BuildPackageClickLog(eventId,vStruct);
    }
    /// <summary>
    /// The caller's event ID is passed through unchanged.
    /// </summary>
    public void SingleClickLog(string eventId)
    {
        UpdateMetaInfo();
        string eventsId = eventId;
        activityLogger.BuildSingleClickLog(eventsId);
    }
    /// <summary>
    /// 订阅页面点击事件
    /// </summary>
    /// <param name="vStruct"></param>
    public void  SubScribeClickLog(PagePerStruct vStruct)
    {
        UpdateMetaInfo();
        string eventId = "SubScribeClick";
        activityLogger.BuildSubScribeClickLog(eventId, vStruct);       
    }
    
    public void  ExchangeSelectLog(PagePerStruct vStruct,string eventId)
    {
        UpdateMetaInfo();
        string eventsId = eventId;
        activityLogger.BuildExchangeLog(eventsId, vStruct);        
    }

    public void DownloadAndGetLog(PagePerStruct vStruct,string eventd)
    {
        UpdateMetaInfo();
        string eventsId = eventd;
        activityLogger.BuildDownloadAndGetLog(eventsId,vStruct);
    }

    /// <summary>
    /// The event ID defaults to browse_view, the same ID that PackageScanLog uses.
    /// </summary>
    public void LiveScanAndPrevueLog(PagePerStruct vStruct, string eventId = "browse_view")
    {
        UpdateMetaInfo();
        string eventsId = eventId;
        activityLogger.BuildLiveScanAndPrevueLog(eventsId,vStruct);
    }

    /// <summary>
    /// 互动剧 选集界面选集回调
    /// </summary>
    /// <param name="vStruct"></param>
    public void InteractSelectLog(PagePerStruct vStruct)
    {
        UpdateMetaInfo();
        string eventId = "dynamicSelected";
        activityLogger.BuildInteractSelectLog(eventId, vStruct);         
    }

    /// <summary>
    /// 构建日志数据
    /// </summary>
    public void BuildAll()
    {
        //no upload log when play local movie
        if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode ==
            SourceMode.SM_OFFLINE)
        {
            return;
        }
       // Serializing and writing run off the calling thread; IsBackground lets the process exit
       // without waiting for the write to finish.
       Thread logWriteThread = new Thread(WriteFile);
       logWriteThread.IsBackground = true;
       logWriteThread.Start();
    }

    public void WriteFile()
    { //搜集完数据 存储到手机上
        // Nothing is written when the logger is empty, so an existing cache file is left as it is.
        if (activityLogger.GetLogCount() > 0)
        {
            // SkipNullMember is a static switch on the JSON writer; it is on only for this
            // serialization, and the finally block resets it even when BuildLog or ToJson throws.
            SoccerVR.LitJson.JsonWriter.SkipNullMember = true;

            string str;
            // The main thread may add a log while this thread builds and writes them out; that write is skipped.
            try { activityLogger.BuildLog(); str = SoccerVR.LitJson.JsonMapper.ToJson(activityLogger); }
            catch (InvalidOperationException e) { Debug.LogWarning("WriteFile skipped: " + e.Message); return; }
            finally { SoccerVR.LitJson.JsonWriter.SkipNullMember = false; }
            str = UnicodeStr(str);
            // This runs on its own thread: a write that meets another one on the file is logged, not thrown.
            try { SaveLocalFile(str); }
            catch (IOException e) { Debug.LogWarning("ActivityLogMgr::WriteFile " + e.Message); }
        }


    }

    public string UnicodeToStr(string source)
    {
        Regex reg = new Regex(@"\\u([0-9A-F]{4})", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        string str = source;
        string result = reg.Replace(str, (x) => string.Empty + Convert.ToChar(Convert.ToUInt16(x.Result("$1"), 16)));
        return result;
    }

    /// <summary>
    /// 上传累计在sd上的文件到服务器
    /// </summary>
    public void PushLog(byte[] data)
    {
        // Sends the raw bytes as the request body with a JSON content type, and adds a forwardhost
        // header in HTTP debug mode; the outcome goes to OnSucceed or OnFailed.
        var dic = new Dictionary<string, string>();
        dic["Content-Type"] = "application/json";
        string res = System.Text.Encoding.Default.GetString(data);
        if (ApplicationSetting.Instance.HttpDebug)
            dic["forwardhost"] = "vrlog.service.example";
        HttpRequester.Instance.AddRequest(HttpUrlDef.Instance.BIURL, OnSucceed, OnFailed, "Post", data, dic);
    }

    private void OnSucceed(byte[] data)
    {
        Debug.Log("ActivityLogMgr::OnSucceedupload successfully!"+data.ToString());
        // The in-memory logs and the cache file are cleared together, so the next Init does not
        // upload the same entries again.
        activityLogger.Clear();
        //上传成功后 清空sd卡上累计的数据
        if (File.Exists(logFilePath))
        {
            File.Delete(logFilePath);
        }
    }

    private void OnFailed()
    {
        // The cache file is kept, so the next Init reads it and posts it again.
        Debug.Log("ActivityLogMgr::OnFailed upload failed!");
    }

    /// <summary>
    /// Call at startup: resolves the cache path, creates the directory and an empty file when
    /// missing, uploads any content left from an earlier run, and resets the log ID counter.
    /// </summary>
    public void Init()
    {
        ///每次启动时 更新时间戳
        UpdateMetaInfo();


        // GetPersistentPath ends with a slash on the platforms it handles, giving dir/Ashes; on
        // any other platform it returns an empty string, so this is the relative path Ashes.
        logFilePath = GetPersistentPath() + "Ashes";
        ///目录不存在 创建目录—— 准备 写入数据
        if (!Directory.Exists(logFilePath))
            Directory.CreateDirectory(logFilePath);
        logFilePath += "/gaga.dat";
        bool isCachFileExist = File.Exists(logFilePath);
        if (!isCachFileExist)
        {
            // File.Create returns an open stream, so it is closed at once to leave an empty file
            // for later writes.
            FileStream file = null;
            try
            {
                file = File.Create(logFilePath);
                file.Close();
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }
        else
        {
            // Seeking to the end gives the file length; a length of zero means there is nothing to
            // upload.
            FileStream fs = new FileStream(logFilePath, FileMode.Open);
            fs.Seek(0, SeekOrigin.End);
            if (fs.Position > 0)
            {
                // Allocates exactly the file length and reads from the start before posting the
                // bytes.
                byte[] res = new byte[fs.Position];
                fs.Seek(0, SeekOrigin.Begin);
                fs.Read(res, 0, res.Length);
                PushLog(res);
            }
            fs.Close();
        }
        S_LOGCNT = 0;
    }

    /// <summary>
    /// Builds the same path as Init from the cached FileSavePath and creates the directory and an
    /// empty file when they are missing.
    /// </summary>
    void SaveLocalFile(string data)
    {
        logFilePath = FileSavePath+"Ashes";
        ///目录不存在 创建目录—— 准备 写入数据
        if (!Directory.Exists(logFilePath))
            Directory.CreateDirectory(logFilePath);
        logFilePath += "/gaga.dat";
        bool isCacheFileExist = File.Exists(logFilePath);
        if (!isCacheFileExist)
        {
            FileStream file = null;
            try
            {
                file = File.Create(logFilePath);
                file.Close();
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }
        FileStream fs = new FileStream(logFilePath, FileMode.Open);
        // Truncating first makes each save replace the whole file with the latest snapshot instead
        // of appending to it.
        fs.SetLength(0);
        // Encoding.Default is used here and in PushLog's decode, so the text round-trips on the
        // same machine.
        var n = System.Text.Encoding.Default.GetBytes(data);
        fs.Write(n, 0, n.Length);
        fs.Close();
    }

    /// <summary>
    /// Only sends the request to the plugin; metadataMaker_ is set in OnReceiveMetadata, not here.
    /// </summary>
    public void UpdateMetaInfo()
    {
        PluginInterface.SendMessageToPlugin(NotificationDefine.GET_ACTIVITY_METADATA, "", "");
    }

    /// <summary>
    /// Returns a directory ending in a slash for Android, iOS, the Windows player and the Windows
    /// editor, and an empty string on any other platform. In the editor dataPath is the Assets
    /// folder, so /../ points at the project folder.
    /// </summary>
    public static string GetPersistentPath()
    {
        string dataDir = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            dataDir = Application.persistentDataPath + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            dataDir = Application.dataPath + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            dataDir = Application.dataPath + "/../";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dataDir = Application.persistentDataPath + "/";
        }
        return dataDir;

    }

    void OnReceiveMetadata(System.Object x)
    {
        Debug.Log("OnReceiveMetadata" + x);
        // The payload must be a string array with at least three entries; the third holds the
        // metadata JSON.
        var data = (string[])x;
        metadataMaker_ = JsonMapper.ToObject<ActivityMetadata>(data[2]);

       
        // systemName is overwritten after parsing, so any value from the JSON is replaced.
        metadataMaker_.systemName =  RallaLia.VRApplication.SystemBuildName;
        Debug.Log("OnReceiveMetadata metadata"+ x);
    }

    /// <summary>
    /// 时间格式转换
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static long ConvertDateTimeInt(DateTime time)
    {
        double intResult = 0;
        // TimeZone.ToLocalTime treats the unspecified epoch value as UTC, so startTime is the Unix
        // epoch in local time and a local time yields Unix milliseconds; passing the epoch itself
        // gives 0. The cast drops any fraction of a millisecond.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        intResult = (time - startTime).TotalMilliseconds;
        return (long)intResult;
    }

    public void OnDestroy()
    {
        //Remove event
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVITY_METADATA_CALLBACK, OnReceiveMetadata);
        // Clearing the shared logger drops entries not yet saved; anything already written stays
        // in the cache file for the next Init.
        activityLogger.Clear();

    }
}
