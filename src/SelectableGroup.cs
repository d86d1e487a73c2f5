/*
 * Keeps exactly one selected member among the Selectable3D objects that registered in their Awake.
 * In Start, if none or several start out selected, the first registered member wins; otherwise the
 * single selected one is selected again, which also broadcasts its message. DisposeGroup selects
 * one member and deselects every other.
 */
using System.Collections.Generic;
using UnityEngine;


public class SelectableGroup : MonoBehaviour
{
    private List<Selectable3D> group = new List<Selectable3D>();

    public void AddToGroup(Selectable3D slt3d)
    {
        if (slt3d)
        {
            if (!group.Contains(slt3d))
            {
                group.Add(slt3d);
            }
        }
    }

    private void Start()
    {
        if (group.Count > 0)
        {
            int count = 0;
            group.ForEach(e=> { if (e.IsSelected) count++; });

            // For example, three members with two flagged selected give count 2, so group[0] is
            // selected.
            if (count == 0 || count > 1)
            {
                DisposeGroup(group[0]);
            }
            else
            {
                // Here count is 1, so the search finds that member.
                int sltIndex = group.FindIndex(e => { return e.IsSelected; });
                if (sltIndex >= 0)
                {
                    DisposeGroup(group[sltIndex]);
                }
            }
        }
    }

    public void DisposeGroup(Selectable3D stl3d)
    {
        // The chosen member is selected first, sending its message; the others are then set to
        // false, which only changes their animation.
        stl3d.SetSelected(true);
        group.ForEach(e => { if (e != stl3d) { e.SetSelected(false); } });
    }
}
