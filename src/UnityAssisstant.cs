using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class UnityAssisstant
{
    /// <summary>
    /// Adds the T components of obj and of all its descendants, inactive ones included, parents
    /// first.
    /// </summary>
    public static void GetComponentRecursively<T>(GameObject obj, List<T> list) where T : Component
    {
        list.AddRange(obj.GetComponents<T>());
        foreach (Transform child in obj.transform)
            GetComponentRecursively(child.gameObject, list);
    }

    /// <summary>
    /// The first descendant of obj with that name, searched depth first; null when there is none.
    /// </summary>
    public static Transform GetChild(GameObject obj, string name)
    {
        foreach (Transform child in obj.transform)
        {
            if (child.name == name)
                return child;
            Transform found = GetChild(child.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Marks the button under group's child named selected as the current one by making it
    /// non-interactable; the buttons of the other children become interactable.
    /// </summary>
    public static void SetGroupBtnState_New(Transform group, string selected)
    {
        foreach (Transform child in group)
        {
            Button btn = child.GetComponentInChildren<Button>(true);
            if (btn != null)
                btn.interactable = child.name != selected;
        }
    }
}
