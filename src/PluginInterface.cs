using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Warn;
using RallaLia.Data;

public class PluginInterface : Singleton<PluginInterface> {

    PluginMessageCenter messageCenter = null;

    public PluginInterface() { }

    void Awake()
    {
        PluginDataManager.GetInstance().Init();
        messageCenter = gameObject.AddComponent<PluginMessageCenter>();
    }

    public PluginMessageCenter MessageCenter{
        get { return messageCenter; }
    }

    #region ------Native Call------

    private static Dictionary<string, AndroidJavaClass> s_AndroidPlayer = new Dictionary<string, AndroidJavaClass>();

    private static AndroidJavaClass getAndroidPlayer(string ClassName)
    {
        AndroidJavaClass _AndroidPlayer = null;
        if (s_AndroidPlayer != null)
        {
            if (s_AndroidPlayer.ContainsKey(ClassName))
                _AndroidPlayer = s_AndroidPlayer[ClassName];
            else
            {
                _AndroidPlayer = new AndroidJavaClass("com.dorvera.tools." + ClassName);
                s_AndroidPlayer.Add(ClassName, _AndroidPlayer);
            }
        }
        return _AndroidPlayer;
    }

    #endregion

    #region----系统信息----
    /// <summary>
    /// 调用时必须先调用这个函数，初始化头显配置（命令配置）
    /// </summary>
    /// <param name="className">调用头显命令的类</param>
    public static void InitConfigure(string className)
    {
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer(className);
        _AndroidPlayer.CallStatic("InitConfigure");
    }

    /// <summary>
    /// 获取系统属性
    /// </summary>
    /// <param name="ConfigString"></param>
    /// <returns></returns>
    public static string getSystemPropConfig(string ConfigString)
    {
        string ret = "";
        if (ConfigString != null && !Regex.IsMatch(ConfigString, @"^[A-Za-z0-9._\-]*$"))
            return ret;
        string command2 = "getprop " + ConfigString;
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        ret = _AndroidPlayer.CallStatic<string>("ExecuteSystemCommand", command2);

        return ret;
    }

    public static long getNetTraffic()
    {
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        return _AndroidPlayer.CallStatic<long>("getAppNetTraffic");
    }

    public static string getSerialNumber()
    {
        string ret = "";
        string command = "cat /persist/serialno.txt";
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        ret = _AndroidPlayer.CallStatic<string>("ExecuteSystemCommand", command);
        return ret;
    }

    /// <summary>
    /// 恢复出厂设置
    /// </summary>
    public static void RefreshToFactorySetting()
    {
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        _AndroidPlayer.CallStatic("RefreshToFactorySetting");
    }

    /// <summary>
    /// 获取系统时间
    /// </summary>
    /// <returns>The time millis.</returns>
    public static string getTimeMillis()
    {
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        return _AndroidPlayer.CallStatic<string>("getTimeMillis");
    }

    /// <summary>
    /// 获取网络时间
    /// </summary>
    /// <returns>The net time.</returns>
    public static string getNetTime()
    {
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        return _AndroidPlayer.CallStatic<string>("getNetTime");
    }

    /// <summary>
    /// 设置系统时间
    /// </summary>
    public static bool setTime(long timeMillis)
    {
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        return _AndroidPlayer.CallStatic<bool>("setTime", timeMillis);
    }

    public static long getTimeLong()
    {
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        return _AndroidPlayer.CallStatic<long>("getTimeLong");
    }

    /// <summary>
    /// 获取网络时间
    /// </summary>
    /// <returns>The net time.</returns>
    public static long getNetTimeLong()
    {
        AndroidJavaClass _AndroidPlayer = getAndroidPlayer("SettingTool");
        return _AndroidPlayer.CallStatic<long>("getNetTimeLong");
    }
    #endregion
    #region----蓝牙----
    /// <summary>
    /// 对蓝牙状态进行取反操作
    /// </summary>
    public static void BluetoothSwitch()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothTool");
        _Settingandroid.CallStatic("BluetoothSwitch");

    }

    /// <summary>
    /// 检测蓝牙状态
    /// </summary>
    public static bool CheckBluetoothState()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothTool");
        return _Settingandroid.CallStatic<bool>("CheckBluetoothState");
    }

    /// <summary>
    /// 检测网络数据
    /// </summary>
    public static long GetTotalBytesFromInternet()
    {
        AndroidJavaClass _NetToolandroid = getAndroidPlayer("NetTool");
        long TotalBytes = _NetToolandroid.CallStatic<long>("getTotalRxBytes");
        return TotalBytes;
    }
    /// <summary>
    /// 初始化蓝牙操作界面
    /// </summary>
    public static void BluetoothUIInit()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothUIInit");
        _Settingandroid.CallStatic("BluetoothUIInit");
    }

    /// <summary>
    /// 获取已经配对的设备个数
    /// </summary>
    public static int GetDevicesSize()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothTool");
        return _Settingandroid.CallStatic<int>("GetDevicesSize");
    }

    /// <summary>
    /// 获取已经配对的设备
    /// </summary>
    public static void GetDevices()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothTool");
        _Settingandroid.CallStatic("GetDevices");
    }

    /// <summary>
    /// 获取指定的设备信息
    /// </summary>
    public static string GetDevicesInformation(int index)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothTool");
        return _Settingandroid.CallStatic<string>("GetDevicesInformation", index);
    }

    /// <summary>
    /// 扫描设备
    /// </summary>
    public static void ScanDevice()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothTool");
        _Settingandroid.CallStatic("ScanDevice");
    }

    /// <summary>
    /// 停止扫描设备
    /// </summary>
    public static void StopScanDevice()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothTool");
        _Settingandroid.CallStatic("StopScanDevice");
    }

    /// <summary>
    /// 点击指定的设备进行配对（取消配对）
    /// </summary>
    public static void DeviceListener(int deviceIndex, bool isUnPair = false)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BluetoothTool");
        _Settingandroid.CallStatic("DeviceListener", deviceIndex);
    }
    #endregion
    #region
    /// <summary>
    /// 对WIFI的操作
    /// </summary>
    public static void WifiSwitch()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        _Settingandroid.CallStatic("WifiSwitch");
    }

    /// <summary>
    /// 初始化WIFI
    /// </summary>
    public static void WifiConstruct()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        _Settingandroid.CallStatic("Construct");
    }

    /// <summary>
    /// 释放WIFI
    /// </summary>
    public static void WifiDispose()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        _Settingandroid.CallStatic("Dispose");
    }
    /// <summary>
    /// 监测WIFI的状态
    /// </summary>
    public static bool CheckWifiState()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<bool>("CheckWifiState");
    }

    /// <summary>
    /// 进行WIFI扫描
    /// </summary>
    public static void notifyWifi()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        _Settingandroid.CallStatic("notifyWifi");
    }

    /// <summary>
    /// 获取扫到的WIFI个数
    /// </summary>
    public static int getWifiNum()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<int>("getWifiNum");
    }

    /// <summary>
    /// 获取指定位置的WIFI的信息
    /// </summary>
    public static string getWifiInformation(int index)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<string>("getWifiInformation", index);
    }
    public static string getConnectionInfo()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<string>("getConnectionInfo");
    }
    public static string getMacAddress()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<string>("getMacAddress");
    }

    /// <summary>
    /// 检测指定的SSID是否已经连接
    /// </summary>
    public static bool CheckIsConnected(string SSID)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<bool>("CheckIsConnected", SSID);
    }
    public static bool isWifiConnected()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<bool>("isWifiConnected");
    }

    /// <summary>
    /// 检测指定的SSID是否已经存在
    /// </summary>
    public static bool CheckIsExist(string SSID)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<bool>("CheckIsExist", SSID);
    }

    /// <summary>
    /// 灭活带有指定ID的网络
    /// </summary>
    public static void DisableNet(int netId)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        _Settingandroid.CallStatic("DisableNet", netId);
    }

    /// <summary>
    /// 获取已经存在的指定SSID的网络ID
    /// </summary>
    public static int GetExistNetID(string SSID)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<int>("GetExistNetID", SSID);
    }

    /// <summary>
    /// 连接到指定的网络
    /// </summary>
    public static bool ConnectToNet(int netID)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<bool>("ConnectToNet", netID);
    }

    public static bool Disconnect()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<bool>("Disconnect");
    }

    public static bool RemoveWifi(string SSID)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<bool>("RemoveWifi", SSID);
    }

    /// <summary>
    /// 手动添加网络
    /// </summary>
    public static void ConnectWifi(string SSID, string BSSID, string Password, int type)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        _Settingandroid.CallStatic("ConnectWifi", SSID, BSSID, Password, type);
    }

    /// <summary>
    /// 获取指定SSID的网络的ID,没有则创建一个新的网络
    /// </summary>
    public static int getNetID(string SSID, string BSSID, string Password, int type)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("WifiTool");
        return _Settingandroid.CallStatic<int>("getNetID", SSID, BSSID, Password, type);
    }
    #endregion

    /// <summary>
    /// 获取屏幕的亮度
    /// </summary>
    public static float getScreenBrightness()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");
        return _Settingandroid.CallStatic<float>("getScreenBrightness");
    }

    public static void setBrightness(int value)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");
        _Settingandroid.CallStatic("setBrightness", value);
    }


    #region----本地视频信息----
    /// <summary>
    /// 获取本地视频的数量
    /// </summary>
    /// <returns>The local media item number.</returns>
    public static int GetLocalMediaItemNum()
    {

        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalMediaTool");
        return _Settingandroid.CallStatic<int>("GetLocalMediaItemNum");
    }
    /// <summary>
    /// 获取指定位置的视频的信息
    /// </summary>
    /// <returns>The local media item info.</returns>
    /// <param name="index">Index.</param>
    public static string GetLocalMediaItemInfo(int index)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalMediaTool");
        return _Settingandroid.CallStatic<string>("GetLocalMediaItemInfo", index);

    }
    #endregion
    #region----本地APP信息----
    public static int RetriveMediaThumbnail(){
        Debug.Log("Robin Log: called native code");
        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalMediaTool");
        return _Settingandroid.CallStatic<int>("GetLocalMediaThumbnailAsyc");
    }

    /// <summary>
    /// 获取本地APP数量
    /// </summary>
    public static int GetLocalAppNum()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalApplicationTool");
        return _Settingandroid.CallStatic<int>("GetLocalAppNum");
    }

    /// <summary>
    /// 根据指定位置的APP的信息
    /// </summary>
    public static string GetLocalAppInfo(int index)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalApplicationTool");

        return _Settingandroid.CallStatic<string>("GetLocalAppInfo", index);
    }
    /// <summary>
    /// 获取指定下标的应用图标
    /// </summary>
    /// <returns>The local app icon.</returns>
    /// <param name="index">Index.</param>
    public static byte[] GetLocalAppIcon(int index)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalApplicationTool");
        return _Settingandroid.CallStatic<byte[]>("GetLocalAppIcon", index);
    }

    /// <summary>
    /// 启动指定的APP应用
    /// </summary>
    public static void OpenApplication(string pkgName, string url)
    {
        Debug.Log("OpenLocalAppPackageName ==" + pkgName);

        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalApplicationTool");
        _Settingandroid.CallStatic("OpenApplication", pkgName);
    }
    #endregion
    #region----MediaProjector----

    public static void initParameter(int width, int height, int bitrate, int framerate, int interval, int dpi)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("MediaProjector");
        _Settingandroid.CallStatic("initParameter", width, height, bitrate, framerate, interval, dpi);
    }

    public static string HumanReadableFilesize(double size)
    {
        String[] units = new string[] { "B", "KB", "MB", "GB", "TB", "PB" };
        double mod = 1024.0;
        int i = 0;
        while (size >= mod)
        {
            size /= mod;
            i++;
        }
        return Math.Round(size, 2) + units[i];
    }

    /// <summary>
    /// 开始录制屏幕
    /// </summary>
    public static void startRecord(string filePath)
    {
        long freeSpace = getSDAvailableSize();
        if (freeSpace < 10 * 1024 * 1024)
        {
            UIWarnning.Show("您的存储空间不足", null, 3f);
        }
        else
        {
            UIWarnning.Show("您已经开始录屏....", null, 3f);
            AndroidJavaClass _Settingandroid = getAndroidPlayer("MediaProjector");
            _Settingandroid.CallStatic("startRecord", filePath);
            new Task(CheckSDAvableSize(), false, true);
        }
    }

    static IEnumerator CheckSDAvableSize()
    {
        while (isRecording())
        {
            long freeSpace = getSDAvailableSize();
            if (freeSpace < 10 * 1024 * 1024)
            {
                UIWarnning.Show("您的存储空间不足,录屏自动结束", null, 3f);
                getAndroidPlayer("MediaProjector").CallStatic("stopRecord");
                yield break;
            }
            yield return new WaitForSeconds(6f);
        }
        yield break;
    }

    /// <summary>
    /// 结束屏幕录制
    /// </summary>
    public static void stopRecord()
    {
        UIWarnning.Show("录屏结束，请在本地视频查看", null, 3f);
        AndroidJavaClass _Settingandroid = getAndroidPlayer("MediaProjector");
        _Settingandroid.CallStatic("stopRecord");
    }

    /// <summary>
    /// 查看当前是否正在进行录制
    /// </summary>
    public static bool isRecording()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("MediaProjector");
        return _Settingandroid.CallStatic<bool>("isRecording");
    }
    #endregion

    /// <summary>
    /// 获取当前剩余电量
    /// </summary>
    public static void getBatteryValue()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("BatteryTool");
        _Settingandroid.CallStatic("getBatteryValue");

    }

    #region----声音的操作----
    public static int CurrentVolume = 0;
    public static void MuteVolume()
    {
        CurrentVolume = getCurrentVolume();
        setVolumn(0, true);
    }

    public static void UnMute()
    {
        setVolumn(CurrentVolume, false);
    }
    /// <summary>
    /// 获取当前的音量
    /// </summary>
    public static int getCurrentVolume()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");
        return _Settingandroid.CallStatic<int>("getCurrentVolume");
    }

    /// <summary>
    /// 获取最大值
    /// </summary>
    public static int getMaxVolume()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");

        return _Settingandroid.CallStatic<int>("getMaxVolume");
    }

    /// <summary>
    /// 设置音量的大小
    /// </summary>
    public static void setVolumn(int tempVolum, bool isSilent)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");
        _Settingandroid.CallStatic("setVolumn", tempVolum, isSilent);
    }

    #endregion

    #region convertor

    public static void ConvertMovie(string url)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("CatMovieConvertor");
        _Settingandroid.CallStatic("ConvertMovie", url);
    }
    public static void ConvertMovie_FillPano(string url)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("CatMovieConvertor");
        _Settingandroid.CallStatic("ConvertMovie", url);
    }
    public static string ConvertChargableMovie(string url)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("CatMovieConvertor");
        return _Settingandroid.CallStatic<string>("ConvertChargableMovie", url);
    }
    public static void ConverMovieWithEncryptedURL_FillPano(string url)
    {

        AndroidJavaClass _Settingandroid = getAndroidPlayer("CatMovieConvertor");
        _Settingandroid.CallStatic("ConverMovieWithEncryptedURL", url);
    }
    public static bool MovieSetToken(string mediaUrl_)
    {
        string mediaSrc = WWW.UnEscapeURL(mediaUrl_);//解码mediaUrl_
        string[] mediaInfo = mediaSrc.Split(new char[] { '?' });
        string token = "";
        if (mediaInfo.Length > 1)
        {
            if (mediaInfo[(mediaInfo.Length) - 1] != null && mediaInfo[(mediaInfo.Length) - 1] != "")
            {
                token = mediaInfo[(mediaInfo.Length) - 1];
                Debug.Log("UpdateMediaSrc = " + token);
            }
        }
        if (token == "")
        {
            Debug.Log("UpdateMediaSrc : tokem == null");
            return true;
        }

        AndroidJavaClass _Settingandroid = getAndroidPlayer("CatMovieConvertor");
        _Settingandroid.CallStatic("MovieSetToken", token);
        return true;
    }
    public static void ConverMovieWithEncryptedURL(string url)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("CatMovieConvertor");
        _Settingandroid.CallStatic("ConverMovieWithEncryptedURL", url);
    }

    #endregion


    #region----存储容量----
    /// <summary>
    /// Gets the local storage available MB size.
    /// </summary>
    /// <returns></returns>
    public static float getLocalStorageAvailableMBSize()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("StorageManager");
        return _Settingandroid.CallStatic<float>("getLocalStorageAvailableMBSize");
    }

    /// <summary>
    /// Gets the local storage total MB size.
    /// </summary>
    /// <returns></returns>
    public static float getLocalStorageTotalMBSize()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("StorageManager");
        return _Settingandroid.CallStatic<float>("getLocalStorageTotalMBSize");
    }

    /// <summary>
    /// Gets the SD card available MB size.
    /// </summary>
    /// <returns></returns>
    public static float getSDCardAvailableMBSize()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("StorageManager");
        return _Settingandroid.CallStatic<float>("getSDCardAvailableMBSize");
    }

    /// <summary>
    /// Gets the SD card total MB size.
    /// </summary>
    /// <returns></returns>
    public static float getSDCardTotalMBSize()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("StorageManager");
        return _Settingandroid.CallStatic<float>("getSDCardTotalMBSize");
    }

    public static long getSDAvailableSize()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalApplicationTool");
        return _Settingandroid.CallStatic<long>("getSDAvailableSize");
    }

    public static long getSDTotalSize()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("LocalApplicationTool");
        return _Settingandroid.CallStatic<long>("getSDTotalSize");
    }
    #endregion

    #region----APK------
    /// <summary>
    /// 检查APP是否已经安装
    /// </summary>
    /// <returns><c>true</c>, if app installed was checked, <c>false</c> otherwise.</returns>
    /// <param name="packageName">Package name.</param>
    public static bool CheckAppInstalled(string packageName)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");
        return _Settingandroid.CallStatic<bool>("checkAppInstalled", packageName);
    }

    /// <summary>
    /// 已下载并为安装的APK
    /// </summary>
    /// <returns>The downloading count.</returns>
    public static int getDownloadingCount()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");
        return _Settingandroid.CallStatic<int>("getDownloadingCount");
    }

    /// <summary>
    /// 检查是否存在在安装的下载进程
    /// </summary>
    /// <returns><c>true</c>, if processing was ised, <c>false</c> otherwise.</returns>
    /// <param name="url">App URL.</param>
    public static bool isProcessing(string url)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");
        return _Settingandroid.CallStatic<bool>("isProcessing", url);
    }
    /// <summary>
    /// 检查是否下载过
    /// </summary>
    /// <returns><c>true</c>, if has download app was checked, <c>false</c> otherwise.</returns>
    /// <param name="downloadUrl">Download URL.</param>
    public static bool CheckHasDownloadApp(string downloadUrl)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");

        return _Settingandroid.CallStatic<bool>("CheckHasDownloadApp", downloadUrl);
    }

    public static string[] GetDownloadInfo(string downloadUrl)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");

        return _Settingandroid.CallStatic<string[]>("GetDownloadInfo", downloadUrl);
    }

    /// <summary>
    /// 下载APK
    /// </summary>
    public static void StartDownload(string appURL, string savePath)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");
        _Settingandroid.CallStatic("StartDownload", appURL, savePath);
    }

    static void tests(string appURL)
    {
        int download = 0;
        int total = 100;
        download += 50;

        string[] retContent = {
      "0",//下载状态,目前没用，所以给个默认值
      "1",
      download+"",
      total+""
    };
        NotificationCenter.GetInstance().PostNotification((NotificationDefine.APP_DOWNLOAD_STATE_CHANGE + appURL.Replace(" ", "")).GetHashCode(), retContent);
    }

    /// <summary>
    /// 停止下载
    /// </summary>
    public static void PauseDownload(string appURL)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");
        _Settingandroid.CallStatic("pauseDownload", appURL);
    }

    /// <summary>
    /// 删除（卸载）
    /// </summary>
    /// <param name="packageName">App package name.</param>
    public static void UninstallApk(string packageName)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");
        _Settingandroid.CallStatic("uninstallApk", packageName);
    }

    /// <summary>
    /// 安装
    /// </summary>
    /// <param name="url">App URL.</param>
    /// <param name="savePath">App path.</param>
    public static void InstallApk(string url, string savePath)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("DownLoadTool");
        _Settingandroid.CallStatic("installApk", url, savePath);
    }

    /// <summary>
    /// 停止当前的APP
    /// </summary>
    public static void CloseApplication()
    {

        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");
        _Settingandroid.CallStatic("CloseApplication");
    }
    #endregion

    #region----convert3d----
    /// <summary>
    /// 获取视频文件的存储路径
    /// </summary>
    /// <returns>The absolution path.</returns>
    /// <param name="url">URL.</param>
    public static string CylaVikConvertor(string vid, string name, string url)
    {
        AndroidJavaClass _Convertor3DToolandroid = getAndroidPlayer("Convertor3DTool");
        return _Convertor3DToolandroid.CallStatic<string>("GetAbsolutionPath", vid, name, url);
    }

    /// <summary>
    /// Play address of a Wasu (HuaShu) source, as the launcher's convertor gives it for the player.
    /// </summary>
    public static string HuaShuConvertor(string vid, string name, string url)
    {
        AndroidJavaClass _HuaShuandroid = getAndroidPlayer("HuaShuConvertor");
        return _HuaShuandroid.CallStatic<string>("ConvertMovie", vid, name, url);
    }
    #endregion

    #region--------系统平台操作------------
    public static string GetDeviceModel()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");

        return _Settingandroid.CallStatic<string>("getDeviceModel");
    }

    public static string getRomVersion()
    {
        string romVersion = string.Empty;
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");
        return _Settingandroid.CallStatic<string>("getRomVersion");
    }

    public static void AddMessage(string key)
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("ToolLoader");

        _Settingandroid.CallStatic("AddMessage", key);
    }

    public static Quaternion GetOrientation()
    {

        AndroidJavaClass _SensorToolndroid = getAndroidPlayer("SensorTool");

        float[] result = _SensorToolndroid.CallStatic<float[]>("getOrientation");

        Quaternion _rotation = new Quaternion(result[0], result[1], result[2], result[3]);

        return _rotation;
    }

    /// <summary>
    /// 获取当前的事件监听的Mask
    /// </summary>
    public static int GetCurrentSensorEvent()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("Setting");
        return _Settingandroid.CallStatic<int>("GetCurrentSensorEvent");
    }
    #endregion

    #region 剪切板操作
    public static string getTextFromClipboard()
    {
        string retContent = string.Empty;
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");

        retContent = _Settingandroid.CallStatic<string>("getTextFromClipboard");

        return retContent;
    }

    public static bool Is4kSupported()
    {

        bool isSupported =
#if UNITY_EDITOR
        true;
#else
            true;
#endif
        return isSupported;
    }
    public static void SetTextToClipboard(string text)
    {
        if (string.IsNullOrEmpty(text)) return;
        AndroidJavaClass _Settingandroid = getAndroidPlayer("SettingTool");
        _Settingandroid.CallStatic("SetTextToClipboard", text);
    }
    #endregion

    public static string getDeviceToken()
    {
        string ret = string.Empty;

        return Singleton<ApplicationSetting>.Instance.ManagerDeviceId;

    }

    /// <summary>
    /// 打开验证码购买网址
    /// </summary>
    public static void OpenBuyCodeUrl(VideoFrom from, string goodsName, string goodsId, string mobile = null)
    {
        string orderSource = string.Empty;
        if (from == VideoFrom.Live)
        {
            orderSource = "live";
        }
        else
        {
            orderSource = "recorded";
        }
        string encodingGoodsName = WWW.EscapeURL(goodsName);
        string url = string.Format("{0}?goodsName={1}&goodsType={2}&goodsNo={3}",
         HttpUrlDef.Instance.BuyExchangeCodeUrl, encodingGoodsName, orderSource, goodsId);
        if (!string.IsNullOrEmpty(mobile))
        {
            url = string.Format("{0}&mobile={1}", url, mobile);
        }
        Debug.Log("购买验证码的URL===》" + url);
        Application.OpenURL(url);
    }

    /// <summary>
    /// 通知Native 已经将服务器的命令 处理完成
    /// </summary>
    public static void LaunchFinish()
    {
        AndroidJavaClass _Settingandroid = getAndroidPlayer("LauncherTool");
        _Settingandroid.CallStatic("LaunchFinish");
    }

    public static void SendMessageToPlugin(string eventName,string dataType,string jsonData)
    {
        Debug.Log(string.Format("SendMessageToPlugin() eventName = {0} , dataType = {1} , jsonData = {2}",eventName, dataType, jsonData));
        AndroidJavaClass _Settingandroid = getAndroidPlayer("AndroidMessageCenter");
        _Settingandroid.CallStatic("SendMessageToAndroid", eventName, dataType, jsonData);
    }
    #region 讯飞语音==暂不支持
    /// <summary>
    /// 开始监听语音
    /// </summary>
    public static void StartLinsten()
    {
        AndroidJavaClass _XunfeiToolandroid = getAndroidPlayer("XunfeiTool");
        _XunfeiToolandroid.CallStatic("StartLinsten");
    }

    /// <summary>
    /// 停止监听语音
    /// </summary>
    public static void StopLinsten()
    {
        AndroidJavaClass _XunfeiToolandroid = getAndroidPlayer("XunfeiTool");
        _XunfeiToolandroid.CallStatic("StopLinsten");
    }
    #endregion
}
