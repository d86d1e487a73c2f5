using UnityEngine;
using RallaLia.UI;
public class APPMessageOperate
{
    public static APPMessageOperate mInstance;

    public bool HotClickDown;
    public bool HotClickUp;

    public readonly string EVENT_PASUE = "onPaused";
    public readonly string EVENT_PLAY = "onStarted";
    public readonly string EVENT_BUFFERPROGRESS = "onBufferingUpdate";
    public readonly string EVENT_ONBUFFERING = "onBuffering";
    public readonly string EVENT_ONBUFFEROFF = "onBufferingOff";
    public readonly string EVENT_ONDEFINITIONCHANGE = "onDefinitionChange";
    public readonly string EVENT_ONCOMPLETED = "onCompleted";
    public readonly string EVENT_ONPREPARED = "onPrepared";
    public readonly string EVENT_ONPREPARING = "onPreparing";
    public readonly string EVENT_PLAYPROGRESS = "onProgress";
    public readonly string EVENT_ONERROR = "onError";
    public readonly string EVENT_ONTOAST = "onToast";
    public readonly string EVENT_ONClearTOAST = "onClearToast";

    public APPMessageOperate()
    {
        HotClickDown = false;
        HotClickUp = false;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.APP_CHANGEQUALITY, GetChangeQuality);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.APP_STARTPLAY, GetPlay);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.APP_PAUSE, GetPause);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.APP_RESTART, GetReStart);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.APP_DESTROY, GetDestroy);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.APP_CHANGEPROGRESS, GetChangeProgress);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.APP_HOTAREA, GetHotClick);
    }

    public static APPMessageOperate getInstace()
    {
        if (mInstance == null)
        {
#if UNITY_ANDROID
            mInstance = new AndroidMessageOperate();
     
#else
           mInstance = new IOSMessageOperate();
#endif
        }
        return mInstance;
    }

    public virtual void SendPauseEvent() { }

    public virtual void SendPlayEvent() { }

    public virtual void SendBufferProgressEvent(long progress) { }

    public virtual void SendOnBufferingEvent(string speed) { }

    public virtual void SendOnBufferOffEvent() { }

    public virtual void SendChangeQuality(string definition) { }

    public virtual void SendOnCompleted() { }

    public virtual void SendOnPrepared(long duration, long progress) { }

    public virtual void SendOnProgress(long progress) { }

    public virtual void SendOnPreparing() { }

    public virtual void SendPlayError(string tip) { }

    public virtual void SendOnToast(string tip, string toastColor = "#ffffff",bool isTemporary = false) { }

    public virtual void SendOnClearToast() { }
    public void GetChangeQuality(object msg)
    {
        if (SynSingleton<MovieMgr>.Instance.IsTickOut)
        {
            return;
        }
        string[] strSplit = (string[])msg;
        Debug.Log("unityApp = strSplit[0]");
        Singleton_Des<CinemaPlayer>.Instance.SetNextQuality();
    }

    public void GetPlay(object msg)
    {
        if (SynSingleton<MovieMgr>.Instance.IsTickOut)
        {
            return;
        }
        string[] strSplit = (string[])msg;
        Debug.Log("unityApp = " + strSplit[0]);
		NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PLAY);
    }

    public void GetPause(object msg)
    {
        if (SynSingleton<MovieMgr>.Instance.IsTickOut)
        {
            return;
        }
        string[] strSplit = (string[])msg;
        Debug.Log("unityApp = " + strSplit[0]);
        NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PAUSE);
    }

    public void GetReStart(object msg)
    {
        if (SynSingleton<MovieMgr>.Instance.IsTickOut)
        {
            return;
        }
        string[] strSplit = (string[])msg;
        Debug.Log("unityApp = " + strSplit[0]);
        NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PLAY);
    }


    public void GetDestroy(object msg)
    {
        string[] strSplit = (string[])msg;
        Debug.Log("unityApp = " + strSplit[0]);
		if (strSplit.Length >= 3)
        {
            Debug.Log("unityApptrue = " + strSplit[1]);
            SynSingleton<MovieMgr>.Instance.ReturnAppType = bool.Parse(strSplit[1]);
        }
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.UNITY_BACKTO_MANAGER);
        Singleton<ContextManager>.Instance.BackToSplash();
#if UNITY_ANDROID
        PluginInterface.CloseApplication();
#endif
    }

    public void GetChangeProgress(object msg)
    {
        if (SynSingleton<MovieMgr>.Instance.IsTickOut)
        {
            return;
        }
        string[] strSplit = (string[])msg;
        Debug.Log("unityApp = " + strSplit[0] + "  =" + strSplit[1]);
        NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PLAY);
        Singleton_Des<CinemaPlayer>.Instance.SetProgress(float.Parse(strSplit[1]) / Singleton_Des<CinemaPlayer>.Instance.MovieLength);
    }

    public void GetHotClick(object msg)
    {
        string[] strSplit = (string[])msg;
        Debug.Log("unityApp = " + strSplit[0] + "  =" + strSplit[1]);
        if (int.Parse(strSplit[1]) == 0)
        {
            HotClickDown = true;
            HotClickUp = false;
        }
        else if (int.Parse(strSplit[1]) == 1)
        {
            HotClickDown = false;
            HotClickUp = true;
 
        }
        else
        {
            HotClickDown = false;
            HotClickUp = false;
        }

    }
}
