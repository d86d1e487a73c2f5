/*
 * Checks head roll each frame and posts the global back notification when the roll is strictly
 * between 30 and 40 degrees. It then ignores the gesture for two real-time seconds. A roll of 35
 * at time 10 posts once, and detection resumes only after time 12.
 */
using UnityEngine;

public class RotateGesture : Singleton<RotateGesture> {


    public bool activeDetect = true;  
    public void Start()
    {
        activeDetect = true;    
    }
    private float rollThreshold = 30f;
    private float rollEdge = 40f;
    private float curRollAngle = 0f;
    float lastTime = 0;
    public void Update()
    {
        if (Time.realtimeSinceStartup - lastTime > 2)
        {
            activeDetect = true;
        }

        if (activeDetect)
        { 
            Quaternion curHeadRotation = RallaLia.VrInterface.GetHeadRotation();
            curRollAngle = curHeadRotation.eulerAngles.z;
            if (curRollAngle > rollThreshold && curRollAngle < rollEdge)
            {
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.GLOBAL_ONBACK, null);
                lastTime = Time.realtimeSinceStartup;
                activeDetect = false;
            }
        }
        
    }
}
