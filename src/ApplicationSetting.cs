/*
 * Keeps build-time settings and HTTP config settings and exposes them through properties. Start
 * launches two coroutines. One loads the built-in settings asset through VRResourceManager and
 * replaces content when the text is non-empty. The other waits one second, asks for the download
 * URL head, stores it in CinemaSceneManager.URL, initialises VRResourceManager and raises
 * IsAndroidManifestUrlGet, which AppInit waits on before opening the soccer splash. The static
 * save and load methods skip the resource manager and read or write app_setting.json under
 * StreamingAssets directly.
 */
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;
using RallaLia;
using RallaLia.ResourceManage;


public class ApplicationSetting : Singleton<ApplicationSetting>
{
    /// <summary>
    /// Only the Init callback sets this true; it stays false until that callback runs.
    /// </summary>
    public bool IsAndroidManifestUrlGet = false;
    //保存计划中用于开关的属性
    [System.Serializable]
    public class BuildInSettings
    {
        public string Language = "Chinese";
        public bool LogEnable = true;
        public bool LogToFile = true;
        public bool LogToScreen = false;
        public string BuildTime = System.String.Empty;
        public int Revision = 0;
        public int Version = 0;
        public string VersionName = System.String.Empty;
    }
    //保存计划中用于开关的属性
    [System.Serializable]
    public class ConfigSettings
    {
        public bool HttpUseDebugServer = false;
    }
    /// <summary>
    /// The defaults stay in effect until a loaded asset replaces them, so the properties can be
    /// read before loading finishes.
    /// </summary>
    private BuildInSettings content = new BuildInSettings();
    private ConfigSettings configSettings = new ConfigSettings();
    public string ManagerDeviceId = ""; // debug 使用
    IEnumerator LoadBuildInSettings()
    {
        var r = Singleton<VRResourceManager>.Instance.LoadAsync(ResourceDefine.TextAsset_Setting);
        yield return r;
        LoadResult result = r.Current as LoadResult;
        string appSettngString = result.result as string;
        if (!string.IsNullOrEmpty(appSettngString))
        {
            content = JsonMapper.ToObject<BuildInSettings>(appSettngString);
        }
    }


    IEnumerator Init()
    {
        yield return new WaitForSeconds(1);
        // The callback sets the URL before initialising the resource manager and only then raises
        // the flag, so anything waiting on the flag finds both in place.
        Mivetix.Seldador.SmurfsHttpInterface.Instance.GetDownLoadUrlHead(js =>
        {
            CinemaSceneManager.URL = js.GetValue("data", "");
            Debug.LogError("URL = "+ CinemaSceneManager.URL);
            Singleton<VRResourceManager>.Instance.Init();
            IsAndroidManifestUrlGet = true;
        });
        yield break;
    }

    IEnumerator LoadConfigSettings()
    {
        var r = Singleton<VRResourceManager>.Instance.LoadAsync(ResourceDefine.TextAsset_ConfigSetting);
        yield return r;
        LoadResult result = r.Current as LoadResult;
        string t = result.result as string;
        // Empty or missing text resets to defaults rather than keeping earlier values.
        if (!string.IsNullOrEmpty(t))
        {
            configSettings = JsonMapper.ToObject<ConfigSettings>(t);
        }
        else
        {
            configSettings = new ConfigSettings();
        }
    }

    public void Start()
    {
        StartCoroutine(LoadBuildInSettings());
        StartCoroutine(Init());
    }

    // white list setting
    public string AppVersionName
    {
        get { return content.VersionName; }
        set { content.VersionName = value; }
    }
    // white list setting
    public int AppVersion
    {
        get { return content.Version; }
        set { content.Version = value; }
    }

    //WHITELIST SETTING
    public string BuildTime
    {
        get { return content.BuildTime; }
    }

    // white list setting
    public int Revision
    {
        get { return content.Revision; }
    }

    // Http debug ?
    public bool HttpDebug
    {
        get { return configSettings.HttpUseDebugServer; }
        set { configSettings.HttpUseDebugServer = value; }
    }

    /// <summary>
    /// STATIC METHOD
    /// </summary>
    /// <param name="content"></param>
    public static void SaveApplicationSetting(BuildInSettings content)
    {
        // The inner call yields eight digits in MMddHHmm form. Digits in a custom format string
        // are copied literally, so the outer call returns the same digits.
        content.BuildTime = System.DateTime.Now.ToString(System.DateTime.Now.ToString("MMddHHmm"));

        string serializedContent = JsonMapper.ToJson(content, false);
        // In the editor Application.dataPath is the Assets folder, so this writes the project's
        // StreamingAssets copy.
        string settingFilePath = Path.Combine(Application.dataPath, "StreamingAssets/Configs/app_setting.json");
        File.WriteAllText(settingFilePath, serializedContent);
    }

    //STATIC METHOD
    public static BuildInSettings LoadApplicationSetting()
    {
        // A missing file yields default settings instead of an error.
        string settingFilePath = Path.Combine(Application.dataPath, "StreamingAssets/Configs/app_setting.json");
        if (File.Exists(settingFilePath))
        {
            string fileContent = File.ReadAllText(settingFilePath);
            return JsonMapper.ToObject<BuildInSettings>(fileContent);
        }
        else
        {
            return new BuildInSettings();
        }
    }
}
