// Stand-in for the DOTween tweening library: the shortcut tweens on engine components.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Make(() => target.volume, x => target.volume = x, endValue, duration, target, DOTween.Lerp);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Make(() => target.alpha, x => target.alpha = x, endValue, duration, target, DOTween.Lerp);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Make(() => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration, target, DOTween.Lerp);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Make(() => target.color, x => target.color = x, endValue, duration, target, DOTween.Lerp);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return DOTween.Make(() => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration, target, DOTween.Lerp);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.position, x => target.position = x, endValue, duration, target, DOTween.Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(() => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, target, DOTween.Lerp);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(() => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration, target, DOTween.Lerp);
        }

        /// <summary>
        /// This stub has no RotateMode argument and always turns each axis the short way round,
        /// whereas DOTween's DORotate takes a mode that defaults to Fast.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, target, DOTween.LerpAngles);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, target, DOTween.LerpAngles);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.localScale, x => target.localScale = x, endValue, duration, target, DOTween.Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Make(() => target.anchoredPosition.x, x => { Vector2 p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, target, DOTween.Lerp);
        }

        /// <summary>
        /// DOTween's DOKill also takes a complete flag that sends tweens to their end first. This
        /// stub has none and kills tweens where they stand.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.ForTarget(target, t => t.m_Killed = true);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, t => t.m_Playing = false);
        }
    }
}
