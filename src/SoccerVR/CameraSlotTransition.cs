/*
 * Fades the view whenever the camera slot changes, but not on the first assignment, when there is
 * no previous slot. One fade transition object is kept and reused, and a transition of any other
 * kind is destroyed before it is replaced.
 */
using System.Collections;
using System.Collections.Generic;
namespace SoccerVR
{
    public class CameraSlotTransition : CameraSlotSwitchHandler
    {
        ITransition transtion = null;
        protected override void HandleCameraSlot(CameraSlot lst, CameraSlot cur)
        {
            if (lst == null)
                return;
            StartCoroutine(UseFadeTranstion(0.5f));
        }

        IEnumerator UseFadeTranstion(float time)
        {
            if (transtion != null && !(transtion is TransitionFade))
            {
                transtion.DestroySelf();
                transtion = null;
            }
            if (transtion == null)
            {
                transtion = TransitionFactory.CreateTransition("TransitionFade");
            }
            yield return transtion.TransitIn(time);
            // Yielding a plain number waits one frame between fading in and fading out.
            yield return 1;
            yield return transtion.TransitOut(time);
        }
    }
}
