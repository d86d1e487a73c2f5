/*
 * A button with a "Tip_Img" tip child and an "Img_Icon" child. Highlight shows the tip, starts a
 * grow animation and posts OnAutoDisplayDanmu. Normal hides the tip, restores a white icon and
 * posts OnAutoDisplayDanmuHover. Pressed hides the tip, and Disabled greys the icon and hides the
 * tip. There is no running guard here, so each highlight starts another MoveAnimation, each with
 * its own local countdown. Both children must exist, since each FindChild result is used directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 新VR按钮类对带有tip提示的按钮处理.
/// </summary>
public class NewButtonHoverTip : Button
{
    /// <summary>
    /// Target size for the animation, captured in Start; it is zero before then.
    /// </summary>
    private Vector2 m_widHeigth ;
    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);
        switch (state)
        {
            case SelectionState.Disabled://控件禁用时状态
                // Every channel is about 0.63, including alpha, so the icon turns grey and partly
                // transparent.
                transform.FindChild("Img_Icon").GetComponent<Image>().color = new Color(0.627451f, 0.627451f, 0.627451f, 0.627451f);
                transform.FindChild("Tip_Img").gameObject.SetActive(false);
                break;
            case SelectionState.Highlighted: //当控件高亮时（鼠标划过）
                transform.FindChild("Tip_Img").gameObject.SetActive(true);
                StartCoroutine("MoveAnimation", 0.5f);
                NotificationCenter.GetInstance().PostNotification(NotificationEvent.OnAutoDisplayDanmu);
                break;
            case SelectionState.Normal://控件正常时状态
                transform.FindChild("Tip_Img").gameObject.SetActive(false);
                transform.FindChild("Img_Icon").GetComponent<Image>().color = new Color(1, 1, 1,1);
                NotificationCenter.GetInstance().PostNotification(NotificationEvent.OnAutoDisplayDanmuHover);
                break;
            case SelectionState.Pressed: //按下时
                transform.FindChild("Tip_Img").gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// 改变按钮颜色
    /// </summary>
    public void ChangeColor(Button pBtn, int aphla)
    {
        ColorBlock oColorBlock = pBtn.colors;
        oColorBlock.normalColor = new Color(255, 255, 255, 255);
        oColorBlock.highlightedColor = new Color(255, 255, 255, 255);
        oColorBlock.pressedColor = new Color(255, 255, 255, 00);
        oColorBlock.disabledColor = pBtn.colors.disabledColor;
        pBtn.colors = oColorBlock;
    }

    protected override void Start()
    {
        base.Start();
        m_widHeigth = gameObject.transform.GetComponent<RectTransform>().sizeDelta;
    }

    IEnumerator MoveAnimation(float deration)
    {
        float mderation = deration;
        Vector2 v2 = new Vector2();
        while (0 < mderation)
        {   
            // t = (0.5 - remaining) * 3, clamped by Lerp, so full size is reached after about 0.33
            // s. For example, after 0.1 s t is 0.3 and the size is 30% of the way from (1,1).
            v2 = Vector2.Lerp(Vector2.one, m_widHeigth, (deration - mderation) *3);
            transform.GetComponent<RectTransform>().sizeDelta = v2;
            mderation -= Time.deltaTime;
            // Any value that is not a special yield instruction makes the coroutine resume next
            // frame.
            yield return -1;
        }
        // Snaps to the exact stored size, since the last loop step may land short of it.
        transform.GetComponent<RectTransform>().sizeDelta = m_widHeigth;
        yield return null;
    }
}
