/*
 * Follows the head's yaw in the same way as CinemaTrackUI but without a space-mode check. Resume
 * enables tracking after 0.1 s, prepare disables it after 0.1 s, and stop disables it at once.
 * Each handler cancels the opposite pending timer.
 */
using UnityEngine;

public class CinemaTrackUIEx:MonoBehaviour {
    private bool isAllowTrack;  // 是否允许跟踪
    private GameObject head;
    private float smoothing = 2f;
    // Use this for initialization
    void Start () {
        isAllowTrack = false;
        head = RallaLia.VrInterface.GetHead();
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MEDIA_PREPARED, StopTrack);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MEDIA_RESUMED, StartTrack);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MEDIA_STOP, StopTrackImmediate);
    }

    void StopTrack(object msg)
    {
        TimeManager.Instance.DetachOneFun(OnTimerStart);
        TimeManager.Instance.SetTime(0.1f, OnTimerEnd);
    }

    /// <summary>
    /// Also cancels a pending stop timer, since the flag is cleared here anyway.
    /// </summary>
    void StopTrackImmediate(object msg)
    {
        TimeManager.Instance.DetachOneFun(OnTimerEnd);
        isAllowTrack = false;
    }

    void StartTrack(object msg)
    {
        TimeManager.Instance.DetachOneFun(OnTimerEnd);
        TimeManager.Instance.SetTime(0.1f, OnTimerStart);
    }

    void OnTimerEnd()
    {
        isAllowTrack = false;
    }

    void OnTimerStart()
    {
        isAllowTrack = true;
    }

    // Update is called once per frame
    void LateUpdate () {

        // Updates only on even frames, with a lerp factor of deltaTime × smoothing × 3 = deltaTime
        // × 6 (about 0.1 at 60 fps). Pitch and roll are zeroed, so only yaw follows the head.
        if (isAllowTrack && Time.frameCount % 2 == 0)
        {
            Vector3 ro = head.transform.rotation.eulerAngles;
            ro.x = ro.z = 0;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(ro), Time.deltaTime * smoothing * 3);
        }
    }

    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_PREPARED, StopTrack);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_RESUMED, StartTrack);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_STOP, StopTrackImmediate);
        // Removes all three observers so no notification reaches the destroyed object.
        TimeManager.Instance.DetachOneFun(OnTimerEnd);
    }
}
