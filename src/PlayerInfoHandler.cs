/*
 * Marks one player row: it recolors its listed texts by selection state and reports pointer entry
 * to whatever owner set enterAction. Pointer exit does nothing here; the owning window handles
 * leaving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerInfoHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Color normalColor;
    public Color demitint;
    public Color selectColor;
    public List<Text> tweenTexts = new List<Text>();
    public Action<PlayerInfoHandler> enterAction;
    public enum HandlerState
    {
        None,
        Select,
        unSelect
    }

    public void SetState(HandlerState state)
    {
        for(int i =0; i < tweenTexts.Count; i ++)
        {
            // None uses normalColor, unSelect uses demitint, and any other state, that is Select,
            // uses selectColor.
            if(state == HandlerState.None)
            {
                tweenTexts[i].color = normalColor;
            }else if(state == HandlerState.unSelect)
            {
                tweenTexts[i].color = demitint;
            }else
            {
                tweenTexts[i].color = selectColor;
            }
        }
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (enterAction != null)
            enterAction(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
     
    }
}
