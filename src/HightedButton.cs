/*
 * Keeps the last hovered button of a sibling group looking selected. Entering deselects every
 * button in its HierarchyProperty group, and leaving selects this one again unless a click came in
 * between and cleared flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;     
using UnityEngine.EventSystems;  

[RequireComponent(typeof(HierarchyProperty))]
public class HightedButton : Button
{
    bool flag = false;

    public override void OnPointerClick(PointerEventData eventData)
    {
        this.OnDeselect(eventData);
        flag = false;
        base.OnPointerClick(eventData);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        List<HierarchyProperty> list = GetComponent<HierarchyProperty>().listData;
        for (int index = 0; index < list.Count; index++)
        {
            if (list[index] == null) continue;
            // Each sibling in the group must carry a HightedButton, since the result is used
            // without a check.
            list[index].GetComponent<HightedButton>().OnDeselect(null);
        }
        flag = true;
        base.OnPointerEnter(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if(flag)
        {
             this.OnSelect(eventData);
        }
    }
}
