using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;  //Required when using Event data

namespace RallaLia.UI
{
    /// <summary>
    /// Common button handler for some standard ui
    /// Usually can be used to all ui
    /// </summary>
    public class UICommonHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public float fDuration = 0.5f;
        public float fMoveDistance = 50f;

        /// <summary>
        /// The lastest tweener action
        /// It must complete before a new highlight tween action was induced
        /// </summary>
        private Tweener curTweener = null;

        //For standard ui animator - Begin
        /// <summary>
        /// The pos normal.
        /// </summary>
        private Vector3 posNormal;
        /// <summary>
        /// The pos hightlight.
        /// </summary>
        private Vector3 posHightlight;
        /// <summary>
        /// The transform.
        /// </summary>
        private RectTransform trans;

        //For standard ui animator - End




        void Awake()
        {
            trans = GetComponent<RectTransform>();
            // Both positions are captured once in Awake. Later changes to fMoveDistance or to the
            // layout do not move them.
            posNormal = trans.anchoredPosition3D;
            // The highlight spot is fMoveDistance units along -forward from the resting spot,
            // taken in anchoredPosition units. With the default 50 and forward = (0,0,1), z drops
            // by 50.
            posHightlight = trans.anchoredPosition3D - transform.forward * fMoveDistance;
        }

        /// <summary>
        /// Raises the pointer enter event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnPointerEnter(PointerEventData eventData)
        {
            Hightlight();
        }

        /// <summary>
        /// Raises the pointer exit event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnPointerExit(PointerEventData eventData)
        {
            Normal();
        }

        /// <summary>
        /// Hightlight this instance.
        /// </summary>
        public void Hightlight()
        {
            // A new tween is refused while the previous one is still playing. If the pointer
            // leaves mid-highlight, Normal stops that tween and returns the item.
            if (curTweener != null)
                if (curTweener.IsPlaying())
                    return;

                curTweener =
                DOTween.To(() => trans.anchoredPosition3D, x => trans.anchoredPosition3D = x, posHightlight, fDuration);
        }

        /// <summary>
        /// Normal this instance.
        /// </summary>
        public void Normal()
        {
            if (curTweener != null)
            if (curTweener.IsPlaying())
                curTweener.Kill();

            curTweener =
                DOTween.To(() => trans.anchoredPosition3D, x => trans.anchoredPosition3D = x, posNormal, fDuration);
        }

    }
}
