/*
 * When evaluated, switches the current scene's football camera slot to AlternativeRight.
 */
using SoccerVR;


namespace SoccerVR
{
    public class GoToAlternativeRightBehavior : Behavior
    {
        override public void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.AlternativeRight);
        }
    }
}
