// Stand-in for Google VR: the head of the camera rig, turned by the head pose; its children are the eye cameras.
using UnityEngine;

public class GvrHead : MonoBehaviour
{
    void Update()
    {
        if (GvrViewer.Instance != null) transform.localRotation = GvrViewer.Instance.HeadPose.Orientation;
    }
}
