/*
 * Fades a UI Text in and slides it from its local position toward a target, driven by the Execute
 * coroutine wrapped in a Task. Awake hides the text and fixes the destination. Play records the
 * start and runs the animation. Stop snaps the text back to that start and hides it again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FontEffect : MonoBehaviour
{
    public float TimeSpeed = 1;
    public float MoveSpeed = 0;
    public Vector3 Direction = Vector3.up;
    public GameObject DestGameObject = null;

    Task mTask = null; 

    Text _text = null;
    Vector3 InitPos = Vector3.zero;
    Vector3 DestPos = Vector3.zero;

    void Awake()
    { 
        _text = GetComponent<Text>();

        if (null != _text)
        {
            _text.enabled = false;

            // Travel length is the text's preferred size along the dominant axis plus 10. For
            // example, Direction (0,1) with a preferred height of 30 gives 40 units.
            float distance = (((Mathf.Abs(Direction.y) > Mathf.Abs(Direction.x)) ? _text.preferredHeight : _text.preferredWidth) + 10);

            DestPos = (null != DestGameObject ? DestGameObject.transform.localPosition : transform.localPosition + distance * Direction);
        }
    }

    public void Play()
    {
        InitPos = transform.localPosition;

        if (mTask == null || !mTask.Running)
            mTask = new Task(Execute(), false, false);
        if (mTask != null && !mTask.Running)
            mTask.Start(this, false); 
    }

    public void Stop()
    {
        transform.localPosition = InitPos;

        if (mTask != null)
        {
            mTask.Stop();
            mTask = null;

            if (null != _text)
                _text.enabled = false;
        }
    }

    IEnumerator Execute()
    {
        _text = GetComponent<Text>();

        if (null != _text)
        {
            float Runtime_t = Time.time;
            float d = 0;

            _text.enabled = true;

            Color color = _text.color;
            _text.color = new Color(color.r, color.g, color.b, 0);

            // d runs from 0 to 1 over 1/TimeSpeed seconds, so TimeSpeed 2 gives half a second, and
            // d doubles as alpha. Vector3.Lerp clamps its factor, so MoveSpeed 2 lands the text on
            // DestPos halfway through the fade, and MoveSpeed 0 leaves it in place.
            while ((d = (Time.time - Runtime_t) * TimeSpeed) < 1)
            {
                transform.localPosition = Vector3.Lerp(InitPos, DestPos, d * MoveSpeed);
                _text.color = new Color(color.r, color.g, color.b, d);

                yield return null;
            }
        }
    }
}
