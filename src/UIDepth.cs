/*
 * On Start, applies order as a sorting order. For UI it sets it on this object's Canvas, adding
 * one if missing; otherwise it sets it on every Renderer on this object and its children. It runs
 * once, so later changes to order have no effect.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int order = 0;
    public bool isUI = true;

    void Start()
    {
        if (isUI == true)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }

            // Without overrideSorting, a nested Canvas follows its parent's sorting and ignores
            // sortingOrder.
            canvas.overrideSorting = true;

            canvas.sortingOrder = order;
        }
        else
        {
            Renderer[] renderArray = GetComponentsInChildren<Renderer>();
            foreach (Renderer render in renderArray)
            {
                render.sortingOrder = order;
            }
        }
    }
}
