/*
 * Abstract base for views that keep the right-panel toggling transitions and must supply a title,
 * button highlighting and a status line; state and time-limit queries default to no state and
 * false.
 */
using UnityEngine;
using RallaLia.UI;

public abstract class CurrentView : UITransitionView_enableRightpart

{
    public abstract string GetViewTitle();
    public abstract void LightButtons(ButtonName buttonName,bool light);

    public abstract void SetStateShow(string str, Color color);

    public virtual TextState GetState()
    {
        return TextState.StateNull;
    }



    public virtual bool WithinTimeLimit()
    {
        return false;
    }



}
