/*
 * Behavior that, when evaluated, switches the football camera slot to Spidercam.
 */
using SoccerVR;

namespace SoccerVR
{
    public class GoToSpidercamBehavior : Behavior
    {
        override public void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.Spidercam);
        }
    }
}
