/*
 * Statistics window with two pages: host and visitor messages switch which page is active. A slot
 * switch event shows the window and applies that slot's layout config for this window's name.
 */
using SoccerVR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StatisticWindow : UIWindow {

    [SerializeField]
    private GameObject page_1;
    [SerializeField]
    private GameObject page_2;
     private string windowName = "StatisticWindow";
    protected override void OnHide() {

    }

    protected override void OnShow() {
       
    }
	
    public override void Create() {

        SceneManager.CurScene.Events.AddListener(SceneFootball.Event_OnSlotSwitch, OnSwitch);
        
    }
    public override void ReceiveMessage(int msg, object param)
    {
        if (msg == (int)WindowMsgDef.StaticOfHost)
        {
            page_1.SetActive(true);
            page_2.SetActive(false);
        }else if(msg == (int)WindowMsgDef.StaticOfVisitor)
        {
            page_1.SetActive(false);
            page_2.SetActive(true);
        }
    }
    private void OnSwitch(object msg)
    {
        Show();
        // Show runs before the argument check, so the window appears even without a current slot.
        Event_OnSwitchArgs param = msg as Event_OnSwitchArgs;
        if (param == null || param.cur == null)
            return;
        UIConfig slotWindow = NavigationWindow.GetWindowConfigBySlot(scene, param.cur, windowName);
        AppliedFrom(slotWindow);
    }
}
