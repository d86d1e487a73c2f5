using UnityEngine;

/// <summary>
/// ButtonScaleEffect for an item placed by a layout group: without a scaleObject it scales the item
/// itself.
/// </summary>
public class ScaleEffectAsLayoutItem : ButtonScaleEffect
{
    void Awake()
    {
        if (scaleObject == null) scaleObject = (RectTransform)transform;
    }
}
