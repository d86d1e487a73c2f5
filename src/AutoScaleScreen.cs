/*
 * Resizes and moves its object whenever a screen-rotation notification arrives. Awake subscribes
 * and records the starting position, ReScaleScreen turns the message's width and height into a
 * scale and a depth, and OnDestroy unsubscribes.
 */
using UnityEngine;

//自动放缩屏幕脚本
public class AutoScaleScreen : MonoBehaviour
{
    Vector3 initPos;
    // Use this for initialization
    void Awake()
    {
        NotificationCenter.GetInstance().AddObsever((ushort)NotificationEventID.SCREEN_ROTATION, ReScaleScreen);
        initPos = transform.position;
    }

    /// <summary>
    /// The message must be a string of the form "width&amp;height". A missing '&amp;' or a
    /// non-numeric part makes the parse calls throw.
    /// </summary>
    void ReScaleScreen(object msg)
    {
        string[] set = ((string)msg).Split(new char[1] { '&' });
        int width = int.Parse(set[0]);
        int hight = int.Parse(set[1]);
        Debug.Log("ReScaleScreen" + width + "hight" + hight);

        // Requiring both sides above 1 keeps the divisions below away from zero.
        if (width > 1 && hight > 1)
        {
            // Example for 1080 by 1920: rate_w 1, rate_h about 1.78, init_rate 1.8. That gives an
            // x scale of about 66.7 and a y scale of about 118.5, with z left at initPos.z.
            float rate_w = width / 1080f;
            float rate_h = (float)hight / width;
            float init_rate = width / 600.0f;
            transform.localScale = new Vector3(120.0f / init_rate, (120.0f / init_rate) * rate_h, transform.localScale.z);
            transform.localPosition = new Vector3(initPos.x, initPos.y, initPos.z / rate_w);
        }

    }

    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever((ushort)NotificationEventID.SCREEN_ROTATION, ReScaleScreen);

    }
}
