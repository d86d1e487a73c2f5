/*
 * Drives the bottom control bar of a VR cinema scene. It shows or hides the bar's buttons as the
 * viewer's head pitches, and keeps the gaze reticle on while any of three flags asks for it. It
 * also toggles the main cinema window, the space selection panel, the danmaku panels and a view
 * lock. It listens on the shared NotificationCenter for danmaku, lock, reset, space-mode, login
 * and playback waiting/caching notices; these are added in Awake and Start and removed in
 * OnDestroy. Playback state comes from MovieMgr's current play setting and user data, and
 * live-room voice input mutes the device for five seconds while DanmakuController listens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using RallaLia.UI;
using DG.Tweening;
using System;
using Mivetix.Seldador;
using RallaLia.Danmaku;
using RallaLia;
using RallaLia.Data;
using FunCanleAndConfirm = ToastViewManager.FunCanleAndConfirm;

/// <summary>
/// Bottom bar behaviour; it also registers itself with MovieException as an IExceptionHandler
/// through Init.
/// </summary>
public class CinemaBottomBarEx : MonoBehaviour, IExceptionHandler
{
    public GameObject openBtn = null;
    public GameObject closeBtn = null;
    public GameObject returnBtn = null;
    public GameObject spaceBtn = null;
    public GameObject lockBtn = null;
    public GameObject cinemaWindowScript = null;
    public float lowerAnagle;
    public CinemaErrorWindowEx errorScript;
    public CinemaVoiceTip voiceTip = null;

    public GameObject voiceBtn = null;  //麦克风按钮
    public GameObject spaceSelection = null;

    private bool isShow;
    private bool isErrorMode;
    private bool isReady;
    private bool isPitch;
    /// <summary>
    /// Bit mask: Start sets it to 1, bit 2 is held while waiting and bit 4 while caching.
    /// OpenMainWindow accepts only 1 or 5, so waiting blocks the window while caching alone (1|4 =
    /// 5) does not.
    /// </summary>
    private uint showFlag;
    private bool isCinemaWindow;
    /// <summary>
    /// Device volume saved by StartVoiceRecording and written back, truncated to int, when
    /// recording stops or a login callback runs.
    /// </summary>
    private float volume;

    private static Action<UserData> tv;
    public GameObject DanmuWindow = null;
    public GameObject DanmuGame = null;

    private string warningText = "请返回App竖屏模式登录或注册会员发送弹幕";//受限制内容的弹出显示
    private IExceptionHandler exceptionNode_;
    private bool exceptionMode_;

    /// <summary>
    /// Set by Update only while the unlock button is visible and the head pitch is between 35 and
    /// 50 degrees.
    /// </summary>
    private bool Lock_RecticleOpenOrHide = false;
    /// <summary>
    /// 视线落在底部归位按钮或退出按钮上 基座准星出现
    /// </summary>
    private bool Bottom_RecticleOpenOrHide = false;
    /// <summary>
    /// 是否有UI界面在弹出 准星出现
    /// </summary>
    private bool UI_RecticleOpenOrHide = false;

    private float mderation = 0f;

    private Vector2 m_widHeigth = Vector2.one;
    private Transform head;

    private GameObject ContentPanel;

    public GameObject UnlockBtn;

    public GameObject lockImageTip;

    public GameObject ResetBtn = null;

    /// <summary>
    /// When set, it is unregistered from RecticleManager and destroyed, either by LateUpdate once
    /// RootView has no children or by LoginConfirmCB.
    /// </summary>
    private GameObject goBall;

    private Transform RootView;

    void Awake()
    {
        // Requires a child named "Panel"; it is hidden while the view is locked and shown again on
        // unlock.
        ContentPanel = transform.FindChild("Panel").gameObject;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_DANMU_OPEN, ProcessCommentCB);
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_UI_TO_RETANDLOCK, SetRetAndUnLockState);
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_UI_CHECKBOXOPEN, CheckBoxOpen);
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_UI_RESETUI, ResetUIView);
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_PLAY_SPACEMODE, SwitchMode);
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_USER_REGISTER, RegisterDanmu);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, LoginResult);


        // The voice button's parent group stays hidden until a danmaku-open notice with true
        // arrives.
        voiceBtn.transform.parent.gameObject.SetActive(false);

        MovieMgr.Instance.IsWritePauseLog = true;

        lockBtn.SetActive(false);
        // Sets the initial lock and space button visibility for the loaded space mode; SwitchMode
        // repeats this whenever NT_PLAY_SPACEMODE is posted.
        SetLockBtnState(MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);
    }

    public void SwitchMode(object msg)
    {
        // The payload must be a boxed SpaceMode, otherwise the unboxing cast throws.
        SpaceMode mode = (SpaceMode)msg;
        SetLockBtnState(mode   );
    }

    void ResetUIView(object msg)
    {
        // In live source mode the voice group is left as it is; any other mode hides it.
        if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode != SourceMode.SM_LIVE)
        {
            voiceBtn.transform.parent.gameObject.SetActive(false);
        }
        DanmuWindow.SetActive(false);
        DanmuGame.SetActive(false);
    }


    void ProcessCommentCB(object x)
    {
        // Payload is a boxed bool: true shows the voice group and danmaku in the error window,
        // while false hides them and also closes both danmaku panels.
        bool bo = (bool)x;
        Debug.LogError("轮询进来了 = " +  x);
        if (bo)
        {
            voiceBtn.transform.parent.gameObject.SetActive(true);
            errorScript.ShowDanmaku(true);

        }
        else
        {
            voiceBtn.transform.parent.gameObject.SetActive(false);
            DanmuWindow.SetActive(false);
            DanmuGame.SetActive(false);
            errorScript.ShowDanmaku(false);

        }
    }

    /// <summary>
    /// Returns true only for the seven listed scene modes; every other mode, such as SM_PLAYROOM,
    /// gives false.
    /// </summary>
    private bool IsTheater(SpaceMode sp)
    {
       bool isTheater = false;
        switch (sp)
        {
            case SpaceMode.SM_IMAX:
            case SpaceMode.SM_OUTDOOR:
            case SpaceMode.SM_HOME:
            case SpaceMode.SM_CHURCH:
            case SpaceMode.SM_GALLEY:
            case SpaceMode.SM_SUBWAY:
            case SpaceMode.SM_SWIMMINGPOOL:
                isTheater = true;
                break;
        }
        return isTheater;
    }

    private void SetLockBtnState(SpaceMode sp)
    {
        PlaySetting ps = MovieMgr.Instance.CurrentPlaySetting;
        // The lock is offered in theater modes, or for a local video in the play room in native
        // format. For example, local + SM_PLAYROOM + NATIVE shows the lock, but the space button
        // below stays hidden because that mode is not a theater.
        if(IsTheater(sp) || (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.Local && sp == SpaceMode.SM_PLAYROOM && ps.CurrentFormatMode == VideoFormat.NATIVE))
        {
            lockBtn.SetActive(true);
        }
        else
        {
            lockBtn.SetActive(false);
        }

        if(IsTheater(sp) )
        {
            spaceBtn.SetActive(true);
        }
        else
        {
            spaceBtn.SetActive(false);
        }
    }

    public void ClickLockBtn()
    {
        // Posting false runs SetRetAndUnLockState(false) on observers, including this one: it
        // hides the reset button and content panel and shows the unlock button before the view is
        // recentered.
        NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_UI_TO_RETANDLOCK, false);//锁定方向，重置按钮不可点击
        OnResetOrientation();
        // CloseLockTip writes the "LockTip" key, so the tip appears on each lock only until the
        // user first dismisses it or unlocks.
        if(PlayerPrefs.HasKey("LockTip"))
        {
            lockImageTip.gameObject.SetActive(false);
        }
        else
        {
            lockImageTip.gameObject.SetActive(true);
        }
        spaceSelection.SetActive(false);

        cinemaWindowScript.SetActive(false);
    }

    public void CloseLockTip()
    {
        lockImageTip.gameObject.SetActive(false);
        PlayerPrefs.SetString("LockTip", "1");
    }

    private IEnumerator HideLockTip()
    {
        // Waits five seconds before hiding the lock tip.
        yield return new WaitForSeconds(5);
        lockImageTip.gameObject.SetActive(false);
    }

    void RegisterDanmu(object msg = null)
    {
        // Only live sessions rejoin: after user info is fetched, the room is exited and then
        // re-entered with the current video's id and title.
        if (MovieMgr.getSingleton().CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
        {
            UserModel.Instance.GetUserInfo((UserData data) =>
            {
                string Id = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;
                string Title = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Title;
                RoomModel.Instance.ExitRoom();
                RoomModel.Instance.EnterRoomVideo(Id, Title, null);
            });
        }
    }


    // Use this for initialization
    void Start()
    {
        isShow = true;
        isErrorMode = false;
        isReady = false;
        isPitch = false;
        // Base value 1 lets OpenMainWindow work before any waiting or caching bit is set.
        showFlag = 1;
        
        CinemaWindowEx scp = cinemaWindowScript.GetComponent<CinemaWindowEx>();
        // Closing the cinema window through its own CloseCB swaps the bar back to the open button.
        scp.CloseCB += SetMainBtnState;

        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_PLAY_WAITINGSTART, OnWaitingStart);
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_PLAY_WAITINGEND, OnWaitingEnd);
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_PLAY_STARTCACHING, OnStartCaching);
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_PLAY_ENDCACHING, OnEndCaching);

        InitBtnState();

        IExceptionHandler mThis = this;
        // Adds this component to MovieException's handler list; End removes it.
        mThis.Init();

        // Update fetches the head again if this is still null.
        head = VrInterface.GetHead().transform;

    }
    void OnEnable()
    {
        // Runs after Awake, so ContentPanel is already found; each enable returns the bar to the
        // unlocked state.
        SetRetAndUnLockState(true);
    }
    private void InitBtnState()
    {
        openBtn.SetActive(true);
        cinemaWindowScript.SetActive(false);
        spaceSelection.SetActive(false);
        PlaySetting ps = MovieMgr.getSingleton().CurrentPlaySetting;
        
        // The "Panel/Space" child is hidden in play room, semisphere and panorama modes.
        if (ps.CurrentSpaceMode == SpaceMode.SM_PLAYROOM  || ps.CurrentSpaceMode == SpaceMode.SM_SEMISPHERE ||ps.CurrentSpaceMode == SpaceMode.SM_Pano)
        {
            transform.FindChild("Panel/Space").gameObject.SetActive(false);          
        }

    }

    private void CloseVoiceBtn(object x)
    {
        if (MovieMgr.getSingleton().CurrentPlaySetting.CurrentSourceMode != SourceMode.SM_LIVE)
        {
            return;
        }
        // Hides the voice group only in live mode and only when the payload is false.
        if((bool)x == true)
        {
            return;
        }
        voiceBtn.transform.parent.gameObject.SetActive(false);
    }

    public void OpenMainWindow()
    {
        if (showFlag == 1 || showFlag == 5)
        {

           // Opens only when MovieException reports last error 0 and the view is not locked
           // (unlock button hidden).
           if (MovieException.Instance.GetLastError() == 0 && !UnlockBtn.activeSelf)    //没有报错的情况，并且未锁定
            {
                cinemaWindowScript.SetActive(true);

                closeBtn.transform.parent.gameObject.SetActive(true);
                openBtn.transform.parent.gameObject.SetActive(false);
                spaceSelection.SetActive(false);
                NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_PLAY_CLOSETIPWINDOW, null);
            }
        }
    }

    public void CloseMainWindow()
    {
        cinemaWindowScript.gameObject.SetActive(false);
        SetMainBtnState();
    }

    void SetMainBtnState()
    {
        if (null != openBtn)
        {
            closeBtn.transform.parent.gameObject.SetActive(false);
            openBtn.transform.parent.gameObject.SetActive(true);
        }
    }

    public void OnReturn()
    {
        // Back navigation is delegated to the ContextManager singleton.
        Singleton<ContextManager>.Instance.OnBack();
    }

    void SetRetAndUnLockState(object msg)
    {
        // true means unlocked: the reset button and content panel are shown and the unlock button
        // is hidden; false does the reverse.
        bool bo = (bool)msg;
        ResetBtn.SetActive(bo);
        ContentPanel.SetActive(bo);
        UnlockBtn.SetActive(!bo);

        if (!bo)
        {
            // Locking must also close the main panel and tell comment buttons to reset; unlocking
            // re-enables them.
            cinemaWindowScript.gameObject.SetActive(false);// 确保关闭主面板
            NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_UI_RESET_COMMENTBTN, null);//重置评论按钮状态
        }
        else
        {
            NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_UI_ANABLE_COMMENTBTN, null);
        }
    }

    public void OnResetOrientation()
    {
        // Recenters at once, then CallRecenter posts NT_APP_RECENTER after 0.3 seconds, run as a
        // Task on this component.
        VrInterface.Recenter();
        Task t = new Task(CallRecenter(), false, true);
        t.Start(this, true);
    }

    IEnumerator CallRecenter()
    {
        yield return new WaitForSeconds(0.3f);

        NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_APP_RECENTER, null);
    }
 
    void LateUpdate()
    {
        // Checked every 20th frame to limit work; goBall is removed only when RootView exists and
        // has no children.
        if (Time.frameCount % 20 == 0)
        {
            if (null != RootView && RootView.childCount == 0)
            {
                if (goBall != null)
                {
                    SynSingleton<RecticleManager>.Instance.DeleteGameObject(goBall);
                    Destroy(goBall);
                }
            }
        }
    }
    void Update()
    {
        // Gaze logic runs on every 4th frame.
        if (Time.frameCount % 4 == 0)
        {
            if (head == null)
            {
                head = VrInterface.GetHead().transform;
            }
            if (head != null)
            {
                // Reticle visibility is read first so the open/close calls below fire only on a
                // change.
                isShow = MovieMgr.getSingleton().CurrentUserData.recticle.GetRecticleShow;
                // Convert turns Unity's 0..360 Euler x into a signed angle, so 350 becomes -10 and
                // 40 stays 40; positive values mean looking down.
                float angle = Convert(head.rotation.eulerAngles.x);
                if (UnlockBtn.activeSelf)
                {
                    if (angle > 35f && angle < 50f)
                    {
                        Lock_RecticleOpenOrHide = true;
                    }
                    else
                    {
                        Lock_RecticleOpenOrHide = false;
                    }
                }
                else
                {
                    Lock_RecticleOpenOrHide = false;
                }
                // Example with lowerAnagle = 30: pitch above 20 and below 90 shows the bar, and
                // pitch from above -15 up to 20 hides it. In the 20..29 overlap the first branch
                // wins, and exactly 20 falls to the hide branch.
                if (angle > lowerAnagle - 10f && angle < 90f)
                {
                    ShowUI(true);
                    Bottom_RecticleOpenOrHide = true;
                }
                else if (angle > -15f && angle < lowerAnagle - 1f)
                {
                    ShowUI(false);
                    Bottom_RecticleOpenOrHide = false;
                }
                else if (angle < -15f && angle > -90f)
                {
                    if (!isPitch)
                    {
                        if(MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
                        {
                            isPitch = true;
                            ShowUI(true);
                            Bottom_RecticleOpenOrHide = true;
                        }
                    }
                }
                else
                {
                    // Reached only at boundary angles such as exactly -15; in live mode it clears
                    // the latch and the bottom reticle flag.
                    if (isPitch)
                    {
                        if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
                        {
                            isPitch = false;
                            Bottom_RecticleOpenOrHide = false;
                        }
                    }
                }

                // Any object registered in RecticleManager means some UI wants the reticle
                // visible.
                if (SynSingleton<RecticleManager>.Instance.GameObjectCount() > 0)
                {
                    UI_RecticleOpenOrHide = true;
                }
                else
                {
                    UI_RecticleOpenOrHide = false;
                }

                // The reticle opens when any of the three flags is set and closes when none is,
                // each only if its current state differs.
                if (UI_RecticleOpenOrHide || Bottom_RecticleOpenOrHide || Lock_RecticleOpenOrHide)
                {
                    if (!isShow)
                    {
                        MovieMgr.getSingleton().CurrentUserData.recticle.OpenRecticle();
                    }
                }
                else
                {
                    if (isShow)
                    {
                        MovieMgr.getSingleton().CurrentUserData.recticle.CloseRecticle();
                    }
                }

            }
        }
    }
    void ShowUI(bool flag)
    {
        bool hasUI = false;
        // Does nothing while locked. Otherwise it sets every child and the reset button to flag,
        // and notes whether any child was active before.
        if (!UnlockBtn.activeSelf)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                    hasUI = true;
                transform.GetChild(i).gameObject.SetActive(flag);
                ResetBtn.SetActive(flag);
            }
            // A refresh is posted only when the bar goes from fully hidden to shown.
            if (flag && !hasUI)
            {
                NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_UI_REFRESHSTATE, null);
            }
        }
    }

    float Convert(float angle)
    {
        // Values from 0 to 180 pass through, values from 180 to 360 are shifted down by 360, and
        // anything outside 0..360 is returned unchanged.
        if (angle >= 0 && angle <= 180)
        {
            return angle;
        }
        else if ((angle > 180 && angle < 360))
        {
            return angle - 360;
        }
        return angle;
    }

    public void OnPointerIn()
    {
        NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_TEST_POINTERIN, null);
    }

    public void OnPointerOut()
    {
        NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_UI_REFRESHSTATE, null);
    }

    public void OnBtnHoverIn()
    {
        NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_TEST_ADD, null);
        // Stores the return button's current size when hovering starts.
        m_widHeigth = returnBtn.transform.GetComponent<RectTransform>().sizeDelta;
        OnPointerIn();
    }
    public bool exceptionMode
    {
        get
        {
            return exceptionMode_;
        }

        set
        {
            exceptionMode_ = value;
        }
    }

    public void StartVoiceRecording()                //点击开启直播间的语音输入
    {
        // Logged in: the volume is saved and muted, TimeManager calls StopVoiceRecording after 5
        // seconds, listening starts and the tip counts 5. Otherwise a message asks the user to log
        // in first.
        bool isLogin = false;
        isLogin = PluginDataManager.GetInstance().isLogin();
        volume = PluginInterface.getCurrentVolume();
        if (isLogin)
        {
            PluginInterface.setVolumn(0, false);
            // This timer callback is detached in OnDestroy so it cannot fire on a destroyed bar.
            TimeManager.Instance.SetTime(5, new FunCanleAndConfirm(StopVoiceRecording));
            Singleton<DanmakuController>.Instance.StarLinsten();
            voiceTip.ShowVoiceTip(5);
        }
        else
        {
            PayMediaWarningManager.Instance.ConfirmWindow(showType.Nor_ConfirmWindow, "请先返回竖屏进行登录，再进行该操作", null);
        }
    }


    void ShowRender()
    {
        if(null != goBall)  goBall.GetComponent<MeshRenderer>().enabled = true;
    }

    protected void LoginResult(object x)
    {
        // The payload is cast with as, and state 1 is success. "msgLogin" pops a view and goes
        // back, "UserLogin" only goes back, and any other text skips navigation, but
        // LoginConfirmCB still runs.
        LoginResultMsg msg = x as LoginResultMsg;
        int state = msg.state;
        if (state == 1)
        {
            if (msg.msg == "msgLogin")
            {
                ContextManager.Instance.PopView();
                ContextManager.Instance.OnBack();
            }
            else if (msg.msg == "UserLogin")
            {
                ContextManager.Instance.OnBack();
            }
            LoginConfirmCB(null);
        }
    }
    public void CheckBoxOpen(object msg)
    {
        // Clears earlier results, resets the activity for the current video id and then rejoins
        // the live room.
        NotificationCenter.GetInstance().PostNotification(Notice_Type.NT_UI_CLEARRESULT, null);
        UsageData userData = MovieMgr.getSingleton().CurrentUserData;
        TreatureBoxManager.Getinstance().Access_ActivityReset(userData.CurrentVideoDetail.Id);
        RegisterDanmu();
    }
    public void ClickDanmuGame()
    {
        // Both danmaku panels follow DanmuWindow's state; opening them also rejoins the live room.
        if (!DanmuWindow.activeSelf)
        {
            DanmuWindow.SetActive(true);
            DanmuGame.SetActive(true);
            RegisterDanmu();
        }
        else
        {
            DanmuWindow.SetActive(false);
            DanmuGame.SetActive(false);
        }
    }

    public void ClickUnlockBtn()
    {
        // Unlocking permanently dismisses the lock tip, restores the bar and recenters the view.
        CloseLockTip();
        SetRetAndUnLockState(true);
        OnResetOrientation();
    }

    void CancelLoiginCB()
    {
        PluginInterface.setVolumn((int)volume, false);
        // LoginConfirmCB does not read this array payload.
        LoginConfirmCB(new string[] { "login", "0" });
    }


    void LoginConfirmCB(object x)
    {
        // Clears the reticle-tracked object, restores volume, drops the plugin login listener and
        // re-enables the voice button; voice recording resumes only if the plugin now reports a
        // login.
        if (goBall != null)
        {
            SynSingleton<RecticleManager>.Instance.DeleteGameObject(goBall);
            Destroy(goBall);
        }
        Debug.LogError("登录成功");
        PluginInterface.setVolumn((int)volume, false);

        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, LoginConfirmCB);//移除 插件登陆的监听

        voiceBtn.GetComponent<Button>().interactable = true;
        if (PluginDataManager.GetInstance().isLogin())
        {
            Debug.LogError("注册好了");
            SuccessLoginback(true);
        }
    }


    void SuccessLoginback(object x)
    {
        Debug.Log("SuccessLoginback == 注册");

        RegisterDanmu();
        // Invoke looks the method up by name, so StartVoiceRecording must keep that name;
        // recording starts 3 seconds after rejoining the room.
        Invoke("StartVoiceRecording", 3f);

        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, SuccessLoginback);
    }

    void StopVoiceRecording()
    {
        // Restores the saved volume, stops listening, closes the tip and makes the voice button
        // clickable again.
        PluginInterface.setVolumn((int)volume, false);

        Singleton<DanmakuController>.Instance.StopLinsten();
        voiceTip.CloseVoiceTip();
        voiceBtn.GetComponent<Button>().interactable = true;
    }

    void OnWaitingStart(object msg)
    {
        // Sets the waiting bit and shows the current video's title as an intro.
        showFlag |= 2;

        VideoDetail vd = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail;
        errorScript.ShowMovieIntro(vd.Title);
    }
    void OnWaitingEnd(object msg)
    {
        // XOR toggles, so the check keeps a stray end notice from setting the bit instead of
        // clearing it.
        if ((showFlag & 2) != 0)
        {
            showFlag ^= 2;
            errorScript.HideWaiting();
        }
    }
    void OnStartCaching(object msg)
    {
        showFlag |= 4;
        errorScript.ShowWaiting();
        // Starts a buffering interval, which OnEndCaching closes.
        MovieMgr.Instance.Interact_StartBufferTime = DateTime.Now;
        Debug.Log("MovieMgr.Instance.Interact_StartBufferTime = " + MovieMgr.Instance.Interact_StartBufferTime);
    }
    void OnEndCaching(object msg)
    {
        if ((showFlag & 4) != 0)
        {
            showFlag ^= 4;
            errorScript.HideWaiting();
        }
        // DateTime.MinValue marks "no open interval". An end at 1.25 s after the start adds 1250
        // ms to the total and resets the marker, so a repeated end adds nothing.
        if (MovieMgr.Instance.Interact_StartBufferTime != DateTime.MinValue)
        {
            MovieMgr.Instance.Interact_AddUpTime += (DateTime.Now - MovieMgr.Instance.Interact_StartBufferTime).TotalMilliseconds;
            Debug.Log("DateTime.Now= " + DateTime.Now);
            Debug.Log("MovieMgr.Instance.Interact_StartBufferTime = " + MovieMgr.Instance.Interact_StartBufferTime);
            MovieMgr.Instance.Interact_StartBufferTime = DateTime.MinValue;
        }
    }
    #region 选景室备份代码  receVive from cinemaSpaceTog 
    public void OnSpaceSelection()
    {
        // Clicks within 0.5 seconds of the last accepted one, tracked under the key "Open", are
        // ignored.
        if (TimeManager.Instance.GetClickDelay("Open")) return;
        TimeManager.Instance.SetClickDelay("Open", 0.5f);

        // Animates only when the panel was just opened; ShowToHide also closes the main window in
        // that case.
        if (ShowToHide(spaceSelection))
        {
            MoveWindowAlpha(spaceSelection.gameObject);
            MoveWindowPos(spaceSelection.gameObject.transform, 200);
        }
    }
    #endregion
    /// <summary>
    /// Toggles gm and returns true when it became active, closing the main cinema window at the
    /// same time.
    /// </summary>
    public bool ShowToHide(GameObject gm)
    {
        if (!gm.activeSelf)
        {
            gm.SetActive(true);
            CloseMainWindow();
            return true;
        }
        else
        {
            gm.SetActive(false);
            return false;
        }
    }
    public void OnDestroy()
    {
        // Removes the pending voice timer and every notice observer so callbacks stop reaching
        // this destroyed component.
        TimeManager.Instance.DetachOneFun(StopVoiceRecording);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_DANMU_OPEN, ProcessCommentCB);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.DANMAKU_VOICE_LOGIN_REQUEST, LoginConfirmCB);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_UI_TO_RETANDLOCK, SetRetAndUnLockState);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_UI_CHECKBOXOPEN, CheckBoxOpen);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_UI_RESETUI, ResetUIView);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_PLAY_WAITINGSTART, OnWaitingStart);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_PLAY_WAITINGEND, OnWaitingEnd);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_PLAY_STARTCACHING, OnStartCaching);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_PLAY_ENDCACHING, OnEndCaching);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_PLAY_SPACEMODE, SwitchMode);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_USER_REGISTER, RegisterDanmu);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOGIN_RESULT, LoginResult);


    }
    #region 动画效果
    public void MoveWindowAlpha(GameObject gm)
    {
        // Alpha is set to 0 and then tweened to opaque white over 0.3 seconds.
        gm.transform.GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);
        gm.transform.GetComponent<Image>().DOColor(Color.white, 0.3f);
    }
    public void MoveWindowPos(Transform tf, int relaPos)
    {
        // Drops the transform by relaPos and tweens it back over 0.3 seconds; with y = 0 and
        // relaPos = 200 it starts at -200 and ends at 0.
        tf.localPosition = new Vector3(tf.localPosition.x, tf.localPosition.y - relaPos, tf.localPosition.z);
        tf.DOLocalMoveY(tf.localPosition.y + relaPos, 0.3f);

    }
    #endregion
    public void End()
    {
        // Undoes Init by removing the stored handler from MovieException's list.
        MovieException.Instance.exceptionHandlers.Remove(exceptionNode_);
    }
    public void Init()
    {
        exceptionNode_ = this;
        // Stores this as the handler node so End can remove the same reference.
        MovieException.Instance.exceptionHandlers.Add(exceptionNode_);
        exceptionMode_ = false;
    }

    /// <summary>
    /// Takes no action for any ErrorInfo passed in.
    /// </summary>
    public void SetExceptionMode(ErrorInfo info)
    {
    }
}
