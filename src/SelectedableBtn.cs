/*
 * Runs a text-and-background button that highlights on hover and stays highlighted once clicked.
 * Pointer events and the Selected property share isSelected and SetTextStatus. Nothing here clears
 * the selection except setting Selected to false, so callers must deselect other buttons
 * themselves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Guarantees the Image that every colour change looks up with GetComponent.
/// </summary>
[RequireComponent(typeof(Image))]
public class SelectedableBtn : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Color horverColor;
    /// <summary>
    /// Almost fully transparent (alpha 0.01) rather than hidden.
    /// </summary>
    public Color normalColor = new Color(1, 1, 1, 0.01f);
    public Text btnText;
    private int primeFontSize = 0;
    private bool isSelected = false;

    /// <summary>
    /// Setting this repaints both the background and the text at once.
    /// </summary>
    public bool Selected
    {
        get
        {
            return isSelected;
        }
        set
        {
            isSelected = value;
            if (isSelected)
            {
                this.GetComponent<Image>().color = horverColor;
            }
            else
            {
                this.GetComponent<Image>().color = normalColor;
            }
            SetTextStatus(isSelected);
        }
    }

    void Awake()
    {
        // Stores the starting size, so the highlighted size stays at that value plus 2 however
        // often it toggles; btnText must be assigned before Awake.
        primeFontSize = btnText.fontSize;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Sets the field directly, not the property, so the background keeps whatever colour hover
        // gave it.
        isSelected = true;
        SetTextStatus(true);

        // Listeners run after the button already looks selected.
        onClick.Invoke();
    }

    public UnityEngine.Events.UnityEvent onClick;
    public void OnPointerEnter(PointerEventData eventData)
    {
        this.GetComponent<Image>().color = horverColor;
        SetTextStatus(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // A selected button keeps the hover colour after the pointer leaves.
        if (!isSelected)
        {
            this.GetComponent<Image>().color = normalColor;
        }
        SetTextStatus(Selected);
    }

    void SetTextStatus(bool isOn)
    {
        if (isOn)
        {
            btnText.color = Color.white;
            // The highlighted text is white and 2 points larger; the normal text is white at 0.6
            // alpha.
            btnText.fontSize = primeFontSize + 2;
        }
        else
        {
            btnText.fontSize = primeFontSize;
            btnText.color = new Color(1, 1, 1, 0.6f);
        }
    }
}
