/*
 * Turns this object to follow only the head's yaw, updating every second frame, and only in pano
 * or semisphere space mode. Media prepare schedules tracking off after 0.1 s. Media resume
 * schedules it on after 0.1 s when tracking is not already on, as the comment in StartTrack
 * describes.
 */
using UnityEngine;

public class CinemaTrackUI : MonoBehaviour
{
    private bool isAllowTrack;  // 是否允许跟踪
    private GameObject head;
    /// <summary>
    /// Used as smoothing × 3, so the lerp factor is deltaTime × 6: about 0.1 per updated frame at
    /// 60 fps.
    /// </summary>
    private float smoothing = 2f;
    void Start()
    {

        isAllowTrack = false;
        head = RallaLia.VrInterface.GetHead();
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MEDIA_PREPARED, StopTrack);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_MEDIA_RESUMED, StartTrack);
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

    void StartTrack(object msg)
    {
        // Resume only cancels a pending stop when already tracking, and is ignored when the space
        // mode is neither pano nor semisphere. In those modes isAllowTrack stays false.
        if (isAllowTrack && (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode == SpaceMode.SM_Pano
            || SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode == SpaceMode.SM_SEMISPHERE))
            TimeManager.Instance.DetachOneFun(OnTimerEnd);
        if (isAllowTrack || (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode != SpaceMode.SM_Pano 
            && SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode != SpaceMode.SM_SEMISPHERE))
            return;

        // Reached only when not tracking in pano or semisphere mode: any pending stop is cancelled
        // before the start timer is armed.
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

    void LateUpdate()
    {
        if (!isAllowTrack)
            return;

        // Even frames only, so the head is sampled at half the frame rate.
        if (Time.frameCount % 2 == 0)
        {
            Vector3 ro = head.transform.rotation.eulerAngles;
            // Zeroing pitch and roll keeps the object upright and turns it about the vertical axis
            // only.
            ro.x = ro.z = 0;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(ro), Time.deltaTime * smoothing * 3);
        }
    }

    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_PREPARED, StopTrack);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_MEDIA_RESUMED, StartTrack);
        TimeManager.Instance.DetachOneFun(OnTimerEnd);
    }

}
