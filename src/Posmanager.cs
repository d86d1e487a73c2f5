/*
 * Turns three sliders into the local position of ObjPos every frame and prints the values to Tip.
 * The six Click methods nudge one slider up or down, and the next Update picks up the change.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Posmanager : MonoBehaviour, IPointerClickHandler
{

      public  Text Tip;
      public Slider xPos;
      public Slider yPos;
      public Slider zPos;
      public float xStr;
      public float yStr;
      public float zStr;
   public Transform ObjPos;
             
    void Start ()
      {

        // Starting at 0.5 puts ObjPos at the origin, since TransformFun maps 0.5 to zero.
        xPos.value = 0.5f;
        yPos.value = 0.5f;
        zPos.value = 0.5f;

      }
	

	void Update ()
      {

        TransformFun();
        Tip.text = "x  : " + xStr + "\n" +
                   "y  : " + yStr + "\n" +
                   "z  :  " + zStr;
        ObjPos.transform.localPosition = new Vector3(xStr, yStr, zStr);
         
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Centres each slider at 0.5 and rounds to one decimal: x or y at 0.75 gives 256, and z at
    /// 0.75 gives 2048.
    /// </summary>
    void TransformFun()
    {
        xStr = (float)Math.Round((xPos.value - 0.5) * 1024.0, 1);
        yStr = (float)Math.Round((yPos.value - 0.5) * 1024.0, 1);
        zStr = (float)Math.Round((zPos.value - 0.5) * 8192.0, 1);   
    }

    /// <summary>
    /// An x or y step of 0.002 moves ObjPos by 2.048 units before rounding, while the z buttons
    /// step 0.0002, about 1.64 units. The slider clamps the value to its range, so steps stop at
    /// the ends.
    /// </summary>
    public void ClickAX()
    {
        float cx = xPos.value;
        cx += 0.002f;
        xPos.value = cx;
          
    }

    public void ClickAY()
    {
        float cy = yPos.value;
        cy += 0.002f;
        yPos.value = cy;
    }

    public void ClickSZ()
    {
        float cz = zPos.value;
        cz -= 0.0002f;
        zPos.value = cz;
    }

    public void ClickSX()
    {
        float cx = xPos.value;
        cx -= 0.002f;
        xPos.value = cx;
    }

    public void ClickSY()
    {
        float cy = yPos.value;
        cy -= 0.002f;
        yPos.value = cy;
    }

    public void ClickAZ()
    {
        float cz = zPos.value;
        cz += 0.0002f;
        zPos.value = cz;
    }
}
