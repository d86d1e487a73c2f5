/*
 * Sets a CanvasGroup's opacity from the object's local depth, or to full, and fades it out with
 * DOTween before running a callback.
 */
using DG.Tweening;
using UnityEngine;

namespace RallaLia.Danmaku
{
    public class UINotifyAlpha : MonoBehaviour
    {
        public float nearFadeDistance { get; set; }
        public float farFadeDistance { get; set; }
        public float nearFadeAlpha { get; set; }
        public float farFadeAlpha { get; set; }

        CanvasGroup canvasGroup;

        void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        public void ChangeAlpha(bool byDistance)
        {
            float targetAlpha = 1.0f;
            if (byDistance)
            {
                // Clamps local z into the fade range, then lerps: near 2, far 10 and alphas 1 and
                // 0.2 at z 6 give t 0.5 and alpha 0.6.
                float targetDistance = Mathf.Min(farFadeDistance, Mathf.Max(nearFadeDistance, transform.localPosition.z));
                float t = (targetDistance - nearFadeDistance) / (farFadeDistance - nearFadeDistance);
                targetAlpha = Mathf.Lerp(nearFadeAlpha, farFadeAlpha, t);
            }
            canvasGroup.alpha = targetAlpha;
        }

        public void DOFadeOut(float elapsed, TweenCallback action)
        {
            canvasGroup.DOFade(0, elapsed).OnComplete(delegate () { action(); });
        }
    }
}
