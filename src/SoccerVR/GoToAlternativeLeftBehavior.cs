/*
 * When evaluated, switches the current scene's football camera slot to AlternativeLeft.
 */
using SoccerVR;


namespace SoccerVR
{
    public class GoToAlternativeLeftBehavior : Behavior
    {
        override public void Eval()
        {
            var fbCamSlot = SceneManager.CurScene.Get<FootballCameraSlot>();
            fbCamSlot.SwithSlot(VisualBackgroundType.AlternativeLeft);
        }
    }
}
