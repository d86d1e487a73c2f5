/*
 * Drives the cinema playback control bar. It listens on the shared NotificationCenter for play,
 * pause, movie-end, quality-change, headset resume/stop and gaze-click events, swaps the play and
 * pause buttons, sends commands to CinemaPlayer and reposts play/pause notifications. The previous
 * and next buttons are shown or greyed using MovieHelper's neighbour checks, and their hover tips
 * get a clipped title, a web image and, for chargeable videos, a paid tag that may arrive later
 * from an SDK payment callback. The quality and setting buttons are shown, hidden or greyed by
 * source mode, URL count and whether the video was downloaded. Awake caches the tip components
 * that later handlers use, and OnDestroy removes each observer Awake added.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using RallaLia.Data;
using System.Timers;


internal class CinemaControlWindowEx : MonoBehaviour
{
    /// <summary>
    /// These public references are set from outside this class. Awake dereferences nextBtn, prevBtn
    /// and soundBtn at once, so they must be assigned before the object wakes.
    /// </summary>
    public GameObject playBtn;
    public GameObject pauseBtn;
    public GameObject commentBtn;
    public Button nextBtn;
    public Button prevBtn;
    public GameObject qualityBtn;
    public GameObject settingBtn;
    public GameObject soundBtn;
    /// <summary>
    /// Filled in Awake from each button's Tip_Img child. The Text references also tell
    /// IsPayMentAddStr whether it is labelling the previous or the next video.
    /// </summary>
    Text NextMovieTip;
    WebImage NextMovieTip_Img;
    Text PreMovieTip;
    WebImage PreMovieTip_Img;
    RawImage PreMovieTip_RawImg;
    RawImage NextMovieTip_RawImg;

    GameObject PreImg_bk;
    GameObject NextImg_bk;

    public GameObject[] QualityImgs;

    public CinemaSetting settingWindow;

    string[] cinemaQualityText = new string[] { "自动", "高清", "流畅", "原画" };
    /// <summary>
    /// Maps the quality code from CurrentPlaySetting.CurrentQuality to the quality button's label.
    /// InitQualityPic indexes it directly, so a code not added in Awake throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<string, string> panoQualityText = new Dictionary<string, string>();

    GameObject SoundStateImage;
    GameObject NoSoundStateImage;
    /// <summary>
    /// Set true by OnPlayCB and false by OnPauseCB. OnGearVRResume resumes only when it is true, so
    /// a headset resume does not undo a pause the user chose.
    /// </summary>
    public bool isAutoPause = true;
    public void Awake()
    {
        panoQualityText.Add("ST", "高 清");
        panoQualityText.Add("SD", "超 清");
        panoQualityText.Add("HD", "原 画");

        panoQualityText.Add("SDA", "高 清");
        panoQualityText.Add("SDB", "超 清");
        panoQualityText.Add("TDA", "超 清");
        panoQualityText.Add("TDB", "超 清");

        // Each subscription here has a matching RemoveObsever in OnDestroy, and the two lists must
        // be kept in step.
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.PLAYGIF, StartPlay);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.MOVIEEND, MovieEnd);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.GearVRResume, OnGearVRResume);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.GearVRStop, OnGearVRStop);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.CHANGE_QUALITY_NOTICE, ChangeImageFace);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.ON_CINEMA_START, ResetUIView);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.PAUSE_OR_PLAY_STATE_BACK, PausePlaySetState);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.PLAY_GAZE_CLICK_CINEMA_EVENT, PlayVedioMeg);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.PAUSE_GAZE_CLICK_CINEMA_EVENT, PauseVedioMeg);
        NotificationCenter.GetInstance().AddObsever(RallaLia.Notification.ON_CINEMA_VOLUME_UI_CHANGE, SoundStateListener);

        // The FindChild paths must match the button hierarchy. A missing child makes these lookups
        // throw, and the tip fields are then never set.
        NextMovieTip = nextBtn.transform.FindChild("Tip_Img/Tip_Text").GetComponent<Text>();
        NextMovieTip_Img = nextBtn.transform.FindChild("Tip_Img/Img").GetComponent<WebImage>();

        PreMovieTip = prevBtn.transform.FindChild("Tip_Img/Tip_Text").GetComponent<Text>();
        PreMovieTip_Img = prevBtn.transform.FindChild("Tip_Img/Img").GetComponent<WebImage>();

        // This is the RawImage on the same object as each WebImage. SetPreImg and SetNextImg
        // switch it off before assigning a new URL.
        PreMovieTip_RawImg = PreMovieTip_Img.GetComponent<RawImage>();
        NextMovieTip_RawImg = NextMovieTip_Img.GetComponent<RawImage>();

        PreImg_bk = prevBtn.transform.FindChild("Tip_Img/Imgtip_bk").gameObject;
        NextImg_bk = nextBtn.transform.FindChild("Tip_Img/Imgtip_bk").gameObject;

        SoundStateImage = UnityAssisstant.GetChild(soundBtn, "Img_Icon").gameObject;
        NoSoundStateImage = UnityAssisstant.GetChild(soundBtn, "Img_IconNovoice").gameObject;
        // Calls the volume handler once with false to set the starting sound-icon state.
        SoundStateListener(false);    
    }

    private void SoundStateListener(object msg)
    {
    }

    private void PausePlaySetState(object msg) // bool state
    {
        // msg must be a boxed bool, or the cast throws InvalidCastException. True gives the same
        // layout as OnPauseCB (play visible); false gives the layout of OnPlayCB.
        bool state = (bool)msg;

        playBtn.gameObject.SetActive(state);
        pauseBtn.gameObject.SetActive(!state);
    }

    /// <summary>
    /// When a cinema starts, the image backgrounds of both tips are hidden before the neighbour
    /// buttons and the quality label are refreshed.
    /// </summary>
    private void ResetUIView(object msg)
    {
        PreImg_bk.SetActive(false);
        NextImg_bk.SetActive(false);
        ShowHidePreNextBtn();
        InitQualityPic();
    }

    public void InitQualityPic()
    {
        // One or fewer movie URLs leaves nothing to choose between, so the button's background
        // alpha is set to 0, its NewButton and EventTrigger are disabled, and its normal colour is
        // faded. With more URLs all of these are turned back on.
        string cur = MovieMgr.Instance.CurrentPlaySetting.CurrentQuality;
        qualityBtn.transform.FindChild("Img_Icon").GetComponent<Text>().text = panoQualityText[cur];

        if (MovieMgr.Instance.CurrentPlaySetting.MovieURLCnt <= 1)
        {
            qualityBtn.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            qualityBtn.GetComponent<NewButton>().enabled = false;
            qualityBtn.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
       
            ChangeColor(qualityBtn.GetComponent<NewButton>(), 0);
        }
        else
        {
            qualityBtn.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            qualityBtn.GetComponent<NewButton>().enabled = true;
            qualityBtn.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        }
    }
    public  void ChangeColor(Button pBtn, int aphla)
    {
        // ColorBlock is a struct, so it is copied, edited and assigned back; editing pBtn.colors
        // in place would not change the button.
        ColorBlock cb = pBtn.colors;

        // aphla / 255 is integer division: 0 gives alpha 0, 255 gives 1, and any value in between
        // gives 0. Highlighted and pressed stay opaque white.
        cb.normalColor = new Color(1, 1, 1, aphla / 255);
        cb.highlightedColor = new Color(1, 1, 1, 1f);
        cb.pressedColor = new Color(1, 1, 1, 1f);

        cb.disabledColor = Color.black;

        pBtn.colors = cb;
    }
    void Start()
    {
        PlaySetting preference = MovieMgr.Instance.CurrentPlaySetting;
        // An offline source shows the setting button in place of the quality button; any other
        // mode does the reverse. TestDownLoadCinema may then grey out both.
        if (preference.CurrentSourceMode == SourceMode.SM_OFFLINE)
        {
            Debug.LogError("显示设置");
            settingBtn.SetActive(true);
            qualityBtn.SetActive(false);
        }
        else
        {
            settingBtn.SetActive(false);
            qualityBtn.SetActive(true);
        }
        TestDownLoadCinema();
    }
    public void TestDownLoadCinema()
    {
        // For downloaded videos both buttons are greyed and made unclickable. OnEnable calls this
        // after InitQualityPic, so it overrides the re-enabling done there.
        if (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.DownLoad)
        {
            HideButton(settingBtn);
            HideButton(qualityBtn);
        }
    }

    /// <summary>
    /// The button stays active but stops responding: NewButton and any EventTrigger are disabled,
    /// the background alpha is set to 0, and the icon gets the same grey used for the other
    /// disabled buttons.
    /// </summary>
    private void HideButton(GameObject gmButton)
    {
        gmButton.GetComponent<NewButton>().enabled = false;
        gmButton.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        // Img_Icon holds an Image on some buttons and a Text on others, such as the quality label.
        // When GetComponent finds no Image, the Text branch is used.
        Image img = gmButton.transform.FindChild("Img_Icon").GetComponent<Image>();
        if(img!=null)
        {
            img.color = new Color(0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f);
        }
        else
        {
            gmButton.transform.FindChild("Img_Icon").GetComponent<Text>().color = new Color(0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f);
        }
    
        UnityEngine.EventSystems.EventTrigger gTrigger = gmButton.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        if (null != gTrigger)
        {
            gTrigger.enabled = false;
        }
    }




    /// <summary>
    /// Maps each tip Text to the Id of the video it currently labels. The asynchronous payment
    /// callback uses it to find which tip still shows the video a reply is about, and a reply for a
    /// video no longer mapped is dropped.
    /// </summary>
    Dictionary<Text, string> mDicPayMentText = new Dictionary<Text, string>();
    /// <summary>
    /// 添加上下一个视频收费速率
    /// </summary>
    /// <param name="str"></param>
  public string IsPayMentAddStr(string str, Text txt)
    {

        // The detail is chosen by comparing txt with the cached tip references. Chargeable videos
        // go through the asynchronous payment check for logged-in users; logged-out users get the
        // paid prefix at once. The returned string changes only in that logged-out case, and both
        // callers discard it.
        string tmpVideoName = str;
        VideoDetail tmpvd = null;
        if (txt == PreMovieTip)
        {
            tmpvd = MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.prevVideodetail;
        }
        else if (txt == NextMovieTip)
        {
            tmpvd = MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.nextVideodetail;
        }

        // Remove followed by Add replaces any older entry for this tip, because Add on an existing
        // key throws.
        if (mDicPayMentText.ContainsKey(txt))
        {
            mDicPayMentText.Remove(txt);
        }
        mDicPayMentText.Add(txt, tmpvd.Id);

        if (tmpvd != null && tmpvd.Chargeable == true)
        {
            if (PluginDataManager.GetInstance().isLogin())
            {
                string videoId = tmpvd.Id;
                string vtype = getVedioType(tmpvd);
                if (RallaLia.Data.PluginDataManager.GetInstance().userInfo != null)
                {
                    // Appending "" turns mwid into the string user id that the SDK query takes.
                    PayMentUser(tmpVideoName, RallaLia.Data.PluginDataManager.GetInstance().userInfo.mwid + "", videoId, vtype);
                }
            }
            else
            {
                // The title is clipped again, to 8 units, so the paid prefix fits. See
                // ClipTextLength for how the cut is chosen.
                ClipTextLength(ref str, 8);
                str = "<color=#d7bf48>[付费]</color>" + str;
                txt.text = str;
            }

        }
        return str;
    }



    public string getVedioType(VideoDetail vd)
    {
        // The starting "live" is overwritten in every branch. Wasu and Lewo both map to
        // "recorded", and any other source maps to "content_packge".
        string videoType = "live";
        switch (vd.VideoFrom)
        {
            case VideoFrom.Live://直播
                videoType = "live";
                break;
            case VideoFrom.Wasu:
            case VideoFrom.Lewo:
                videoType = "recorded";
                break;
            default:
                videoType = "content_packge";
                break;
        }

        return videoType;

    }


    /// <summary>
    /// 收费
    /// </summary>
    /// <param name="str"></param>
    /// <param name="uid"></param>
    /// <param name="vid"></param>
    /// <param name="vtype"></param>
    private void PayMentUser(string str, string uid, string vid, string vtype)
    {
        // The callback acts only when IsPayment is false. It finds the tip whose mapped Id equals
        // VideoCode and prefixes that tip's text. It returns at the first match, so if both tips
        // map to the same Id, only one is tagged. str is the title captured when the query was
        // made.
        SDKUtil.Instance.GoodIsPayment(uid, vid, vtype, (WData data) =>
        {          
            IsPaymentData isPlayMent = (IsPaymentData)data;
            if (isPlayMent.IsPayment == false)
            {
                if (mDicPayMentText.ContainsValue(isPlayMent.VideoCode))
                {
                    foreach (Text tmpTxt in mDicPayMentText.Keys)
                    {
                        string tmpVideoCode = mDicPayMentText[tmpTxt];
                        if (isPlayMent.VideoCode == tmpVideoCode)
                        {                            
                            ClipTextLength(ref str, 8);
                            tmpTxt.text = "<color=#d7bf48>[付费]</color>" + str;
                            return;
                        }
                    }
                }
            }
        });
    }

    /// <summary>
    /// 设置上一视频图片
    /// </summary>
    public void SetPreImg(string url)
    {
        // A null or empty URL hides the image object. Otherwise the object is activated and the
        // RawImage is disabled before the new URL is handed to WebImage, so the old picture is not
        // shown at that moment.
        if (string.IsNullOrEmpty(url))
        {
            if (PreMovieTip_Img.gameObject.activeSelf)
            {
                PreMovieTip_Img.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!PreMovieTip_Img.gameObject.activeSelf)
            {
                PreMovieTip_Img.gameObject.SetActive(true);
            }
            PreMovieTip_RawImg.enabled = false;
            PreMovieTip_Img.ImageUrl = url;
        }
    }

    public void SetNextImg(string url)
    {
        // Same steps as SetPreImg, applied to the next-video tip image.
        if (string.IsNullOrEmpty(url))
        {
            if (NextMovieTip_Img.gameObject.activeSelf)
            {
                NextMovieTip_Img.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!NextMovieTip_Img.gameObject.activeSelf)
            {
                NextMovieTip_Img.gameObject.SetActive(true);
            }
            NextMovieTip_RawImg.enabled = false;
            NextMovieTip_Img.ImageUrl = url;
        }
    }

    /// <summary>
    /// 设置 上一视频标题
    /// </summary>
    /// <param name="tip"></param>
    public void SetPreTipText(string tip)
    {
        // Returns quietly if Awake did not find the tip Text. The title is clipped to 10 units and
        // shown, then IsPayMentAddStr may replace it with a tagged version.
        if (PreMovieTip == null)
        {
            return;
        }
        ClipTextLength(ref tip, 10);
        PreMovieTip.text = tip;

        tip = IsPayMentAddStr(tip, PreMovieTip);
    }

    /// <summary>
    /// Estimates the text width by weighting characters: 1.6 for the CJK range, 1.1 for uppercase,
    /// 0.8 for lowercase and 1.5 for anything else. Width is units × 15 + 10 and height is 60, set
    /// on the parent RectTransform. For example, "Ab" gives 1.9 units, so a width of 38.5.
    /// </summary>
    private void SetTextLength(Text tmp)
    {

        string str = tmp.text;
        float tmpLength = 0;

        for (int i = 0; i < str.Length; i++)
        {
            // Uses the same exclusive bounds as isChinese.
            if (str[i] > 0x4e00 && str[i] < 40869)//中文的Unicode范围
            {
                tmpLength += 1.6f;
            }
            else if (str[i] >= 'A' && str[i] <= 'Z')
            {
                tmpLength += 1.1f;
            }
            else if (str[i] >= 'a' && str[i] <= 'z')
            {
                tmpLength += 0.8f;
            }
            else
            {
                tmpLength += 1.5f;
            }
        }

        if (null != tmp)
        {
            tmp.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(tmpLength * 15 + 10, 60);
        }

    }

    /// <summary>
    /// 设置下一视频标题
    /// </summary>
    /// <param name="tip"></param>
    public void SetNextTipText(string tip)
    {
        if (NextMovieTip == null)
        {
            return;
        }
        ClipTextLength(ref tip, 10);
        NextMovieTip.text = tip;
        tip = IsPayMentAddStr(tip, NextMovieTip);
    }

    private void ClipTextLength(ref string tip, int length)
    {
        // Only strings longer than length characters are examined. CJK characters count 1.5 and
        // others 1, and the cut happens where the running total first exceeds length × 1.5. With
        // length 8 and nine CJK characters, the total reaches 13.5 > 12 at index 8, giving the
        // first 8 characters plus "...". Ten Latin letters total 10, so they are left whole.
        if (tip.Length > length)
        {
            float temTextLength = 0;
            for (int k = 0; k < tip.Length; k++)
            {
                if (isChinese(tip[k]))
                {
                    temTextLength = temTextLength + 1.5f;
                }
                else
                {
                    temTextLength = temTextLength + 1f;
                }
                if (temTextLength > length * 1.5)
                {
                    tip = tip.Substring(0, k) + "...";
                    break;
                }

            }
        }
    }

    private bool isChinese(char str)
    {
        // Both bounds are exclusive, so 0x4E00 and 40869 themselves count as non-CJK.
        if (str > 0x4e00 && str < 40869)//中文的Unicode范围
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    /// <summary>
    /// On PLAYGIF, shows the pause button and hides play without touching the player.
    /// </summary>
    public void StartPlay(object msg)
    {
        pauseBtn.SetActive(true);
        playBtn.SetActive(false);
        Debug.Log("jinlai 222=");

    }



    void OnEnable()
    {
        // Unity stops coroutines when the object is disabled, so WaitForThreeSecond may never
        // reset the flag; it is reset here instead.
        IsCanClick = true;

        ShowHidePreNextBtn();
        InitQualityPic();
        // Runs after InitQualityPic so that greying for downloaded videos wins over the quality
        // button being re-enabled.
        TestDownLoadCinema();

        // For live sources, play and pause are both made non-interactable, dimmed and their
        // NewButton disabled. Nothing in this class turns them back on.
        if(MovieMgr.getSingleton().CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
        {
            pauseBtn.GetComponent<NewButton>().interactable = false;
            pauseBtn.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            pauseBtn.transform.FindChild("Img_Icon").GetComponent<Image>().color = new Color(0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f);

            pauseBtn.GetComponent<NewButton>().enabled = false;

            playBtn.GetComponent<NewButton>().interactable = false;
            playBtn.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            playBtn.transform.FindChild("Img_Icon").GetComponent<Image>().color = new Color(0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f);

            playBtn.GetComponent<NewButton>().enabled = false;
        }
    }   

    private void PlayVedioMeg(object msg)
    {
        // Gaze clicks take the same path as pressing the play button.
        OnPlayCB();
    }

    private void PauseVedioMeg(object msg)
    {
        OnPauseCB();
    }


    private void OnGearVRResume(object msg)
    {

        // Resume continues playback only if the user had not paused. OnGearVRStop always pauses
        // and changes neither isAutoPause nor the buttons.
        if (isAutoPause)
        {
            CinemaPlayer.Instance.ContinuePlay();
        }
    }
    private void OnGearVRStop(object msg)
    {
        CinemaPlayer.Instance.PauseMovie();
    }

    public void OnPlayCB()
    {
        isAutoPause = true;
        pauseBtn.SetActive(true);
        playBtn.SetActive(false);
        CinemaPlayer.Instance.ContinuePlay();


        NotificationCenter.GetInstance().PostNotification(RallaLia.Notification.ON_CINEMA_VEDIO_PLAY, null);
        NotificationCenter.GetInstance().PostNotification(RallaLia.Notification.HIDE_CINEMA_GIF, null);

        // If a pause start was stamped, the paused milliseconds are added to Interact_AddUpTime,
        // and the stamp is reset to MinValue so the same pause is not counted twice. A pause 2.5 s
        // earlier adds 2500.
        if (MovieMgr.Instance.Interact_StartBufferTimePause!=System.DateTime.MinValue)
        {
            MovieMgr.Instance.Interact_AddUpTime += (System.DateTime.Now - MovieMgr.Instance.Interact_StartBufferTimePause).TotalMilliseconds;
            Debug.Log("DateTime.Now = " + System.DateTime.Now);
            Debug.Log("MovieMgr.Instance.Interact_StartBufferTime1 = " + MovieMgr.Instance.Interact_StartBufferTimePause);
            Debug.Log(" MovieMgr.Instance.Interact_AddUpTime 1= " + MovieMgr.Instance.Interact_AddUpTime);
            MovieMgr.Instance.Interact_StartBufferTimePause = System.DateTime.MinValue;
        }
    }

    public void OnPauseCB()
    {
        isAutoPause = false;
        playBtn.SetActive(true);
        pauseBtn.SetActive(false);
        CinemaPlayer.Instance.PauseMovie();


        NotificationCenter.GetInstance().PostNotification(RallaLia.Notification.ON_CINEMA_VEDIO_PAUSE, null);
        NotificationCenter.GetInstance().PostNotification(RallaLia.Notification.SHOW_CINEMA_GIF, null);
        // Read by OnPlayCB. Pausing again before playing overwrites it, so only the latest pause
        // start counts.
        MovieMgr.Instance.Interact_StartBufferTimePause = System.DateTime.Now;
        Debug.Log("MovieMgr.Instance.Interact_StartBufferTime = " + MovieMgr.Instance.Interact_StartBufferTimePause);
    }

    public void OnPreMovieCB()
    {
        // StartCoroutine runs up to the first yield straight away, so IsCanClick is already false
        // when this returns. Further previous/next clicks within 3 s are ignored.
        if (IsCanClick)
        {
            StartCoroutine(WaitForThreeSecond());
        }
        else
        {
            return;
        }
        // ShowHidePreNextBtn is passed to PlayPrevVideo as its callback, so the buttons are
        // refreshed for the new video.
        MovieMgr.Instance.PlayPrevVideo(ShowHidePreNextBtn);
        settingWindow.CloseSettingWindow();
        RestoreBtnState();
    }
    /// <summary>
    /// Shared by previous and next, so one lock covers both buttons.
    /// </summary>
    bool IsCanClick = true;
    IEnumerator WaitForThreeSecond()
    {
        IsCanClick = false;
        yield return new WaitForSeconds(3);
        IsCanClick = true;
    }

    public void RestoreBtnState()
    {
        // Resets the normal-colour alpha of the quality, setting and sound buttons to 0.
        ChangeColor(qualityBtn.GetComponent<NewButton>(), 0);
        ChangeColor(settingBtn.GetComponent<NewButton>(), 0);
        ChangeColor(soundBtn.GetComponent<NewButton>(), 0);
    }

    public void  ShowHidePreNextBtn()
    {
        // FreshBtn is passed to both checks, so the tips can be filled from AdajcentVideoDetails.
        // Each side is shown or hidden on its own.
        if (!MovieHelper.HasPreviousVideo(FreshBtn))
        {
            HidePreBtn();
        }
        else
        {
            ShowPreBtn();
        }

        if (!MovieHelper.HasNextVideo(FreshBtn))
        {
            HideNextBtn();
        }
        else
        {
            ShowNextBtn();
        }
    }
    public void ShowPreBtn()
    {
        // Restores an opaque background and a white icon and turns on the hover tip.
        // OnDeselect(null) clears any selected look left from before.
        prevBtn.GetComponent<Image>().color = new Color(255, 255, 255, 255);
        prevBtn.FindChild("Img_Icon").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        prevBtn.GetComponent<NewButtonHoverTip>().enabled = true;
        prevBtn.interactable = true;
        prevBtn.OnDeselect(null);
    }
    public void ShowNextBtn()
    {
        nextBtn.GetComponent<Image>().color = new Color(255, 255, 255, 255);
        nextBtn.FindChild("Img_Icon").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        nextBtn.GetComponent<NewButtonHoverTip>().enabled = true;
        nextBtn.interactable = true;
        nextBtn.OnDeselect(null);
    }

    public void HidePreBtn()
    {
        // Blocks clicks, clears the background, greys the icon and switches off the hover tip.
        prevBtn.interactable = false;
        prevBtn.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        prevBtn.FindChild("Img_Icon").GetComponent<Image>().color = new Color(0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f);
        prevBtn.GetComponent<NewButtonHoverTip>().enabled = false;
    }
    public void HideNextBtn()
    {
        // Same steps as HidePreBtn, applied to the next button.
        nextBtn.interactable = false;
        nextBtn.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        nextBtn.FindChild("Img_Icon").GetComponent<Image>().color = new Color(0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f, 0.6274509803921569f);
        nextBtn.GetComponent<NewButtonHoverTip>().enabled = false;
    }

    public void FreshBtn()
    {
        // A side is updated only when its detail and Title are both non-null; otherwise that tip
        // keeps its old text and image. Next is filled before previous.
        if (MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails != null)
        {
            if ((MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.nextVideodetail != null && MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.nextVideodetail.Title != null))
            {
                SetNextTipText(MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.nextVideodetail.Title);
                SetNextImg(MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.nextVideodetail.ImgUrl);
            }
            if ((MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.prevVideodetail != null && MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.prevVideodetail.Title != null))
            {
                SetPreTipText(MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.prevVideodetail.Title);
                SetPreImg(MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.prevVideodetail.ImgUrl);
            }
        }
    }


    public void OnNextMovieCB()
    {
        // Uses the same 3-second lock and steps as OnPreMovieCB, but for the next video.
        if (IsCanClick)
        {
            StartCoroutine(WaitForThreeSecond());
        }
        else
        {
            return;
        }
        MovieMgr.Instance.PlayNextVideo(ShowHidePreNextBtn);
        settingWindow.CloseSettingWindow();
        RestoreBtnState();
    }

    private void WillPlayCB()
    {
        CinemaPlayer.Instance.ReloadMovie();
    }



    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    void MovieEnd(object msg)
    {
        // Shows play when the movie ends and leaves isAutoPause unchanged.
        playBtn.SetActive(true);
        pauseBtn.SetActive(false);

       
    }

    void ChangeImageFace(object msg)
    {
         
        // msg is used directly as the label, without a panoQualityText lookup. A bad cast or a
        // missing child is logged here rather than thrown back to the notification sender.
        UnityEngine.Debug.Log("ChangeImageFace::" + (string)msg);
        try
        {
            qualityBtn.transform.FindChild("Img_Icon").GetComponent<Text>().text =
               (string)msg;
        }
        catch (System.Exception e)
        {
             Debug.LogError("ChangeImageFace" + e);
        }
    }

    public void OnDestroy()
    {
        // Mirrors the subscriptions in Awake and also clears MovieHelper.mCallFresh.
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.PLAYGIF, StartPlay);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.MOVIEEND, MovieEnd);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.GearVRResume, OnGearVRResume);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.GearVRStop, OnGearVRStop);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.CHANGE_QUALITY_NOTICE, ChangeImageFace);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.ON_CINEMA_START, ResetUIView);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.PAUSE_OR_PLAY_STATE_BACK, PausePlaySetState);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.PLAY_GAZE_CLICK_CINEMA_EVENT, PlayVedioMeg);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.PAUSE_GAZE_CLICK_CINEMA_EVENT, PauseVedioMeg);
        NotificationCenter.GetInstance().RemoveObsever(RallaLia.Notification.ON_CINEMA_VOLUME_UI_CHANGE, SoundStateListener);
        MovieHelper.mCallFresh = null;
    }
} 
