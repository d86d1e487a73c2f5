/*
 * UI dialog whose stack transitions fade its CanvasGroup alpha with DOTween. Entering and resuming
 * fade up to fShowAlpha; exiting and pausing fade down to fHideAlpha, after which the GameObject
 * is destroyed or deactivated. For modal contexts it posts ENABLE_MAINCANVAS_EVENT with false
 * while the dialog is shown and true when it leaves. OnEnter creates the CanvasGroup through Init,
 * so the other transitions depend on OnEnter having run first.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace RallaLia.UI
{
    public class UITransitionDialog : UIDialog
    {
        private CanvasGroup canvasGroup;
        public float fInDuration = 0.5f;
        public float fOutDuration = 0.2f;
        public float fHideAlpha = 0.1f;
        public float fShowAlpha = 1.0f;

        public virtual void Init()
        {
            canvasGroup = gameObject.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            Init();
            canvasGroup.alpha = fShowAlpha;
            // From() runs the tween from fHideAlpha to the value already set, so the alpha must be
            // set to fShowAlpha before this line.
            Tweener t2 = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, fHideAlpha, fInDuration).From();
            t2.OnComplete(OnEnterDone);
            if (context.Method == OpenMethod.OpenMethod_Modal)
            {
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_MAINCANVAS_EVENT, false);
            }
        }


        public virtual void OnEnterDone()
        {

        }

        public override void OnExit(BaseContext context)
        {
            // A dialog in the background was already faded and deactivated by OnPause. It is
            // therefore destroyed at once, with no tween and no notification.
            if (!InBackground)
            {
                Tweener t = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, fHideAlpha, fOutDuration);
                t.OnComplete(OnExitDone);
                if (context.Method == OpenMethod.OpenMethod_Modal)
                {
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_MAINCANVAS_EVENT, true);
                }
            }
            else {
                OnExitDone();
            }
            base.OnExit(context);
        }

        public virtual void OnExitDone()
        {
            // Overrides that skip the base call keep the GameObject alive.
            Destroy(gameObject);
        }

        //退到背景
        public override void OnPause(BaseContext context)
        {
            Tweener t = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, fHideAlpha, fOutDuration);
            t.OnComplete(OnPauseDone);
            if (context.Method == OpenMethod.OpenMethod_Modal)
            {
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_MAINCANVAS_EVENT, true);
            }
            base.OnPause(context);
        }

        public virtual void OnPauseDone()
        {
            // The object stays inactive until OnResume reactivates it before fading back in.
            gameObject.SetActive(false);
        }

        //从背景返回
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            gameObject.SetActive(true);
            canvasGroup.alpha = fShowAlpha;
            Tweener t = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, fHideAlpha, fInDuration).From();
            t.OnComplete(OnResumeDone);
            if (context.Method == OpenMethod.OpenMethod_Modal)
            {
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_MAINCANVAS_EVENT, false);
            }
        }


        public virtual void OnResumeDone()
        {

        }
    }
}
