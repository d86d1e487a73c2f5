/*
 * Scrolls a UI Text as a looping marquee using Unity's StartCoroutine, and scrolls only while the
 * text is wider than the parent Mask. Awake caches the start position, mask, axis flag and Text.
 * Start sizes the rect and shifts overflowing text right by half its preferred width. OnEnable
 * repeats that shift and calls Play. The coroutine loop checks the Ok flag every frame, so Stop,
 * OnDisable and OnDestroy end it by clearing Ok. HandleTextChange re-measures after the text's
 * content changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HoseRaceLamp_Ex : MonoBehaviour
{
    public float Speed = 0.2f;
    public float _EndMutilty = 8;
    public float _Diff = 0;
    public Vector3 ScrollDirection = Vector3.left;
    public float WaitForTimeLong = 2;
    public bool loop = true;
    public bool IsHide = false;
    public bool IsLimited = true;

    /// <summary>
    /// Built in Start; only their widths and heights are read, as the collapsed and scrolling sizes
    /// of this rect.
    /// </summary>
    Rect MinRect;
    Rect MaxRect;

    /// <summary>
    /// Local position taken in Awake. OnEnable, Stop (through _InitPos) and the loop's fitting
    /// branch all return the text here.
    /// </summary>
    Vector3 m_startPos;

    Mask m_Mask = null;

    float item_width = 0;
    private float _End = 0;
    private float _Start = 0;
    Vector3 SrcPos = Vector3.zero;
    Vector3 DestPos = Vector3.zero;
    Vector3 _InitPos = Vector3.zero;
    float distance = 0;
    Text _text = null;
    CanvasGroup[] groups = null;
    bool DirectionRet = false;
    RectTransform rectTransform = null;
    Material material = null;
    Vector3 CurrentPos = Vector3.zero;
    float CurrentDistance = 1;

    /// <summary>
    /// Gate for the Execute loop. Play sets it true; Stop, OnDisable and OnDestroy set it false,
    /// and the loop exits at its next check.
    /// </summary>
    bool Ok = true;
    Coroutine m_ExecuteRoutine = null;
    void Awake()
    {
        _End = _Start = 0;

        rectTransform = GetComponent<RectTransform>();
        m_startPos = transform.localPosition;

        if (null != GetComponentInParent<Mask>())
            m_Mask = GetComponentInParent<Mask>();

        DirectionRet = Mathf.Abs(ScrollDirection.x)>Mathf.Abs(ScrollDirection.y);
        _text = GetComponent<Text>();
    }

    void Start()
    {
        transform.localPosition = m_startPos;

        Text _t = GetComponent<Text>();
        if (IsHide)
            _t.enabled = false;
        // item_width is this object's own rect extent along the scroll axis, read before sizeDelta
        // is changed below.
        item_width = (!DirectionRet) ? rectTransform.rect.height : rectTransform.rect.width;
        // For example, an 800-wide rect with the default _EndMutilty 8 and _Diff 0 gives _diff
        // 100.
        float _diff = item_width / (_EndMutilty + _Diff);

        MinRect = new Rect(transform.position.x - _diff*0.5f, transform.position.y, _diff, rectTransform.rect.height);
        MaxRect = new Rect(transform.position.x - item_width*0.5f, transform.position.y, item_width, rectTransform.rect.height);

        // Collapsed size: the width becomes -MinRect.width (-100 in that example) and the height
        // is kept. Stop restores this size, while Execute and HandleTextChange widen the rect to
        // MaxRect.
        rectTransform.sizeDelta = new Vector2(-MinRect.width, MinRect.height);

        Ok = true;

        if (null != m_Mask)
        {
            // Text wider than the mask's sizeDelta.x moves right by half its preferred width. For
            // example, 600-wide text in a 400-wide mask sits 300 units right of m_startPos before
            // scrolling.
            if (_text.preferredWidth > m_Mask.gameObject.GetComponent<RectTransform>().sizeDelta.x)
                transform.localPosition = new Vector3(m_startPos.x + _text.preferredWidth/2, transform.localPosition.y, transform.localPosition.z);
        }
    }

    /// <summary>
    /// Repeats Execute's setup for text that now overflows the mask. It shifts the text, widens the
    /// rect, switches to Wrap and recomputes the pass from the new preferred size, so a running
    /// loop continues with the new distance. Text that fits is left alone here, and the loop's else
    /// branch resets it.
    /// </summary>
    public void HandleTextChange()
    {
        if (null != m_Mask)
        {
            if (_text.preferredWidth > m_Mask.gameObject.GetComponent<RectTransform>().sizeDelta.x)
            {
                transform.localPosition = new Vector3(m_startPos.x + _text.preferredWidth / 2, transform.localPosition.y, transform.localPosition.z);

                rectTransform.sizeDelta = new Vector2(MaxRect.width, MaxRect.height);
                _text.horizontalOverflow = HorizontalWrapMode.Wrap; 

                _End = item_width / (_EndMutilty + _Diff);
                distance = (!DirectionRet) ? _text.preferredHeight : _text.preferredWidth;

                SrcPos = transform.localPosition;
                DestPos = transform.localPosition + ScrollDirection * distance;

                CurrentPos = transform.localPosition;
                CurrentDistance = Vector3.Distance(CurrentPos, DestPos);
            }
        }
    }

    void OnEnable()
    {
        transform.localPosition = m_startPos;
        if (null != m_Mask)
        {
            if (_text.preferredWidth > m_Mask.gameObject.GetComponent<RectTransform>().sizeDelta.x)
                transform.localPosition = new Vector3(m_startPos.x + _text.preferredWidth / 2, transform.localPosition.y, transform.localPosition.z);
        }
        // Play starts the coroutine, so enabling the object is enough to begin scrolling.
        Play();
    }

    void OnDisable()
    {
        Ok = false;
        if (null != _text)
            _text.horizontalOverflow = HorizontalWrapMode.Overflow;
    }
    void OnDestroy()
    {
        Ok = false; 
        if (null != _text)
            _text.horizontalOverflow = HorizontalWrapMode.Overflow;
    }

    public void Play()
    {
        // _InitPos is always the Awake position, so Stop returns to m_startPos even after the
        // overflow shift.
        _InitPos = m_startPos;

        if (GetComponentInParent<Mask>() != null)
        {
            GetComponentInParent<Image>().enabled = true;
            GetComponentInParent<Mask>().enabled = true;
        }

        Ok = true;

        // Each call replaces any running coroutine, so only one loop drives the transform.
        if (null != m_ExecuteRoutine)
            StopCoroutine(m_ExecuteRoutine);
        // The handle is kept so the next Play can stop this coroutine; Stop only clears Ok.
        m_ExecuteRoutine = StartCoroutine(Execute());
    }

    public void Stop()
    {
        if (GetComponentInParent<Mask>() != null)
        {
            GetComponentInParent<Image>().enabled = false;
            GetComponentInParent<Mask>().enabled = false;
        }

        Ok = false;

        if (null != _text)
        {
            _text.horizontalOverflow = HorizontalWrapMode.Overflow;

            rectTransform.sizeDelta = new Vector2(-MinRect.width, MinRect.height);

            transform.localPosition = _InitPos;

            if (IsHide)
                _text.enabled = false; 

            if (null != _text.material)
                _text.material = null;
        }

        if (groups != null)
            groups = null;
    }

    IEnumerator Execute()
    {
        SrcPos = Vector3.zero;
        DestPos = Vector3.zero;

        if (null != this)
        {
            _text = GetComponent<Text>();

            if (null != _text)
            {
                float Black_Border = 0;

                if (IsHide)
                {
                    _text.enabled = true;

                    Black_Border = (!DirectionRet) ? _text.preferredHeight : _text.preferredWidth;
                }

                _text.horizontalOverflow = HorizontalWrapMode.Wrap;

                _End = item_width / (_EndMutilty + _Diff);
                distance = (!DirectionRet) ? _text.preferredHeight : _text.preferredWidth;

                RectTransform rectTransform_parent = transform.parent.GetComponent<RectTransform>();

                rectTransform.sizeDelta = new Vector2(MaxRect.width, MaxRect.height);

                // The pass starts from the current position, which OnEnable may already have
                // shifted right, and runs distance units along ScrollDirection.
                SrcPos = transform.localPosition;
                DestPos = transform.localPosition + ScrollDirection * distance;

                CurrentPos = transform.localPosition;
                CurrentDistance = Vector3.Distance(CurrentPos, DestPos);
            }
        }

        yield return new WaitForSeconds(0.3f);

        float Runtime_t = Time.time;

        while (Ok)
        {
            // Overflow is rechecked every frame. While the text fits, the timer restarts and the
            // text sits at m_startPos, so scrolling begins from the start of a pass as soon as the
            // text overflows again.
            if (_text.preferredWidth > m_Mask.gameObject.GetComponent<RectTransform>().sizeDelta.x)
            {
                if (null != _text)
                {
                    // Moves at Speed*200 units per second along the pass whatever the text length;
                    // for example, 40 units per second with Speed 0.2.
                    float d = ((Time.time - Runtime_t) * Speed * 1 / CurrentDistance * 200);

                    transform.localPosition = Vector3.Lerp(CurrentPos, DestPos, d);
                    if (d >= 1)
                    {
                        CurrentPos = SrcPos;
                        CurrentDistance = Vector3.Distance(CurrentPos, DestPos);

                        Runtime_t = Time.time;
                    }
                }
            }
            else
            {
                Runtime_t = Time.time;
                transform.localPosition = m_startPos;
            }

            yield return null;
        }
    }
}
