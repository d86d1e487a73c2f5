/*
 * Boots the launcher scene. Start creates the application singletons, hides both splash icons,
 * tries a silent login from stored tokens, configures the plugins, opens the persistent connection
 * and registers StartScene for the MANAGER2LAUNCHER_START_SCENE notification. StartScene reads a
 * scene type from the notification's string array and acts on it. It either runs the timed splash
 * that ends in the VR player scene, or parses movie JSON into PluginDataManager's mediaInfo and
 * starts playback. Otherwise it waits for ApplicationSetting's URL flag before opening the soccer
 * splash. OnDestroy removes the observer again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using RallaLia;
using RallaLia.Data;
using LitJson;
using RallaLia.UI;
using Mivetix.Seldador;

public class AppInit : MonoBehaviour {

    /// <summary>
    /// This splash is shown when a user is logged in; it and the three fields below stay null until
    /// Start looks them up once.
    /// </summary>
    GameObject m_SplashLoginAni = null;
    GameObject m_SplashUnLoginAni = null;
    RawImage UserIcon = null;
    Text UserText = null;
    /// <summary>
    /// Guards StartVRPlayer so the splash sequence runs only once; this class sets it true and
    /// never clears it.
    /// </summary>
    bool isStartPlayer = false;
    void Start(){
        // Engine logging is enabled only in debug builds.
        UnityEngine.Debug.logger.logEnabled = UnityEngine.Debug.isDebugBuild;
        Singleton<VRApplication>.Create();
        Singleton<VRApplication>.Instance.AllowAbruptExit(false);
        SynSingleton<ActivityLogMgr>.Instance.Init();
        
        if (m_SplashLoginAni == null) {
            // Transform.Find returns null for a missing child, and .gameObject is read on the
            // result, so the LoginIcon child must exist; the same holds for UnLoginIcon below.
            m_SplashLoginAni = this.gameObject.transform.Find("LoginIcon").gameObject;
            m_SplashLoginAni.SetActive(false);
        }

        if (m_SplashUnLoginAni == null) {
            m_SplashUnLoginAni = this.gameObject.transform.Find("UnLoginIcon").gameObject;
            m_SplashUnLoginAni.SetActive(false);
        }

        if (UserIcon == null && m_SplashLoginAni != null) {
            // The path is relative to the LoginIcon object, so the image sits at
            // LoginIcon/LoginIcon/User_iconMask/User_icon under this object.
            UserIcon = m_SplashLoginAni.transform.Find("LoginIcon/User_iconMask/User_icon").gameObject.GetComponent<RawImage>();
        }

        if (UserText == null && m_SplashLoginAni != null) {
            UserText = m_SplashLoginAni.transform.Find("LoginIcon/Welcome").gameObject.GetComponent<Text>();
        }

        // Only when no session is active does Login try the stored tokens; any result arrives
        // through HttpGetUserInfo, not here.
        if (!PluginDataManager.GetInstance().isLogin())
            this.Login();

        PluginInterface.InitConfigure("LocalMediaTool");
        PluginInterface.InitConfigure("Convertor3DTool");
        PluginInterface.InitConfigure("SettingTool");

        Singleton<PersistentConnectManager>.Instance.StartConnection();

        Singleton<ContextManager>.Instance.OnScnenStackWillEmpty = () =>
        {
            VrInterface.DoExitToLauncher();
        };

        NotificationCenter.GetInstance().AddObsever(NotificationDefine.MANAGER2LAUNCHER_START_SCENE, StartScene);
        // This assignment replaces the handler set just above. When the scene stack is about to
        // empty, this handler notifies the manager, restores the splash and has the plugin close
        // the application.
        Singleton<ContextManager>.Instance.OnScnenStackWillEmpty = () =>
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.UNITY_BACKTO_MANAGER, null);
            Singleton<ContextManager>.Instance.BackToSplash();
            PluginInterface.CloseApplication();
        };
        VRUtil.DisplayOrHideReticle(true);
    }

    void OnRecenter()
    {
        VrInterface.Recenter();
    }

    /// <summary>
    /// Sends a user-info request only when both stored tokens are non-empty. The refresh token is
    /// only checked; the request carries the access token and this device's token.
    /// </summary>
    void Login()
    {
        PlayerPref pref = new PlayerPref("LoginToken");
        
        string accessToken = pref.GetString("accesstoken");
        string refreshToken = pref.GetString("refreshtoken");

        if (accessToken.Length > 0 && refreshToken.Length > 0)
        {
            HttpGetUserInfo mng = HttpGetUserInfo.GetInstance();
            HttpGetUserInfo.SendData param = new HttpGetUserInfo.SendData();                     
            param.accesstoken = accessToken;
            mng.mark = "getUserInfo";
            param.device_id = PluginInterface.getDeviceToken();
            mng.m_stSendData = param;
            mng.SendRequest(false);
        }
    }
    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.MANAGER2LAUNCHER_START_SCENE, StartScene);
    }

    /// <summary>
    /// x must be a string array whose index 1 exists on every call and holds the scene type; for
    /// startPlayer, index 3 holds the movie JSON.
    /// </summary>
    protected void StartScene(object x)
    {
        string[] param = (string[])x;
        string sceneType = param[1];
        Debug.Log("StartScene() ==== sceneType = " + sceneType);

        switch (sceneType)
        {
            case "startScene":
                StartCoroutine(StartVRPlayer());

                break;
            case "startPlayer":
                string url = param[2];
                string Json = param[3];
                GetAppToUnityMovieInfo(Json);
                Debug.LogError("MediaInfo =" + PluginDataManager.GetInstance().mediaInfo.ToString());
                MovieMgr.Instance.PlayVideoFromCallback(PluginDataManager.GetInstance().mediaInfo);
                break;
            case "startSoccerVR":
                // The coroutine is started by name so it receives the whole array, which becomes
                // the soccer splash's initData bundle.
                StartCoroutine("DelayUrlSoccer", param);
                break;
            default:
                break;
        }
        // Sent after every branch, including unknown types; for the coroutine branches it goes out
        // before their waits end.
        PluginInterface.SendMessageToPlugin("SceneReady", "", "");
    }

    /// <summary>
    /// Checks every frame until ApplicationSetting's Init callback has received the download URL
    /// head, then opens the soccer splash with the notification array attached.
    /// </summary>
    IEnumerator DelayUrlSoccer(string[] param)
    {
        yield return new WaitUntil(() => 
        {
            return ApplicationSetting.Instance.IsAndroidManifestUrlGet;
        });

        ContextDefine.scene_soccerVR_Splash.AddBundle("initData", param);
        Singleton<ContextManager>.Instance.Show(ContextDefine.scene_soccerVR_Splash);
    }

    protected void ShowLauncherScne()
    {
        Singleton<ContextManager>.Instance.Show(ContextDefine.scene_VRPlayer);
    }



    /// <summary>
    /// Waits 2 s, shows the logged-in or logged-out splash, waits 3 s more, then shows the VR
    /// player scene, about 5 s after the first startScene request; repeat requests return at once.
    /// </summary>
    IEnumerator StartVRPlayer()
    {
        if (isStartPlayer == true)
        {
            yield break;
        }
        isStartPlayer = true;
        yield return new WaitForSeconds(2);

        if (PluginDataManager.GetInstance().isLogin())
        {
            if (m_SplashLoginAni != null)
            {
                m_SplashLoginAni.SetActive(true);
                SetUserInfo();
            }
        }
        else
        {
            if (m_SplashUnLoginAni != null)
            {
                m_SplashUnLoginAni.SetActive(true);
            }
        }

        yield return new WaitForSeconds(3);

        ShowLauncherScne();
    }

    /// <summary>
    /// Replaces mediaInfo with a fresh object filled from the JSON. movieFormat, movieMode,
    /// movieQuality, movieSource, progress, sid, title, videoType and path are indexed directly and
    /// must be present, while the keys checked with ContainsKey are optional.
    /// </summary>
    void GetAppToUnityMovieInfo(string Json)
    {
        JsonData MovieInfo = JsonMapper.ToObject(Json);        
        PluginDataManager.GetInstance().mediaInfo = new MediaInfo();
        PluginDataManager.GetInstance().mediaInfo.movieFormat = MovieInfo["movieFormat"].ToString();
        PluginDataManager.GetInstance().mediaInfo.movieMode = MovieInfo["movieMode"].ToString();
        PluginDataManager.GetInstance().mediaInfo.movieQuality = MovieInfo["movieQuality"].ToString();
        PluginDataManager.GetInstance().mediaInfo.movieSource = MovieInfo["movieSource"].ToString();
        // float.Parse uses the current culture, so how a value like "12.5" parses depends on the
        // device's decimal separator.
        PluginDataManager.GetInstance().mediaInfo.progress = float.Parse(MovieInfo["progress"].ToString());
        if (JsonDataExt.ContainsKey(MovieInfo, "renderType"))
        {
            PluginDataManager.GetInstance().mediaInfo.renderType = MovieInfo["renderType"].ToString();
        }
        PluginDataManager.GetInstance().mediaInfo.sid = MovieInfo["sid"].ToString();
        PluginDataManager.GetInstance().mediaInfo.title = MovieInfo["title"].ToString();

		if (JsonDataExt.ContainsKey(MovieInfo, "videoTag"))
		{
			PluginDataManager.GetInstance().mediaInfo.videoTag = MovieInfo["videoTag"].ToString();
		}
		else
		{
            PluginDataManager.GetInstance().mediaInfo.videoTag = "";
		}

		PluginDataManager.GetInstance().mediaInfo.videoType = MovieInfo["videoType"].ToString();
        // path is serialized back to JSON text and parsed again so it can be walked as an array.
        // Every entry needs bittype, url and renderType; an empty array adds nothing to PathUrls.
        string strurl = MovieInfo["path"].ToJson();
        JsonData PathData = JsonMapper.ToObject(strurl);
        for (int i = 0; i < PathData.Count; i++)
        {
            PlayModelApp play;
            play = new PlayModelApp();
            play.Quality = PathData[i]["bittype"].ToString();
            play.Url = PathData[i]["url"].ToString();
            play.renderType = PathData[i]["renderType"].ToString();
            PluginDataManager.GetInstance().mediaInfo.PathUrls.Add(play);
        }

        // dramaInfo is read only for the DRAMA source and, like payModel, is kept as raw JSON
        // text.
        if (MovieInfo["movieSource"].ToString().Equals("DRAMA"))
        {
            PluginDataManager.GetInstance().mediaInfo.dramaInfo = MovieInfo["dramaInfo"].ToJson();
            Debug.Log("dramaInfo = " + PluginDataManager.GetInstance().mediaInfo.dramaInfo);
        }
        Debug.Log("payModel = ");
        if (JsonDataExt.ContainsKey(MovieInfo, "payModel"))
        {
            PluginDataManager.GetInstance().mediaInfo.payModel = MovieInfo["payModel"].ToJson();
            Debug.Log("dramaInfo = " + PluginDataManager.GetInstance().mediaInfo.payModel);
        }

        if (JsonDataExt.ContainsKey(MovieInfo, "playCount"))
        {
            // int.Parse throws on non-integer text, so playCount and isChargeable must be whole
            // numbers when present.
            PluginDataManager.GetInstance().mediaInfo.playCount = int.Parse(MovieInfo["playCount"].ToString());
        }

        if (JsonDataExt.ContainsKey(MovieInfo, "isChargeable"))
        {
            PluginDataManager.GetInstance().mediaInfo.isChargeable = int.Parse(MovieInfo["isChargeable"].ToString());
        }

        if(JsonDataExt.ContainsKey(MovieInfo,"videoFormat"))
        {
            PluginDataManager.GetInstance().mediaInfo.videoFormat = MovieInfo["videoFormat"].ToString();
        }

        if (JsonDataExt.ContainsKey(MovieInfo, "contentType"))
        {
            PluginDataManager.GetInstance().mediaInfo.contentType = MovieInfo["contentType"].ToString();
        }
    }

    /// <summary>
    /// 用空格间隔字符串
    /// </summary>
    public string appendSpace(string para)
    {
        // Builds a string twice as long, with a space after every character. j is recomputed after
        // i increments, so "Ab" fills A, space, b, space and gives "A b ". Empty input gives an
        // empty string and null throws.
        int length = para.Length;
        char[] testValue = new char[length << 1];
        for (int i = 0, j = 0; i < length; i++, j = i << 1)
        {
            testValue[j] = para[i];
            testValue[1 + j] = ' ';
        }
        return new string(testValue);
    }

    void SetUserInfo()
    {
        if (PluginDataManager.GetInstance().userInfo != null)
        {
            // The nickname is spaced out to match the spaced greeting text.
            UserText.text = string.Format("{0}, 欢 迎 回 来", appendSpace(PluginDataManager.GetInstance().userInfo.nickname));


            string strurl = PluginDataManager.GetInstance().userInfo.avater;
            Debug.Log("解码前url===>" + strurl);
            // The stored avatar URL is escaped, so it is unescaped before loading.
            string url = WWW.UnEscapeURL(strurl);
            Debug.Log("解码后ur==>" + url);

            // Hands the GetTexture coroutine to a Task; the Task object itself is not kept.
            Task Text = new Task(GetTexture(url), false, true);
        }
    }

    protected IEnumerator GetTexture(string url)
    {
        // Requests the avatar at 128 by 128; the texture is assigned only if loading finished and
        // Start found the icon.
        TexureResult result = TextureManager.LoadHeadIconAsync(url, 128, 128);
        yield return result;
        if (result.isDone && this.UserIcon != null)
        {
            this.UserIcon.texture = result.texture;
        }
        yield break;
    }
}
