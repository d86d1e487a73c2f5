/*
 * UI view whose transitions slide its RectTransform between the position captured in Init and a
 * point fMoveDistance further along trans.forward. When the object has a CanvasGroup, pausing and
 * resuming also fade it and toggle blocksRaycasts. In that case the object is never deactivated
 * and OnPauseDone and OnResumeDone are not called. Exiting slides out and destroys the object, or
 * destroys it at once if it is already in the background.
 */
using DG.Tweening;
using UnityEngine;

namespace RallaLia.UI
{
    public class UITransitionView : UIView
    {
        public float fInDuration = 3;
        public float fOutDuration = 0.1f;
        public float fMoveDistance = 10f; 
        private Vector3 posShow;
        private Vector3 posHide;
        private RectTransform trans;

        public virtual void Init()
        {
            trans = GetComponent<RectTransform>();
            posShow = trans.anchoredPosition3D;
            // The position is captured from wherever the view sits when Init runs. For example,
            // with forward (0,0,1) and distance 10, posHide is 10 units beyond posShow on z.
            posHide = trans.anchoredPosition3D + trans.forward * fMoveDistance;
        }
        public virtual void Start()
        {
            // Init runs here only if OnEnter has not run it already.
            if (trans == null)
                Init();
        }
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            Init();
            // From() starts the view at posHide and moves it to its current position over
            // fInDuration, which defaults to 3 seconds.
            Tweener t = DOTween.To(() => trans.anchoredPosition3D, x => trans.anchoredPosition3D = x, posHide, fInDuration).From();
            t.OnComplete(OnEnterDone);
        }

        public virtual void OnEnterDone()
        {

        }

        public override void OnExit(BaseContext context)
        {
            if (!InBackground)
            {
                Tweener t = DOTween.To(() => trans.anchoredPosition3D, x => trans.anchoredPosition3D = x, posHide, fOutDuration);
                t.OnComplete(OnExitDone);
            }
            else
            {
                OnExitDone();
            }
            base.OnExit(context);
        }

        public virtual void OnExitDone()
        {
            Destroy(gameObject);
        }

        //退到背景
        public override void OnPause(BaseContext context)
        {
            Tweener t = DOTween.To(() => trans.anchoredPosition3D, x => trans.anchoredPosition3D = x, posHide, fOutDuration);
            CanvasGroup canvasGroup;
            // The assignment inside the condition relies on Unity's conversion of a component to
            // bool, which is true only when a CanvasGroup exists.
            if (canvasGroup = GetComponent<CanvasGroup>())
            {
                canvasGroup.DOFade(0, fOutDuration);
                canvasGroup.blocksRaycasts = false;
            }
            else
            {
                // Only views without a CanvasGroup are deactivated after sliding out.
                t.OnComplete(OnPauseDone);
            }
            base.OnPause(context);
        }

        public virtual void OnPauseDone()
        {
            gameObject.SetActive(false);
        }

        //从背景返回
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            gameObject.SetActive(true);
            Tweener t = DOTween.To(() => trans.anchoredPosition3D, x => trans.anchoredPosition3D = x, posShow, fInDuration);
            CanvasGroup canvasGroup;
            if (canvasGroup = GetComponent<CanvasGroup>())
            {
                canvasGroup.DOFade(1, fOutDuration);
                canvasGroup.blocksRaycasts = true;
            }
            else
            {
                // Only views without a CanvasGroup get the OnResumeDone callback.
                t.OnComplete(OnResumeDone);
            }
        }

        public virtual void OnResumeDone()
        {

        }
    }
}
