/*
 * Behavior that, when evaluated, switches the football camera slot to SlideCamera.
 */
using SoccerVR;


namespace SoccerVR
{
    public class GoToSlideCameraBehavior : Behavior
    {
        override public void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.SlideCamera);
        }
    }
}
