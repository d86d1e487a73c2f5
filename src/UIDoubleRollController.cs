using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Page turn between two page containers: Show rolls this one in from the given side to where it
/// stood, Hide rolls it out to the given side and then deactivates it.
/// </summary>
public class UIDoubleRollController : MonoBehaviour
{
    public enum RollDirection
    {
        RollLeft,
        RollRight
    }

    public float duration = 0.3f;
    Vector3 m_RestPos;

    void Awake()
    {
        m_RestPos = transform.localPosition;
    }

    public void Show(RollDirection direction, Action cb = null)
    {
        gameObject.SetActive(true);
        Roll(Side(direction), m_RestPos, true, cb);
    }

    public void Hide(RollDirection direction, Action cb = null)
    {
        if (!gameObject.activeInHierarchy)
        {
            if (cb != null) cb();
            return;
        }
        Roll(m_RestPos, Side(direction), false, cb);
    }

    Vector3 Side(RollDirection direction)
    {
        float width = ((RectTransform)transform).rect.width;
        return m_RestPos + (direction == RollDirection.RollLeft ? Vector3.left : Vector3.right) * width;
    }

    void Roll(Vector3 from, Vector3 to, bool show, Action cb)
    {
        StopAllCoroutines();
        StartCoroutine(Rolling(from, to, show, cb));
    }

    IEnumerator Rolling(Vector3 from, Vector3 to, bool show, Action cb)
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            transform.localPosition = Vector3.Lerp(from, to, t / duration);
            yield return null;
        }
        transform.localPosition = m_RestPos;
        gameObject.SetActive(show);
        if (cb != null) cb();
    }
}
