/*
 * Shows the child named bg_highlight while the button is highlighted and hides it when the button
 * returns to normal, on top of the usual Button transition.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 鼠标悬停状态脚本, 需要结合背景图片bg_highlight使用 
/// </summary>
public class MouseMoveHighLight : Button
{
    /// <summary>
    /// 状态变化监测
    ///  可以通过监测按钮的变化 能够显示执行 按钮悬浮 弹起 时的bg_highlight显示状态
    /// Unity 按钮状态
    /// Disabled = 3      图片显示灰色状态 表示不满足按钮点击条件
    /// Highlighted = 1   按钮高亮状态   
    /// Normal = 0        按钮的常态 
    /// Pressed = 2       按钮被按下的状态
    /// </summary>
    /// <param name="state"></param>
    /// <param name="instant"></param>
    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        // The base call runs first so the normal colour or sprite transition still happens.
        // Disabled and Pressed leave bg_highlight as it was, so a pressed button keeps any
        // highlight turned on by hovering.
        base.DoStateTransition(state, instant);

        switch (state)
        {
            case SelectionState.Disabled:
            break;
            case SelectionState.Normal:
            {
                Debug.Log("鼠标移出button上！");

                // A button without that child skips the toggle.
                if (null != gameObject.transform.FindChild("bg_highlight"))
                {
                    gameObject.transform.FindChild("bg_highlight").gameObject.SetActive(false);
                }
            }
            break;
            case SelectionState.Highlighted:
            {
                Debug.Log("鼠标移到button上！");

                if (null != gameObject.transform.FindChild("bg_highlight"))
                {
                    gameObject.transform.FindChild("bg_highlight").gameObject.SetActive(true);
                }
            }
            break;
            case SelectionState.Pressed:
            {
            }
                break;
        }
    }
    
}
