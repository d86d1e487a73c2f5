/*
 * Lists the players of the host or visitor team and drives the detail panel. Start wires every
 * row's pointer entry to TextHandlerEnterAction, which highlights that row, dims the others, moves
 * the detail cursor to it, loads that player's data and shows the panel. When the pointer leaves
 * the window, all rows go back to normal and the panel hides. Window messages choose which team
 * list is visible, and a slot switch event shows the window and applies the slot's layout config.
 */
using UnityEngine;
using SoccerVR;
using UnityEngine.EventSystems;
using System.Linq;
public class PlayerInfoWindow : UIWindow, IPointerExitHandler
{
    private string windowName = "PlayerInfoWindow";
    private PlayerInfoHandler[] texthandlers;
    [SerializeField]
    private PlayerDetailWindow detailWindow;
    [SerializeField]
    private GameObject team_1;
    [SerializeField]
    private GameObject team_2;
    private PlayerInfoHandler currentHandler;
    private void Start()
    {
        // The true argument includes inactive children, so rows in the hidden team list are wired
        // too. Wiring happens only here, so rows added later get no action.
        texthandlers = gameObject.GetComponentsInChildren<PlayerInfoHandler>(true);
        for (int i = 0; i < texthandlers.Length; i++)
        {
            texthandlers[i].enterAction = TextHandlerEnterAction;
        }
    }

    private void TextHandlerEnterAction(PlayerInfoHandler handler)
    {
        currentHandler = handler;
        currentHandler.SetState(PlayerInfoHandler.HandlerState.Select);

        for(int i = 0; i < texthandlers.Length; i ++)
        {
            if(handler != texthandlers[i])
                texthandlers[i].SetState(PlayerInfoHandler.HandlerState.unSelect);
        }

        detailWindow.SetCursorPosition(currentHandler.transform);
        // The team index comes from the name "Players-<team>" of the list the row is in, the player
        // index from the row's place in that list.
        detailWindow.SetIndex(currentHandler.transform.parent.name.Replace("Players-", ""), currentHandler.transform.GetSiblingIndex().ToString());
        detailWindow.Show();
    }

    private void TextHandlerExitAction(PlayerInfoHandler handler)
    {
        for(int i =0; i < texthandlers.Length; i ++)
        {
            texthandlers[i].SetState(PlayerInfoHandler.HandlerState.None);

        }
        currentHandler = null;
        detailWindow.Hide();
    }

    protected override void OnHide()
    {
    }

    protected override void OnShow()
    {

    }

    public override void ReceiveMessage(int msg, object param)
    {
        base.ReceiveMessage(msg, param);
        if(msg == (int)WindowMsgDef.PlayerInfoOfHost)
        {
            team_1.SetActive(true);
            team_2.SetActive(false);
        }else if(msg == (int)WindowMsgDef.PlayerInfoOfVisitor)
        {
            team_1.SetActive(false);
            team_2.SetActive(true);
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // The handler argument goes unused by TextHandlerExitAction, so null is passed.
        TextHandlerExitAction(null);
    }

    public override void Create()
    {
        SceneManager.CurScene.Events.AddListener(SceneFootball.Event_OnSlotSwitch, OnSwitch);
    }

    private void OnSwitch(object msg)
    {
        // Show runs before the argument check, so the window appears even when the event carries
        // no current slot.
        Show();
        Event_OnSwitchArgs param = msg as Event_OnSwitchArgs;
        if (param == null || param.cur == null)
            return;
        UIConfig slotWindow = NavigationWindow.GetWindowConfigBySlot(scene, param.cur, windowName);
        AppliedFrom(slotWindow);
    }
}
