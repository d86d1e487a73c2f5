/*
 * When evaluated, moves the current scene's football camera to the Studio slot.
 */
using SoccerVR;

namespace SoccerVR
{
    public class GoToStudioBehavior : Behavior
    {
        override public void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.Studio);
        }
    }
}
