/*
 * Looks up the gaze reticle once through VrInterface and caches it. Exposes whether the reticle
 * may display, plus a reference-counted way to show or hide it.
 */
using UnityEngine;

namespace RallaLia
{
    public class VRUtil
    {
        private static GameObject reticle = null;

        /// <summary>
        /// 射线UI是否允许显示，
        /// 注意：相比IsGazeControl更加严格，当areyUI设置为不显示时，就算在Laser模式下，此接口返回的也是false
        /// </summary>
        public static bool ReticleDisplayable()
        {
            // A failed lookup leaves the cache null, so the lookup is retried on the next call.
            if (reticle == null)
            {
                reticle = VrInterface.GetReticle();
            }
            if (reticle != null)
            {
                return reticle.GetComponent<RallaLia.VR.GazeReticle>().Displayable;
            }
            return false;
        }

        /// <summary>
        /// Each show adds one and each hide subtracts one, and the reticle is visible only while
        /// the count is above zero. For example, show, show, hide gives 1, so it stays shown. The
        /// count changes even when no reticle is found.
        /// </summary>
        private static int refCount = 0;
        public static void DisplayOrHideReticle(bool show)
        {
            if (show)
                refCount++;
            else
                refCount--;
            if (reticle == null)
            {
                reticle = VrInterface.GetReticle();
            }
            if (reticle != null)
            {
                reticle.GetComponent<RallaLia.VR.GazeReticle>().DisplayOrHideReticle(refCount > 0);
            }
        }
    }
}
