/*
 * When evaluated, switches the current scene's football camera slot to ArmRight.
 */
using SoccerVR;

namespace SoccerVR
{
    public class GoToArmRightCamBehavior : Behavior
    {
        override public void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.ArmRight);
        }
    }
}
