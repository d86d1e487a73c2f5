/*
 * Switches the view header between the logo with empty title text and a text-only title, and moves
 * the header between two fixed heights by rewriting its anchored position.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomEvent;
using DG.Tweening;
using Mivetix;

public class ViewTitle :MonoBehaviour
{
    public Image logoImage;
    public Text titleText;

    public void SetTitle(bool isHome = true,string title = "")
    {
        if (isHome)
        {
            logoImage.enabled = true;
            titleText.text = "";
        }
        else
        {
            logoImage.enabled = false;
            titleText.text = title;
        }
    }


    public void SetLowPos()
    {
        // The low position passes 42 as the y value, and SetHighPos passes 102.
        var vector3 = CalculationMethods.ModifyY(GetComponent<RectTransform>().anchoredPosition3D, 42f);
        GetComponent<RectTransform>().anchoredPosition3D = vector3;
    }

    public void SetHighPos()
    {
        var vector3 = CalculationMethods.ModifyY(GetComponent<RectTransform>().anchoredPosition3D, 102f);
        GetComponent<RectTransform>().anchoredPosition3D = vector3;

    }


}
