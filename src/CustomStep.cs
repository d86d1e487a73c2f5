/*
 * One cell of a stepped slider: an Image whose sprite follows a three-state value, with pointer
 * enter, exit and click passed on to delegates that the owning slider assigns. Init must run
 * before SetState, since it fetches the Image that SetState writes to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class CustomStep : MonoBehaviour
{
    private Image target;

    public Sprite selectSprite; 
    public Sprite normalSprite; 
    public Sprite transitionSprite;

    public enum CustomStepState
    {
        Normal,
        Transition,
        Select
    }
    private CustomStepState state = CustomStepState.Normal;

    private EventTrigger eventTrgger;
    
    public delegate void OnPointEnter(CustomStep o);
    public delegate void OnPointerOut(CustomStep o);
    public delegate void OnClick(CustomStep o);

    public OnPointEnter onPointEnter; 
    public OnPointerOut onPointerOut;
    public OnClick onClick;

    /// <summary>
    /// Adds a new EventTrigger on each call, so it is meant to run once per step. Each entry's
    /// lambda reads its delegate field only when the event fires, so the delegates may be assigned
    /// after Init but must be set before the pointer reaches the step.
    /// </summary>
    public void Init()
    {
        target = gameObject.GetComponent<Image>();

        eventTrgger = gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry downEntry = new EventTrigger.Entry();
        downEntry.eventID = EventTriggerType.PointerEnter;
        downEntry.callback = new EventTrigger.TriggerEvent();
        downEntry.callback.AddListener((eventDara) => { onPointEnter(this); });
        EventTrigger.Entry upEntry = new EventTrigger.Entry();
        upEntry.eventID = EventTriggerType.PointerExit;
        upEntry.callback = new EventTrigger.TriggerEvent();
        upEntry.callback.AddListener((eventDara) => { onPointerOut(this); });

        EventTrigger.Entry triggerEntry = new EventTrigger.Entry();
        triggerEntry.eventID = EventTriggerType.PointerClick;
        triggerEntry.callback = new EventTrigger.TriggerEvent();
        triggerEntry.callback.AddListener((eventDara) => { onClick(this); });

        eventTrgger.triggers.Add(triggerEntry);
        eventTrgger.triggers.Add(upEntry);
        eventTrgger.triggers.Add(downEntry);

    }
    public CustomStepState State
    {
        get
        {
            return state;
        }
    }
    public void SetState(CustomStepState st)
    {
        // Setting the current state again does nothing, so repeated calls from the slider cause no
        // sprite change.
        if (st == state)
            return;

        state = st;
        if (state == CustomStepState.Normal)
        {
            target.sprite = normalSprite;
        }
        else if( state == CustomStepState.Transition)
        {
            target.sprite = transitionSprite;
        }
        else
        {
            target.sprite = selectSprite;
        }
    }
}
