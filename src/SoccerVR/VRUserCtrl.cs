using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// The user's reset (recentre) and return buttons, which each scene shows or hides.
    /// </summary>
    public class VRUserCtrl : MonoBehaviour
    {
        public GameObject ResetButton;
        public GameObject ReturnButton;

        public bool ResetActive { get; private set; }
        public bool ReturnActive { get; private set; }

        public void SetResetActive(bool active)
        {
            ResetActive = active;
            if (ResetButton)
                ResetButton.SetActive(active);
        }

        public void SetReturnActive(bool active)
        {
            ReturnActive = active;
            if (ReturnButton)
                ReturnButton.SetActive(active);
        }
    }
}
