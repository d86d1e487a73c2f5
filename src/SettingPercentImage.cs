/*
 * One segment of a percentage bar. The selected image follows State, and the transition image
 * appears while the pointer hovers and hides on exit or click. Each pointer event is forwarded to
 * the owner with this GameObject, so the owner can read the segment's sibling index.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingPercentImage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public enum ImageState
    {
        UnSelected,
        Selected,
    }

    [SerializeField]
    private Image selected;
    [SerializeField]
    private Image unselected;
    [SerializeField]
    private Image transition;
    private ImageState state = ImageState.UnSelected;
    public Action<GameObject> enterAction;
    public Action<GameObject> exitAction;
    public Action<GameObject> clickAction;
    public ImageState State { get { return state; } }
    public void SetState(ImageState st)
    {
        state = st;
        // Only the selected image is toggled here; the other images are left as they are.
        selected.gameObject.SetActive(st == ImageState.Selected);
    }

    public void SetTransitionEnable(bool enable)
    {
        transition.gameObject.SetActive(enable);
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        transition.gameObject.SetActive(true);
        if (enterAction != null)
            enterAction(gameObject);
    }

  
    public void OnPointerExit(PointerEventData eventData)
    {
        transition.gameObject.SetActive(false);
        if (exitAction != null)
            exitAction(gameObject);
    }

   
    public void OnPointerClick(PointerEventData eventData)
    {
        transition.gameObject.SetActive(false);
        if (clickAction != null)
            clickAction(gameObject);
    }
}
