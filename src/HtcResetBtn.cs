/*
 * Recenters the VR view when the assigned button is clicked and, each frame, turns to follow the
 * head's yaw with a fixed 32-degree pitch and no roll.
 */
using UnityEngine;
using UnityEngine.UI;
using RallaLia;

public class HtcResetBtn : MonoBehaviour
{
    public Button m_resetBtn;
    // Use this for initialization
    void Awake()
    {
        if (m_resetBtn != null)
        {
            m_resetBtn.onClick.AddListener(Reset);
        }
    }

    void Reset()
    {
        VrInterface.Recenter();
    }

    void Update()
    {
        this.transform.rotation = Quaternion.Euler(32, VrInterface.GetHeadRotation().eulerAngles.y, 0);
    }
}
