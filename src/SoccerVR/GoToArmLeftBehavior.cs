/*
 * When evaluated, moves the current scene's football camera to the ArmLeft slot.
 */
using SoccerVR;


namespace SoccerVR
{
    public class GoToArmLeftBehavior : Behavior
    {
        override public void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.ArmLeft);
        }
    }
}
