/*
 * When evaluated, moves the current scene's football camera to the Public slot.
 */
using SoccerVR;

namespace SoccerVR
{
    public class GoToPublicBehavior : Behavior
    {
        public override void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.Public);
        }
    }
}
