/*
 * Holds yield instructions that coroutines share, so the same instance is reused instead of
 * allocated each time.
 */
using UnityEngine;

namespace SoccerVR
{
    public class WaitExtension
    {
        public static WaitForSeconds Wait1Second = new WaitForSeconds(1);
        public static WaitForEndOfFrame WaitForEndOfFrame = new WaitForEndOfFrame();
        public static WaitForSeconds Wait3Seconds = new WaitForSeconds(3);
    }
}
