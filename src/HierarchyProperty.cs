/*
 * Groups objects that share a parent so only one of them is shown at a time. Each registers itself
 * in a static table keyed by its parent transform's hash code, and SetActive hides every sibling
 * in the group before showing itself. ShowToHide toggles the same way and returns whether the
 * object is now shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;  

public class HierarchyProperty : MonoBehaviour  
{
    public static Dictionary<int, List<HierarchyProperty>> S_HierarchyList = new Dictionary<int, List<HierarchyProperty>>();

    private HierarchyProperty node_;
    private List<HierarchyProperty> listData_;

    // Use this for initialization
    void Awake()
    {
        node_ = this;
        
        // Objects without a parent join no group; listData reads the parent, so Hide, SetActive
        // and ShowToHide are meant for objects that have one.
        if (gameObject.transform.parent != null && node_ != null)
        {
            List<HierarchyProperty> hierarchyList;
            int parentHashCode = gameObject.transform.parent.GetHashCode();

            if (S_HierarchyList.TryGetValue(parentHashCode, out hierarchyList))
            {
                hierarchyList.Add(node_);
            }
            else
            {
                hierarchyList = new List<HierarchyProperty>();
                hierarchyList.Add(node_);
                S_HierarchyList[parentHashCode] = hierarchyList;
            }
        }
    }

    public void SetActive()
    {
        if (node_ != null)
        {
            Hide();
            gameObject.SetActive(true);
        }
    }

    public bool ShowToHide()
    {
        if (!gameObject.activeSelf)
        {
            SetActive();
            return true;
        }
        else
        {
            Hide();
            return false;
        }
    }

    public List<HierarchyProperty> listData
    {
        get
        {
            int parentHashCode = gameObject.transform.parent.GetHashCode();
            S_HierarchyList.TryGetValue(parentHashCode, out listData_);
            return listData_;
        }
    }

    public void Hide()
    {
        if (node_ != null)
        {
            List<HierarchyProperty> list = listData;
            for (int i = 0; i < list.Count; i++)
            {
                // Entries are never removed, but Unity's == reports destroyed objects as null, so
                // destroyed siblings are skipped.
                if (null != list[i])
                {
                    list[i].gameObject.SetActive(false);
                }
            }
        }

    }

    void OnDestroy()
    {
    }
}
