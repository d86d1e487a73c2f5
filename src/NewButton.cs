/*
 * A UI button that shows its optional "Img_Text" child and plays a grow animation when
 * highlighted. The animation runs from Vector2.one up to the size captured in Start. On Normal the
 * child is hidden and the size is snapped back; on Disabled the child is only hidden. The field
 * mderation is both the animation's remaining time and a state flag: 0 after Start or OnEnable,
 * positive while running, and -1 once finished. ChangeColor rewrites the colors of the button it
 * is passed, not necessarily this one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewButton : Button
{
    /// <summary>
    /// Stays (0,0) until Start runs, which is why the Normal case checks for non-zero before
    /// restoring it.
    /// </summary>
    Vector2 m_widHeigth = new Vector2(0, 0);
    float mderation = 0;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);

        switch (state)
        {
            case SelectionState.Highlighted: //当控件高亮时（鼠标划过）
                if (null != gameObject.transform.FindChild("Img_Text"))
                {
                    gameObject.transform.FindChild("Img_Text").gameObject.SetActive(true);
                }

                // Starts a new animation only when none is running (0 = never run, -1 = finished),
                // so repeated highlight events during a run do not stack coroutines.
                if (mderation == -1 || mderation == 0)
                {
                    StartCoroutine("MoveAnimation", 0.5f);
                }
                break;
            case SelectionState.Normal://控件正常时状态
                if (null != gameObject.transform.FindChild("Img_Text"))
                {
                    gameObject.transform.FindChild("Img_Text").gameObject.SetActive(false);
                }
                // Skips the restore before Start has captured a size, so the button is not shrunk
                // to zero.
                if (m_widHeigth.x != 0 && m_widHeigth.y != 0)
                {
                    transform.GetComponent<RectTransform>().sizeDelta = m_widHeigth;
                }

                break;
            case SelectionState.Pressed: //按下时
                break;
            case SelectionState.Disabled://控件禁用时状态
                if (null != gameObject.transform.FindChild("Img_Text"))
                {
                    gameObject.transform.FindChild("Img_Text").gameObject.SetActive(false);
                }
                break;
        }
    }

    public void ChangeColor(NewButton pBtn, int aphla)
    {
        ColorBlock oColorBlock = pBtn.colors;
        oColorBlock.normalColor = new Color(255, 255, 255, 255);
        oColorBlock.highlightedColor = new Color(255, 255, 255, 255);
        oColorBlock.pressedColor = new Color(255, 255, 255, 00);
        // Keeps the existing disabled color while the other three are replaced.
        oColorBlock.disabledColor = pBtn.colors.disabledColor;
        pBtn.colors = oColorBlock;
    }

    protected override void Start()
    {
        base.Start();
        m_widHeigth = gameObject.transform.GetComponent<RectTransform>().sizeDelta;
        mderation = 0;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // A coroutine stops when its GameObject is deactivated, which can leave mderation
        // positive; resetting it lets the next highlight animate again.
        mderation = 0;
    }

    IEnumerator MoveAnimation(float deration)
    {
        mderation = deration;
        Vector2 v2 = new Vector2();
        while (0 < mderation)
        {
            // t = (0.5 - remaining) * 5 and Lerp clamps t to 1, so full size is reached after 0.2
            // s. For example, after 0.1 s t is 0.5, giving the midpoint between (1,1) and the
            // stored size.
            v2 = Vector2.Lerp(Vector2.one, m_widHeigth, (deration - mderation) * 5);
            transform.GetComponent<RectTransform>().sizeDelta = v2;
            mderation -= Time.deltaTime;
            // Waits at least one frame per step.
            yield return new WaitForSeconds(0.003f);
        }
        // Marks the run as finished so the Highlighted case can start another one.
        mderation = -1;
        transform.GetComponent<RectTransform>().sizeDelta = m_widHeigth;
        yield return null;
    }
}
