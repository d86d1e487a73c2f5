/*
 * UI trigger tied to one camera slot. Init hides it when the current scene has no such slot.
 * Hovering plays and stops a sprite animation, and a click passes the trigger itself to
 * clickEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

namespace SoccerVR
{
    public class ChannelTrigger : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        VisualBackgroundType cameraSlot;
        [SerializeField]
        SpriteAnimation anim;
        [SerializeField]
        Image targetSprite;
        /// <summary>
        /// Receives the clicked trigger, so one handler can serve many triggers and read
        /// CameraSlot.
        /// </summary>
        public Action<ChannelTrigger> clickEvent;

        public VisualBackgroundType CameraSlot
        {
            get
            {
                return cameraSlot;
            }
        }

        /// <summary>
        /// 判断是否存在该类型的摄像机，不存在则隐藏出发器
        /// </summary>
        public void Init()
        {
            var hasSlot = SceneManager.CurScene.Get<FootballCameraSlot>().ExistSlots(cameraSlot);
            gameObject.SetActive(hasSlot);
        }

        public void ChangeStateSprite(Sprite s)
        {
            // Uses overrideSprite, so the Image's own sprite stays assigned underneath.
            targetSprite.overrideSprite = s;
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            if (clickEvent != null)
            {
                clickEvent(this);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            anim.Play();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            anim.Stop();
        }
    }
}
