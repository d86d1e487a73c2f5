/*
 * Action bar for select mode that turns clicks on its confirm, cancel and select-all buttons into
 * the ConfirmClick, ChannelClick and SelectAllClick callbacks; a callback left null is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectWithDelete : MonoBehaviour
{
    public Text SelectText;
    public Button ConfirmButton;
    public Button ChannelButton;
    public Button SelectAllButton;
    /// <summary>
    /// Set by the owning panel; each click wrapper checks for null before invoking.
    /// </summary>
    public Action ConfirmClick;
    public Action ChannelClick;
    public Action SelectAllClick;

    public void Awake()
    {
        ConfirmButton.onClick.AddListener(Confirm);
        ChannelButton.onClick.AddListener(Channel);
        SelectAllButton.onClick.AddListener(OnSelectAllClick);
    }

    private void Confirm()
    {
        if (ConfirmClick != null)
            ConfirmClick();
    }

    private void Channel()
    {
        if (ChannelClick != null)
            ChannelClick();
    }

    /// <summary>
    /// Setting raycastTarget along with interactable also stops the disabled button's image from
    /// catching pointer events.
    /// </summary>
    public void EnableConfirmBtn(bool confirm)
    {
        ConfirmButton.interactable = confirm;
        ConfirmButton.image.raycastTarget = confirm;
    }

    public void EnableAllBtn(bool show)
    {
        // The confirm, select-all and cancel buttons are all changed together.
        ConfirmButton.interactable = show;
        ConfirmButton.image.raycastTarget = show;
        SelectAllButton.interactable = show;
        SelectAllButton.image.raycastTarget = show;
        ChannelButton.interactable = show;
        ChannelButton.image.raycastTarget = show;
    }

    void OnSelectAllClick()
    {
        if (SelectAllClick != null)
            SelectAllClick();
    }

    public void SetSelectText(string txt)
    {
        SelectText.text = txt;
    }
}
