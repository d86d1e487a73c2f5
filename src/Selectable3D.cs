/*
 * A 3D button that plays animator triggers for its selected state and broadcasts its msg through a
 * UIManager whenever it becomes selected. With a group, pointer entry asks the group to select it,
 * giving radio-button behavior; without one, pointer entry toggles it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Selectable3D : MonoBehaviour, IPointerEnterHandler
{
    public bool IsSelected
    {
        get { return isSelected; }
    }
    [SerializeField]
    private SelectableGroup group;
    [SerializeField]
    private bool isSelected=false;
    private Animator animator;

    public string NormalTrigger = "Normal";
    public string PressedTrigger = "Pressed";
    public string DisableTrigger = "Disabled";
    public string HighlightedTrigger = "Highlighted";

    public SoccerVR.UIManager boardCaster;
    public SoccerVR.WindowMsgDef msg;

    private void Awake()
    {
        if (group)
        {
            // Registering in Awake lets the group count its members in its own Start.
            group.AddToGroup(this);
        }
        animator = gameObject.GetComponent<Animator>();
        if (!boardCaster)
        {
            // Falls back to the first UIManager in the scene when none is assigned.
            boardCaster = FindObjectOfType<SoccerVR.UIManager>();
        }
    }

    private void OnEnable()
    {
        // Replays the matching trigger on enable so the animator shows the stored state after the
        // object was inactive.
        if (isSelected)
        {
            if(animator)
                animator.SetTrigger(PressedTrigger);
        }
        else
        {
            if (animator)
                animator.SetTrigger(NormalTrigger);
        }
    }

    public void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        if(isSelected)
        {
            if(boardCaster)
            {
                // The broadcast happens on every call with true, even if the button was already
                // selected.
                boardCaster.BroadcastWindowMessage((int)msg);
            }

            if (animator)
            {
                animator.SetTrigger(PressedTrigger);
            }
        }
        else
        {
            if(animator)
                animator.SetTrigger(NormalTrigger);
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (group)
        {
            // Entering a member that is already selected does nothing, so its message is not sent
            // again.
            if (!isSelected)
            {
                group.DisposeGroup(this);
            }
        }else
        {
            SetSelected(!isSelected);
        }
    }
}
