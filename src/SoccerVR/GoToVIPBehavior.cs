using use_R;
using UnityEngine;
using SoccerVR;
using UnityEngine.Video;

namespace SoccerVR
{
    public class GoToVIPBehavior : Behavior
    {
        override public void Eval()
        {

        }
    }
}
