/*
 * Behavior whose Eval does nothing, leaving the camera unchanged.
 */
using UnityEngine;
using SoccerVR;

namespace SoccerVR
{
    public class GoToVIPBehavior : Behavior
    {
        override public void Eval()
        {

        }
    }
}
