/*
 * Rotates this object toward the VR head's orientation while tracking is allowed, copying pitch
 * and yaw but keeping its own roll. Media notifications switch tracking: resume enables it after a
 * 0.1 s timer, prepare disables it after 0.1 s, and stop disables it at once. Each handler cancels
 * the opposite pending timer, so the latest event wins.
 */
using UnityEngine;

public class CinemaSpaceTrackUIEx : MonoBehaviour
{
    private bool isAllowTrack;  // 是否允许跟踪
    private GameObject head;
    private Transform parentHead;
    /// <summary>
    /// The lerp factor per frame is deltaTime × 20: about 0.33 at 60 fps. At 20 fps or lower it
    /// reaches 1, and the rotation snaps straight to the target.
    /// </summary>
    private float smoothing = 20f;
    void Awake()
    {
        isAllowTrack = false;
        parentHead = transform.parent;
    }

    void Start () {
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

    void StopTrackImmediate(object msg)
    {
        TimeManager.Instance.DetachOneFun(OnTimerEnd);
        isAllowTrack = false;
    }

    /// <summary>
    /// Sets the flag directly, bypassing the timers; a timer still pending can overwrite it later.
    /// </summary>
    public void SetIsAllowTrack(bool pIsAllowTrack)
    {
        isAllowTrack = pIsAllowTrack;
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

    void LateUpdate () {

        if (!isAllowTrack)
            return;
        Vector3 ro = head.transform.rotation.eulerAngles;
        ro.z = transform.eulerAngles.z;
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(ro), Time.deltaTime * smoothing);
    }

    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_PREPARED, StopTrack);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_RESUMED, StartTrack);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_STOP, StopTrackImmediate);
        TimeManager.Instance.DetachOneFun(OnTimerEnd);
    }
}
