/*
 * Behavior with an empty Eval; switching to Spidercam is done by GoToSpidercamBehavior.
 */
using UnityEngine;

namespace SoccerVR
{
    public class SpidercamBehavior : Behavior
    {
        override public void Eval()
        {
        }
    }
}
