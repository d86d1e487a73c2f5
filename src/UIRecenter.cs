/*
 * Turns this object to face the head's current yaw when a recenter notification arrives. Start
 * subscribes to RecenterUI only when isRencterSelf is set, and always to ControllerHomeClick.
 * OnDestroy removes both subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using RallaLia;

/// <summary>
/// VR中UI会飞出视野，需要重新定位角度。
/// </summary>
public class UIRecenter : MonoBehaviour {
    //自身属性
    public bool isRencterSelf = true;

	// Use this for initialization
	void Start () {
        if (isRencterSelf)
        {
            // With isRencterSelf off, the object ignores RecenterUI and recenters only on the
            // controller home click.
            NotificationCenter.GetInstance().AddObsever(NotificationEvent.RecenterUI, ResetOrientation);
        }
        //监听全局重新定位消息，如点击遥控器系统按钮
        NotificationCenter.GetInstance().AddObsever(NotificationEvent.ControllerHomeClick, ResetOrientation);
    }

    /// <summary>
    /// 设置当前物体的角度
    /// </summary>
    /// <param name="msg"></param>
    private void ResetOrientation(object msg)
    {        
        GameObject head = VrInterface.GetHead();
        // Uses only the head's Y angle, so the UI turns to the view direction but stays upright.
        transform.rotation = Quaternion.AngleAxis(head.transform.eulerAngles.y, Vector3.up);
    }

    public void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationEvent.RecenterUI, ResetOrientation);
        NotificationCenter.GetInstance().RemoveObsever(NotificationEvent.ControllerHomeClick, ResetOrientation);
    }
}
