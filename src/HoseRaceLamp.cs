/*
 * Scrolls a UI Text inside its parent as a looping marquee. The text moves by its own preferred
 * length along ScrollDirection, jumps back, and repeats. Play, or OnEnable when IsAutoRun is set,
 * builds a Task around the Execute coroutine. Stop or OnDisable stops it, and Stop also restores
 * the position, overflow mode and material. Execute reads the axis flag set in Start and the start
 * position set in Start or Play. The loop keeps running until the task is stopped or _text is
 * cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HoseRaceLamp : MonoBehaviour
{
    public float Speed = 0.2f;
    public float _EndMutilty = 8;
    public float _Diff = 0;
    public Vector3 ScrollDirection = Vector3.left;
    public float WaitForTimeLong = 2;
    public bool loop = true;
    /// <summary>
    /// IsHide keeps the Text disabled outside playback: Start and Stop disable it, and Execute
    /// enables it.
    /// </summary>
    public bool IsHide = false;
    public bool IsLimited = true;
    public bool IsAutoRun = false;
    
    float item_width = 0;

    float _End = 0;
    Vector3 _InitPos = Vector3.zero;
    float distance = 0;
    Text _text = null;
    CanvasGroup[] groups = null;
    Task mTask = null; 
    /// <summary>
    /// True when ScrollDirection is mostly horizontal, in which case widths are measured; otherwise
    /// heights are measured.
    /// </summary>
    bool DirectionRet = false; 
    RectTransform rectTransform_parent = null;
    Vector3 CurrentPos = Vector3.zero;
    /// <summary>
    /// Length of the current pass, used to turn elapsed time into a Lerp factor. It holds 1 until
    /// Execute measures the pass.
    /// </summary>
    float CurrentDistance = 1; 

    void Awake()
    {
        _End = 0;
    }

    void Start()
    {
        // Needs a parent with a RectTransform. item_width is the parent's extent along the scroll
        // axis.
        rectTransform_parent = transform.parent.GetComponent<RectTransform>();

        DirectionRet = Mathf.Abs(ScrollDirection.x)>Mathf.Abs(ScrollDirection.y);

        Text _t = GetComponent<Text>();
        if (IsHide)
            _t.enabled = false;
        item_width = (!DirectionRet) ? rectTransform_parent.rect.height : rectTransform_parent.rect.width;
        float _diff = item_width / (_EndMutilty + _Diff);

        _InitPos = transform.localPosition;

        Debug.Log("item_width = " + item_width + " parent name = " + rectTransform_parent.name + " name = " + GetComponent<RectTransform>().name);
    }

    void OnEnable()
    {
        if (IsAutoRun)
        {
            _text = null;

            if (mTask == null)
                mTask = new Task(Execute(), false, true);
        }
    }

    void OnDisable()
    {
        if (IsAutoRun)
        {
            // Clearing _text makes the loop's null check fail. The task is then stopped and
            // dropped, so the next OnEnable builds a fresh coroutine.
            _text = null;

            if (mTask != null)
            {
                mTask.Stop();
                mTask = null;
            }
        }
    }
    void OnDestroy()
    {
        if (mTask != null)
        {
            mTask.Stop();
            mTask = null;
        }
    }

    public void Play()
    {
        // _InitPos is captured here, so Stop returns the text to where it was when Play was
        // called, not where it was in Start.
        _InitPos = transform.localPosition;

        // The parent Mask and its Image are switched on only while playing, so the scrolling text
        // is clipped to the parent; Stop switches both off.
        if (GetComponentInParent<Mask>() != null)
        {
            GetComponentInParent<Image>().enabled = true;
            GetComponentInParent<Mask>().enabled = true;
        }

        if (mTask == null)
            mTask = new Task(Execute(), false, false);

        // An existing task is reused and started only when its Running flag is false, so repeated
        // Play calls do not start a second loop.
        if (mTask != null && !mTask.Running)
            mTask.Start(this, false);
    }

    public void Stop()
    {
        if (GetComponentInParent<Mask>() != null)
        {
            GetComponentInParent<Image>().enabled = false;
            GetComponentInParent<Mask>().enabled = false;
        }

        if (mTask != null)
        {
            mTask.Stop();
            mTask = null;

            // Cleanup runs only when a task existed. Overflow undoes the Wrap that Execute set.
            if (null != _text)
            {
                _text.horizontalOverflow = HorizontalWrapMode.Overflow;
                transform.localPosition = _InitPos;

                if (IsHide)
                    _text.enabled = false; 

                if (null != _text.material)
                    _text.material = null;
            }

            if (groups != null)
                groups = null;
        }
    }

    IEnumerator Execute()
    {
        Vector3 SrcPos = Vector3.zero;
        Vector3 DestPos = Vector3.zero;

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

                rectTransform_parent = transform.parent.GetComponent<RectTransform>();
                item_width = (!DirectionRet) ? rectTransform_parent.rect.height : rectTransform_parent.rect.width;
                Debug.Log("item_width = " + item_width + " name = " + rectTransform_parent.name);

                _End = item_width / (_EndMutilty + _Diff);
                distance = (!DirectionRet) ? _text.preferredHeight : _text.preferredWidth;

                Debug.Log("_text.preferredWidth = " + _text.preferredWidth + " _End = " + item_width);

                // With IsLimited, text that fits the parent along the scroll direction is not scrolled;
                // the coroutine ends after setting Wrap. The check uses the size along the scroll direction.
                if (IsLimited && (distance <= item_width || item_width < 0))
                    yield break;

                // With IsAutoRun the pass starts from _InitPos instead of the current position, so
                // a restarted task does not begin where a stopped one left off. With
                // ScrollDirection (-1,0,0) and a preferred width of 500, DestPos lies 500 units to
                // the left.
                SrcPos = (!IsAutoRun) ? transform.localPosition : _InitPos;
                DestPos = ((!IsAutoRun) ? transform.localPosition : _InitPos) + ScrollDirection * distance;

                CurrentPos = (!IsAutoRun) ? transform.localPosition : _InitPos;
                CurrentDistance = Vector3.Distance(CurrentPos, DestPos);
            }
        }

        yield return new WaitForSeconds(0.3f);

        float Runtime_t = Time.time;

        while (null != _text)
        {
            // d grows at Speed*200/CurrentDistance per second, which is a constant Speed*200 units
            // per second along the pass. With Speed 0.2 and a 400-unit pass that is 40 units per
            // second, so one pass takes 10 seconds.
            float d = ((Time.time - Runtime_t) * Speed * 1 / CurrentDistance * 200);

            transform.localPosition = Vector3.Lerp(CurrentPos, DestPos, d);
            // When d reaches 1 the text jumps back to SrcPos and the clock restarts, which starts
            // the next pass.
            if (d >= 1)
            {
                CurrentPos = SrcPos;
                CurrentDistance = Vector3.Distance(CurrentPos, DestPos);

                Runtime_t = Time.time;
            }

            yield return null;
        }
    }
}
