using UnityEngine;

/// <summary>
/// The drop-down screen that hosts a picture-in-picture window: the window handed to it becomes its child.
/// </summary>
public class DropDownWindowControl : MonoBehaviour
{
    public void OnAddPipWindow(Transform window, bool worldPositionStays)
    {
        window.SetParent(transform, worldPositionStays);
    }
}
