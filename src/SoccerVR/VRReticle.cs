/*
 * A component with no members of its own; it adds no behavior.
 */
using UnityEngine;

namespace SoccerVR
{
    public class VRReticle : MonoBehaviour
    {
    }
}
