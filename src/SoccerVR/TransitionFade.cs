/*
 * Makes its own Canvas and CanvasGroup on Awake, starting transparent. TransitIn and TransitOut
 * run one coroutine that moves the group's alpha from its current value to 1 or 0 over a duration.
 * The object can be kept across scene loads or destroyed through the transition interface.
 */
using System.Collections;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Fades a screen-covering canvas group in and out.
    /// </summary>
    public class TransitionFade : MonoBehaviour, ITransition
    {
        private CanvasGroup group;

        void Awake()
        {
            gameObject.AddComponent<Canvas>();
            group = gameObject.AddComponent<CanvasGroup>();
            group.alpha = 0f;
        }

        public IEnumerator TransitIn(float duration)
        {
            return Fade(1f, duration);
        }

        public IEnumerator TransitOut(float duration)
        {
            return Fade(0f, duration);
        }

        private IEnumerator Fade(float target, float duration)
        {
            float start = group.alpha;
            // Starting from the current alpha lets a fade reverse midway; a duration of zero or
            // less skips the loop and sets the target at once.
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                group.alpha = Mathf.Lerp(start, target, t / duration);
                yield return null;
            }
            group.alpha = target;
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void DontDestroyOnLoad()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
