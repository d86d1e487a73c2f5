/*
 * Also switches to the SlideCamera slot; for "SlideCamera", the string factory creates
 * GoToSlideCameraBehavior instead.
 */
using UnityEngine;
using SoccerVR;

namespace SoccerVR
{
    public class GoToSliderCameraBehavior : Behavior
    {
        override public void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.SlideCamera);
        }
    }
}
