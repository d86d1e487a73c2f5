/*
 * Click handler for one field of the set-username-and-password view. Start casts currentView to
 * that view. Each click shows a white title or a red error depending on the view's uplegal flag,
 * then runs the shared base click logic.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class InputTextControl_setPassword : InputTextControlBase, IPointerClickHandler
{
    SetUsernameAndPasswordView thisview;
    // Use this for initialization
    public new void Start()
    {
        base.Start();
     
        thisview = (SetUsernameAndPasswordView)currentView;
    }

    public new void OnPointerClick(PointerEventData eventData)
    {

        if (thisview.uplegal)
        {
            thisview.SetStateShow("设置用户名密码", Color.white);
        }
        else
        {
            thisview.SetStateShow("用户名不合法！长度限定3--30个字符，且不可以‘vr_’开头",Color.red);
        }
        base.OnPointerClick(eventData);
       
    }
}
