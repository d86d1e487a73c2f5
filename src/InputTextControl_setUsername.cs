/*
 * Works like the sibling set-password control, but tests the view's downlegal flag and shows the
 * password error when it is false, before running the base click logic.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class InputTextControl_setUsername : InputTextControlBase, IPointerClickHandler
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

        if (thisview.downlegal)
        {
            thisview.SetStateShow("设置用户名密码", Color.white);
        }
        else
        {
            thisview.SetStateShow("密码不合法!",Color.red);
        }
        base.OnPointerClick(eventData);

    }
}
