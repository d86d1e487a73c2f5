/*
 * Tweens a target RectTransform to a configured scale over 0.2 seconds when the pointer enters
 * this object, and back to unit scale when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Button缩放效果，该脚本挂载在父级上，但不添加image组件，因为不影响父级视觉效果
/// </summary>
public class ButtonScaleEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public Vector3 endValue; //希望达到的值
    public RectTransform scaleObject;   //希望变化的物体

    public void OnPointerEnter(PointerEventData eventData)
    {
        scaleObject.DOScale(endValue, 0.2f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        scaleObject.DOScale(1f, 0.2f);
    }
}
