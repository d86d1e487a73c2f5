/*
 * A button with the same highlight behavior as NewButton: it shows the optional "Img_Text" child
 * and grows from Vector2.one to the size captured in Start. On Normal it hides that child and
 * restores the size. It also records a press in isPress, which is cleared on Start and OnEnable;
 * the Disabled state does nothing extra. mderation is the remaining time while animating, 0 before
 * any run and -1 after one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewButton_ThreeState : Button 
{
    Vector2 m_widHeigth = new Vector2(0, 0);
    float mderation = 0;
    bool isPress = false;


    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);

        switch (state)
        {
            case SelectionState.Disabled://控件禁用时状态
                break;
            case SelectionState.Highlighted: //当控件高亮时（鼠标划过）
                if (null != gameObject.transform.FindChild("Img_Text"))
                {
                    gameObject.transform.FindChild("Img_Text").gameObject.SetActive(true);
                }

                // Avoids stacking coroutines; a new animation starts only when none is in
                // progress.
                if (mderation == 0 || mderation == -1)
                {
                    StartCoroutine("MoveAnimation", 0.5f);
                }
                break;
            case SelectionState.Pressed: //按下时
                // Set here and cleared only in Start and OnEnable, not when the button returns to
                // Normal.
                isPress = true;
                break;
            case SelectionState.Normal://控件正常时状态
                if (null != gameObject.transform.FindChild("Img_Text"))
                {
                    gameObject.transform.FindChild("Img_Text").gameObject.SetActive(false);
                }
                // Guards against restoring a zero size before Start has run.
                if (m_widHeigth.x != 0 && m_widHeigth.y != 0)
                {
                    transform.GetComponent<RectTransform>().sizeDelta = m_widHeigth;
                }

                break;
        }
    }

    protected override void Start()
    {
        base.Start();
        m_widHeigth = gameObject.transform.GetComponent<RectTransform>().sizeDelta;
        isPress = false;
        mderation = 0;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        isPress = false;
        // Clears flags left behind if the GameObject was deactivated mid-animation and its
        // coroutine stopped.
        mderation = 0;
    }

    IEnumerator MoveAnimation(float deration)
    {
        mderation = deration;
        Vector2 v2 = new Vector2();
        while (0 < mderation)
        {
            // Lerp clamps t, so the size is full after 0.2 s and holds there for the rest of the
            // 0.5 s run.
            v2 = Vector2.Lerp(Vector2.one, m_widHeigth, (deration - mderation) * 5);
            transform.GetComponent<RectTransform>().sizeDelta = v2;
            mderation -= Time.deltaTime;
            yield return new WaitForSeconds(0.003f);
        }
        // -1 lets the next highlight start a fresh run.
        mderation = -1;
        transform.GetComponent<RectTransform>().sizeDelta = m_widHeigth;
        yield return null;
    }
}
