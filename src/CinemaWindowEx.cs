/*
 * Drives the cinema main window: enabling it slides and fades the main panel in and resets the
 * button highlights, and disabling it fires CloseCB. Buttons open setting panels through
 * CinemaSetting: btns[0] is sound and btns[1] is quality. btns[2] is coloured by the glossy
 * handler and selected by the comment toggle. btnIndex remembers the last selected button, so a
 * repeated click closes instead of opening. Notifications supply the movie title, reset the panels
 * when playback starts, and clear btnIndex when the pointer enters.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CinemaWindowEx : MonoBehaviour
{
    public delegate void CloseCallBack();
    public delegate void OpenCallBack();

    public CinemaSetting settingWindow;     // 设置窗口
    public GameObject mainWindow;           // 主窗口
    public Text movieTitle;                 // 影片名
    public CinemaErrorWindowEx errorScript; // 弹幕脚本
    public Button[] btns;                   // 按钮
    public CloseCallBack CloseCB;           // 窗口关闭回调
    public OpenCallBack OpenCB;             // 窗口打开回调

    /// <summary>
    /// Stores the button index + 1 as set by ChangeBtnState, so 0 means none, 1 is btns[0], 2 is
    /// btns[1] and 3 is btns[2].
    /// </summary>
    uint btnIndex = 0;                      // 第几个按钮
    bool isCommentOn = false;               // 是否开启弹幕
	bool bInteract					= false;
    bool bIgnored = true;

    public GameObject MovieInfo;

    // Use this for initialization
    void Awake()
    {
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MEDIA_INFO, SetMovieInfo);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MEDIA_PLAY, StartPlay);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MOUSE_IN, OnMouseIn);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MOUSE_OUT, OnMouseOut);

        btnIndex = 0;
    }

    // Use this for initialization
    void Start()
    {
        if (MovieMgr.getSingleton().CurrentPlaySetting.CurrentSourceMode != SourceMode.SM_OFFLINE)
        {
        }
    }

   /// <summary>
   /// The payload must be a bool. True shows the comment button and selects it; false ends the
   /// comment state and hides the button.
   /// </summary>
   void ProcessCommentCB(object x)
    {
        if ((bool)x)
        {
            btns[2].gameObject.SetActive(true);
            isCommentOn = true;
            ChangeBtnState(2);
        }
        else
        {
            if (RallaLia.Danmaku.DanmakuController.Instance != null)
            {
                OnCloseCommet();
            }
            isCommentOn = false;
            btns[2].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Hiding the settings object triggers its OnDisable, which closes the first-layer panels.
    /// </summary>
    public void StartPlay(object msg)
    {
        if (settingWindow != null)
        {
            settingWindow.gameObject.SetActive(false);   
            ClearBtnState();
            btnIndex = 0;
        }
 
    }

    void OnCloseWidnowCB()
    {
        ExecCB(false);
    }

    void OnEnable()
    {
        SynSingleton<MovieMgr>.Instance.CurrentUserData.recticle.OpenRecticle();                        //设置准星的显示
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.NOTICE_WINDOW_OPEN);  //方便查询娱乐界面,没有滑动弹出娱乐栏
        
        if (isCommentOn)
        {
            ChangeBtnState(2);
        }

        if (settingWindow)
        {
            settingWindow.CloseSettingWindow();
        }

        if (mainWindow)
        {
            mainWindow.SetActive(true);
            // Starts 100 units below its current spot and tweens to the fixed local y -155 over
            // 0.3 s, so the end point does not depend on where it started.
            mainWindow.transform.localPosition = new Vector3(mainWindow.transform.localPosition.x, mainWindow.transform.localPosition.y - 100, mainWindow.transform.localPosition.z);
            mainWindow.transform.DOLocalMoveY(-155, 0.3f);
            MoveWindowAlpha(mainWindow);
        }

        btnIndex = 0;
        ClearBtnState();

        RecticleManager.Instance.AddGameObject(gameObject);        //准星的管理，添加上这个做绕过滑动一次
    }

    public void MoveWindowAlpha(GameObject gm)
    {
        if (null != gm.transform.GetComponent<Image>())
        {
            gm.transform.GetComponent<Image>().color = new Color(255, 255, 255, 0.0f);
            gm.transform.GetComponent<Image>().DOColor(Color.white, 0.3f);
        }
    }

    void OnDisable()
    {
        RecticleManager.Instance.DeleteGameObject(gameObject);
        // Disabling always reports a close through CloseCB.
        ExecCB(false);
    }

    #region 窗口开关处理

    /// <summary>
    /// Any mouse button press fires OpenCB and sets bIgnored.
    /// </summary>
    void CheckInputState(float deltaTime)
    {
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
		{
			ExecCB(true);
			bIgnored = true;
		}
	}

    #endregion

	#region 按键事件处理

	/// <summary>
	/// A null entry leaves btnIndex unchanged.
	/// </summary>
	void ChangeBtnState(int index)
	{
		if (null != btns[index])
		{
			btnIndex = (uint)index + 1;
		}
	}

    /// <summary>
    /// Resetting to 0 makes the next setting click take its open path rather than its close path.
    /// </summary>
    public void OnMouseIn(object msg)
    {
        btnIndex = 0;
    }

    public void OnMouseOut(object msg)
    {

    }

    public void ClearBtnState()
    {
        ChangeColor(btns[0], 0);
        ChangeColor(btns[1], 0);
        ChangeColor(btns[2], 0);
    }

	public void OnSoundSetting()
	{
		// When GetClickDelay reports true for the "Setting" key, the click only logs. The else
		// branch sets a 0.2 s delay on the same key that the quality and glossy handlers use.
		if (TimeManager.Instance.GetClickDelay("Setting"))
		{
            Debug.Log("进入超清");
		}
		else
		{
            Debug.Log("进入超清2");
            TimeManager.Instance.SetClickDelay("Setting", 0.2f);
            // btnIndex 1 means the sound button was last selected, so this click closes the
            // panels.
            if(btnIndex == 1)
            {
                settingWindow.CloseSettingWindow();
                ClearBtnState();
                btnIndex = 0;
            }
            else
            {
                ChangeColor(btns[1], 0);
                ChangeColor(btns[2], 0);
                if (settingWindow.OpenMovieSoundWindow())
                {
                    ChangeColor(btns[0], 255);
                    ChangeBtnState(0);
                }
                else
                    ChangeColor(btns[0], 0);

                // Runs whatever OpenMovieSoundWindow returned, so the sound button ends up
                // selected and highlighted either way.
                ChangeBtnState(0);
                ChangeColor(btns[0], 255);
            }
		}
	}

    public void OnCloseSetting()
    {
        settingWindow.CloseSettingWindow();
        ClearBtnState();
        btnIndex = 0;
    }

    public void OnGlossySetting()
    {
        if (TimeManager.Instance.GetClickDelay("Setting"))
        {
        }
        else
        {
            TimeManager.Instance.SetClickDelay("Setting", 0.2f);

            // Closes when btnIndex is 4. Otherwise it toggles the glossy panel and sets btns[2] to
            // match the result.
            if(btnIndex == 4)
            {
                OnCloseSetting();
                ChangeColor(btns[2], 0);
                ChangeColor(btns[0], 0);
            }
            else
            {
                ChangeColor(btns[0], 0);
                if(settingWindow.OpenGlossySettingWindow())
                    ChangeColor(btns[2], 255);
                else
                    ChangeColor(btns[2], 0);
            }
        }
    }

    /// <summary>
    /// Only normalColor varies. aphla/255 is integer division, so 255 gives alpha 1 and any value
    /// from 0 to 254 gives 0; highlighted and pressed stay opaque white.
    /// </summary>
    public void ChangeColor(Button pBtn,int aphla)
    {
        var cb = pBtn.colors;
        cb.normalColor = new Color(1.0f, 1.0f, 1.0f, aphla/255);
        cb.highlightedColor = new Color(1.0f, 1.0f, 1.0f,1.0f);
        cb.pressedColor = new Color(1.0f, 1.0f, 1.0f,1.0f);
        cb.disabledColor = Color.black;
        pBtn.colors = cb;
    }

    public void MovieQualityExit()
    {

    }

    public void OnMovieQuality()
    {
        if (TimeManager.Instance.GetClickDelay("Setting"))
        {
            Debug.Log("进入超清11");
        }
        else
        {
            Debug.Log("进入超清12");
            TimeManager.Instance.SetClickDelay("Setting", 0.1f);

            if(btnIndex == 2)
            {
                settingWindow.CloseSettingWindow();
                ChangeColor(btns[1], 0);
                ChangeColor(btns[0],0);
                ClearBtnState();
                btnIndex = 0;
            }
            else
            {
                // The quality panel opens only when the play setting's MovieURLCnt is above 1.
                // Otherwise the click changes nothing beyond setting the delay.
                if (MovieMgr.getSingleton().CurrentPlaySetting.MovieURLCnt > 1)
                {
                    Debug.Log("OnMovieQuality" + MovieMgr.Instance.CurrentPlaySetting.MovieURLCnt);
                    if(settingWindow.OpenMovieQualityWindow())
                    {
                        Debug.LogWarning("进了");
                        ChangeColor(btns[1], 255);
                        ChangeColor(btns[0], 0);
                    }
                    else
                    {
                        Debug.LogWarning("mei进了");
                        ChangeColor(btns[1], 0);
                        ChangeColor(btns[0], 0);
                    }

                    // Applied after either result, so btnIndex becomes 2 and btns[1] stays
                    // highlighted.
                    ChangeBtnState(1);
                    ChangeColor(btns[1], 255);
                }
            }
        }
    }
    #endregion

    void SetMovieInfo(object msg)
    {
        // msg must be a string or null; any other type throws here.
        string title = (string)msg;
        if (movieTitle != null)
        {
            movieTitle.text = title;
            if(movieTitle.GetComponent<HoseRaceLamp_Ex>()!=null)
            {
                movieTitle.GetComponent<HoseRaceLamp_Ex>().HandleTextChange();
            }
        }
    }
	/// <summary>
	/// Toggles the comment state and tells errorScript to show or hide danmaku to match.
	/// </summary>
	public void OnOpenCommet()
	{
        if (isCommentOn)
        {
            OnCloseCommet();
            isCommentOn = false;
            errorScript.ShowDanmaku(false);
        }
        else
        {
            isCommentOn = true;
            errorScript.ShowDanmaku(true);
            ChangeBtnState(2);
        }
    }

    /// <summary>
    /// Deselects the comment button and clears btnIndex, so no button counts as selected.
    /// </summary>
    public void OnCloseCommet()
    {
        btns[2].OnDeselect(null);
        btnIndex = 0;
    }

    /// <summary>
    /// True invokes OpenCB and false invokes CloseCB; an unset delegate is skipped.
    /// </summary>
    void ExecCB(bool flag)
    {
        if (flag)
        {
            if (OpenCB != null)
                OpenCB();
        }
        else
        {
            if (CloseCB != null)
                CloseCB();
        }
    }

    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_INFO, SetMovieInfo);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_PLAY, StartPlay);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_DANMU_OPEN, ProcessCommentCB);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MOUSE_IN, OnMouseIn);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MOUSE_OUT, OnMouseOut);
    }
}
