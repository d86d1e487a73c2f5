/*
 * Dialog that plays its child sprite-frame animation in reverse when entered, before the base
 * entry runs.
 */
using UnityEngine;
using RallaLia.UI;

public class LogOutDialog : UITransitionDialog
{

    public LogOutDialog()
    {
    }
    public override void OnEnter(BaseContext context)
    {
        GetComponentInChildren<SpriteFrameAnimation>().PlayReverse();
        base.OnEnter(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }
}
