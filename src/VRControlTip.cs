/*
 * Tip that destroys itself on click and stores true for its preferenceKey under the VRControlTip
 * preference group.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 目标视野界面的Tip
/// </summary>
public class VRControlTip : MonoBehaviour,IPointerClickHandler
{
    string m_preferenceKey = "";

    public string preferenceKey { get { return m_preferenceKey; } set { m_preferenceKey = value; } }

    public void OnPointerClick(PointerEventData eventData)
    {
        DestroyImmediate(gameObject);
        PlayerPrefTools.SetBool("VRControlTip", this.preferenceKey, true);
    }
}
