/*
 * Turns left and right slide input on the history list into page-slider left or right
 * notifications with no payload; up and down moves are ignored.
 */
using CustomEvent;
using Mivetix;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BrowseHistoryPanel : ListDataDoubleRollPanel, ISlideHandler
{
    public void OnSlide(AxisEventData eventData)
    {
        if (eventData.moveDir == MoveDirection.Left)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_Left_EVENT,null);
        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_RIGHT_EVENT,null);
        }
    }
}
