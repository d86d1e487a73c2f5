// Stand-in for Google VR: the controller on the main camera of the stereo rig.
using UnityEngine;

public class StereoController : MonoBehaviour
{
    public GvrHead Head
    {
        get { return GetComponentInParent<GvrHead>(); }
    }
}
