using UnityEngine.UI;

/// <summary>
/// ScrollRect that tells whether its content is taller than the view, so that the list can show
/// its scroll buttons.
/// </summary>
public class VRScrollRect : ScrollRect
{
    public bool vScrollingNeeded
    {
        get { return content != null && content.rect.height > viewRect.rect.height + 0.01f; }
    }
}
