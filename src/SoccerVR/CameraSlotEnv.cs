using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// The football scene's anchors for the picture-in-picture screens of the VIP camera slots.
    /// </summary>
    public class CameraSlotEnv : MonoBehaviour
    {
        public GameObject VIP_YaoBi;
        public GameObject VIP_DianTu;
        public GameObject VIP_FeiMao;
    }
}
