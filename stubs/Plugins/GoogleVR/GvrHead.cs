// Stand-in for Google VR: the head of the camera rig, whose children are the eye cameras.
using UnityEngine;

public class GvrHead : MonoBehaviour
{
}
