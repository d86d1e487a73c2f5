/*
 * Drives a movie progress bar. It turns playback-position notifications into a slider value and
 * hh:mm:ss labels, and turns clicks and drags on the bar into seek requests to CinemaPlayer. Awake
 * registers the end-of-movie and invitation observers. ResetUIView runs on every enable, switches
 * between a live wall-clock mode and a seekable slider mode, and subscribes SetCurrentProgress.
 * SetCurrentProgress stores currentPos_ and movieLength_, which OnDragCB and OnHover read.
 * MovieEnd sets isMovieEnd, which blocks drag seeks until the next usable report clears it.
 */
using UnityEngine;
using System.Collections;
using System;
using CustomEvent;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RallaLia;
using DG.Tweening;
using System.Collections.Generic;  
#region progress
public class CinemaProgressEx : MonoBehaviour, CustomEvent.IHoverHandler {
    /// <summary>
    /// Time counts per unit: a second is 100 counts, so a minute is 6000, an hour 360000 and a day
    /// 8640000.
    /// </summary>
    public readonly static long SECOND = 100;
	public readonly static long MINUTE = CinemaProgressEx.SECOND * 60;
	public readonly static long HOUR = CinemaProgressEx.MINUTE * 60;
	public readonly static long DAY = CinemaProgressEx.HOUR * 24;
    // 鼠标指针
    public GameObject cursor_;

    public Slider slider; 
    public Slider movSlider;

    public Text currentTime;

    public Text totalTime;

    public Text liveTime;

    public Transform bgTransform;

	/// <summary>
	/// Frame value of the previous progress report, kept to detect jumps; MovieEnd resets it to 0.
	/// </summary>
	private int LastFrameCurrent;

    private Camera mainCamera_;
    private bool isHover;
    private bool isMovieEnd ;
    private float Rectwidth = 0f;
    private float currentPos_;
    /// <summary>
    /// Total frames from the last in-range report. While it is still 0, OnDragCB never seeks and
    /// OnHover shows no cursor time.
    /// </summary>
    private float movieLength_;
    private Vector3[] mDivect = new Vector3[4];
    // Use this for initialization
    public void Awake() {
        isMovieEnd = false;
        cursor_.SetActive(false);
        movSlider.gameObject.SetActive(false);
        // The cursor and its parent are switched together throughout, since the cursor only shows
        // while its parent is active.
        cursor_.transform.parent.gameObject.SetActive(false);
        mainCamera_ = VrInterface.GetMainCamera();
        NotificationCenter.GetInstance().AddObsever(RecvMsgEventCode.EVENT_PLAY_MOVIE_END, MovieEnd);

        if (null != liveTime)
        {
            liveTime.rectTransform.localPosition = new Vector3(liveTime.rectTransform.localPosition.x, liveTime.rectTransform.localPosition.y,
            liveTime.rectTransform.localPosition.z);
            }

        // Both observers added in Awake are removed again in OnDestroy.
        NotificationCenter.GetInstance().AddObsever(ProtoMsg.MsgCode.NORMAL_INVITAION, ResetUIView);
    }

    //设置mIMOV影片内容
    private void ResetUIView(object msg)
    {
        // Live sources show a ticking wall clock in place of the slider and its background.
        if (MovieMgr.getSingleton().CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
        {
            TimeCb();
            slider.gameObject.SetActive(false);
            liveTime.gameObject.SetActive(true);
            bgTransform.gameObject.SetActive(false);
        } else
        {
            slider.gameObject.SetActive(true);
            liveTime.gameObject.SetActive(false);
            bgTransform.gameObject.SetActive(true);

            if (MovieMgr.Instance.GetIsTrySee())
            {
                currentTime.text = TimeForMatMode(GetMovieTime(MovieMgr.Instance.SeeTime));
                // In trial mode the total is SeeTime divided by GetTrySeeTime, the playable
                // fraction that OnOK and OnHover also compare against. With a fraction of 0.5 and
                // SeeTime 30000, this gives 60000 counts, shown as "10:00".
                float j = MovieMgr.Instance.SeeTime / MovieMgr.Instance.GetTrySeeTime();
                totalTime.text = TimeForMatMode(GetMovieTime((long)j));
            }
        }
        // Progress reports reach SetCurrentProgress only once this has run.
        NotificationCenter.GetInstance().AddObsever(RecvMsgEventCode.EVENT_MOVIE_CURPLAY_INFORM, SetCurrentProgress);
    }

    /// <summary>
    /// Peels off hours, minutes and seconds by division and remainder: 372500 gives hour 1, leaving
    /// 12500, then minute 2, leaving 500, then second 5. Any remainder below 100 is dropped.
    /// </summary>
    public static void GetTime(long count, out int hour,out int minute,out int second)
	{
        long m_count = count;

        hour = (int)(m_count / CinemaProgressEx.HOUR);
        m_count -= (hour * CinemaProgressEx.HOUR);
        minute = (int)(m_count / CinemaProgressEx.MINUTE);
        m_count -= (minute * CinemaProgressEx.MINUTE);
        second = (int)(m_count / CinemaProgressEx.SECOND);
    }

    public string GetMovieTime(long count)
	{
		int outHour = 0;
		int outMinute = 0;
		int outSecond = 0;
		GetTime (count, out outHour, out outMinute, out outSecond);
		string result = string.Format ("{0:D2}", outHour) + ":" + string.Format ("{0:D2}", outMinute) + ":" + string.Format ("{0:D2}", outSecond);
		return result;
	}

    void OnDisable()
    {
        TimeManager.Instance.DetachOneFun(TimeCb);

        cursor_.SetActive(false);
        cursor_.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Writes the current wall-clock time into liveTime and re-arms itself through
    /// TimeManager.SetTime, so it repeats until OnDisable detaches it.
    /// </summary>
    private void TimeCb() {
        if (null != liveTime)
        {
            liveTime.text = "[直播时长  " + DateTime.Now.ToString("HH:mm:ss") + "]";
        }

        TimeManager.Instance.SetTime(1, TimeCb);
    }

    //拖动进度条回调函数
    public void onDragEnd()
    {
        cursor_.SetActive(false);
        cursor_.transform.parent.gameObject.SetActive(false);
    }

    //拖动进度条回调函数
    public void onDragStart()
    {
        cursor_.SetActive(true);
        cursor_.transform.parent.gameObject.SetActive(true);
    }

    public void OnHoverIn() {
        isHover = true;
        cursor_.SetActive(true);
        movSlider.gameObject.SetActive(true);
        cursor_.transform.parent.gameObject.SetActive(true);
    }

    public void OnHoverOut()
    {
        isHover = false;
        RectTransform trans = slider.transform as RectTransform;
        Rect m_rect = trans.rect;
        // Puts the handle at the left edge of the slider rect plus value times its width: with x
        // -200, width 400 and value 0.25 it lands at -100.
        slider.handleRect.localPosition = new Vector2(m_rect.x + m_rect.width * slider.value, slider.handleRect.localPosition.y);
        cursor_.SetActive(false);
        movSlider.gameObject.SetActive(false);
        cursor_.transform.parent.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Expects "current&amp;total" frame counts; parsing throws if a part is missing or not
    /// numeric.
    /// </summary>
    public void SetCurrentProgress(object msg) {
		string[] msgs = ((string)msg).Split ('&');
		int currentFrame = int.Parse (msgs[0]);

		// A jump of more than 1000 frames either way is added, with its sign, to DelayBITime:
		// going from 5000 to 7200 adds 2200.
		if(Math.Abs(currentFrame - LastFrameCurrent) > 1000) {
            MovieMgr.Instance.DelayBITime += currentFrame - LastFrameCurrent;
            Debug.LogError (" MovieMgr.Instance.DelayBITime = " + MovieMgr.Instance.DelayBITime);
		}

		// The baseline is updated before the total check below, so even ignored reports move it.
		LastFrameCurrent = currentFrame;
		float totalFrame = float.Parse (msgs[1]);
		if(totalFrame<100)
		{
			return;
		} //设置最小值，太极端值没法用

        // Fraction of the movie played, kept to its fractional part: frame 2500 of 10000 gives
        // 0.25.
        float value = currentFrame / totalFrame;
        value = value - Mathf.Floor(value);
        isMovieEnd = false;
        if (currentFrame>=0 && currentFrame < totalFrame){
            currentPos_ = value;
            movieLength_ = totalFrame;

            slider.value = currentPos_;
            // Frames are divided by 10 before formatting: 10000 frames become 1000 counts,
            // "00:00:10", shown as "00:10".
            totalTime.text = TimeForMatMode(GetMovieTime((long)(totalFrame / 10)));
             currentTime.text = TimeForMatMode(GetMovieTime((long)(currentFrame / 10)));
        }
    }

    /// <summary>
    /// Drops the hour field when it is "00" and keeps the rest, so "00:02:05" becomes "02:05" and
    /// "01:02:05" stays as it is; only the first field is checked.
    /// </summary>
    private string TimeForMatMode(string resTime)
    {
        string resstr = resTime;
        string[] strArray = resTime.Split(':');

        bool first = true;
        for (int i = 0; i < strArray.Length; i++)
        {
            if (first)
            {
                if (!strArray[0].Equals("00"))
                {
                    resstr = strArray[i] + ":";
                } else
                {
                    resstr = "";
                }
                first = false;
            }
            else
            {
                resstr = resstr + strArray[i] + ":";
            }
        }

        // Every kept field was appended with a colon, so the trailing one is cut off here.
        resstr = resstr.Substring(0, resstr.Length - 1);
        return resstr;
    }

    public void OnDrag(BaseEventData eventData)
    {
        PointerEventData ed = eventData as PointerEventData;
        slider.OnDrag(ed);
    }

    public void OnDragCB()
    {
        if (movieLength_ <= 0) return;
        float value = slider.value;
        // Seeks only when the drag covers at least 2000 frames and the movie has not ended. With
        // 100000 frames, moving from 0.30 to 0.31 is 1000 frames and is ignored, while 0.30 to
        // 0.33 is 3000 frames and seeks.
        if (Math.Abs(value - currentPos_) * movieLength_ >= 2000 && !isMovieEnd)
        {
            CinemaPlayer.Instance.SetProgress(value);
        }
    }

    private void MovieEnd(object msg)
    {
        Debug.Log("CinemaProgressEx MovieEnd::movieEnd");
        isMovieEnd = true;
        slider.value = 0;
        currentTime.text = TimeForMatMode(GetMovieTime((long)(0)));
        // The hover cursor's "Time" label is reset too, and the jump baseline returns to 0.
        cursor_.transform.FindChild("Time").GetComponent<Text>().text = TimeForMatMode(GetMovieTime((long)(0)));
        LastFrameCurrent = 0;
    }

    public void OnOK(BaseEventData bed)
    {
        PointerEventData ped = bed as PointerEventData;
        RectTransform rt = bgTransform as RectTransform;

        // The camera is taken from the dragged object and used for both hit tests; clicks outside
        // bgTransform are ignored.
        mainCamera_ = ped.pointerDrag.GetComponent<Camera>();
        bool success = RectTransformUtility.RectangleContainsScreenPoint(rt, ped.position, mainCamera_);

        if(!success) return;

        Vector2 point;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, ped.position, mainCamera_, out point))
        {
            return;
        }

        Rect m_rect = rt.rect;

        // In trial mode, clicks at or past the playable fraction are ignored: with a fraction of
        // 0.3, a click at 0.5 returns here.
        if (MovieMgr.Instance.GetIsTrySee() && (point.x - m_rect.x) / m_rect.width >= MovieMgr.Instance.GetTrySeeTime())
        {
            return;
        }

		movSlider.gameObject.SetActive(true);
		cursor_.transform.parent.gameObject.SetActive(true);

        // Position across the background as 0 to 1: with rect x -200 and width 400, a local x of 0
        // gives 0.5.
        float count = (point.x - m_rect.x) / m_rect.width;
        slider.value = count;

        // Stops any hold left from an earlier click so only the latest value is held; stopping by
        // name matches the start by name below.
        StopCoroutine("SetSliderNum");

        StartCoroutine("SetSliderNum", count);

        CinemaPlayer.Instance.SetProgress(count);
    }

    /// <summary>
    /// Holds the slider at the clicked value for one second so that stale progress reports do not
    /// pull it back, then posts the play request.
    /// </summary>
    IEnumerator SetSliderNum(float valueSlider)
    {
        float starttime = Time.time;

        while (Time.time - starttime < 1)
        {
            slider.value = valueSlider;
            // Yielding a plain value resumes on the next frame, so the slider is reasserted every
            // frame for one second.
            yield return 2;
        }

        NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PLAY);
    }

    /// <summary>
    /// Previews a position without seeking: movSlider follows the pointer and the cursor's "Time"
    /// label shows the time under it. The event camera is used when one is present, otherwise the
    /// last camera stored.
    /// </summary>
    public void OnHover(PointerEventData eventData)
    {
               
        RectTransform rt = bgTransform as RectTransform;

        Camera eventCamera = eventData.enterEventCamera;
        if (eventCamera != null)
        {
            mainCamera_ = eventCamera;
        }
        bool success = RectTransformUtility.RectangleContainsScreenPoint(rt, eventData.position, mainCamera_);

        if (!success) return;

        Vector2 point;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, mainCamera_, out point))
        {
            return;
        } 
        Rect m_rect = rt.rect;

        if (MovieMgr.Instance.GetIsTrySee() && (point.x - m_rect.x) / m_rect.width >= MovieMgr.Instance.GetTrySeeTime())
        {
            return;
        }

		movSlider.gameObject.SetActive(true);
		cursor_.transform.parent.gameObject.SetActive(true);

        float count =  (point.x - m_rect.x) / m_rect.width ;
        movSlider.value = count;

        if (movieLength_ <= 0) return;

        if (cursor_.activeSelf)
            cursor_.transform.FindChild("Time").GetComponent<Text>().text = TimeForMatMode(GetMovieTime((long)(movieLength_ * count / 10)));
    }

    void OnEnable()
    {
        ResetUIView(0);
    }

	public void OnDestroy(){
        NotificationCenter.GetInstance().RemoveObsever(RecvMsgEventCode.EVENT_PLAY_MOVIE_END, MovieEnd);
        NotificationCenter.GetInstance().RemoveObsever(ProtoMsg.MsgCode.NORMAL_INVITAION, ResetUIView);
        NotificationCenter.GetInstance().RemoveObsever(RecvMsgEventCode.EVENT_MOVIE_CURPLAY_INFORM, SetCurrentProgress);
	}
}
#endregion
