/*
 * Shows one shared dialog: Show logs the message, fills the texts and rebinds both buttons, so
 * each call replaces the actions of the call before it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SoccerVR
{
    /// <summary>
    /// The global dialog: a message with an ok and a cancel button, each of which closes it and
    /// runs its action.
    /// </summary>
    public class GlobalUIManager : VRSingleton<GlobalUIManager>
    {
        public GameObject Dialog;
        public Text Message;
        public Button OkButton;
        public Button CancelButton;
        public Text OkText;
        public Text CancelText;
        public GlobalUIIcon Icon { get; private set; }

        public void Show(string msg, Action ok = null, Action cancel = null, string okTxt = "", string cancelTxt = "", GlobalUIIcon icon = GlobalUIIcon.None)
        {
            Debug.LogWarningFormat("[GlobalUIManager] {0}", msg);
            // Icon is recorded even when Dialog is unassigned; each UI reference is checked, so a
            // missing one is skipped rather than thrown on.
            Icon = icon;
            if (Dialog)
                Dialog.SetActive(true);
            if (Message)
                Message.text = msg;
            Bind(OkButton, OkText, okTxt, ok);
            Bind(CancelButton, CancelText, cancelTxt, cancel);
        }

        private void Bind(Button button, Text label, string text, Action action)
        {
            if (!button)
                return;
            // An empty text keeps whatever the label already shows, which may be an earlier call's
            // text.
            if (label && !string.IsNullOrEmpty(text))
                label.text = text;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                // The dialog closes before the action runs, so an action that calls Show again
                // leaves the dialog open.
                if (Dialog)
                    Dialog.SetActive(false);
                if (action != null)
                    action();
            });
        }
    }
}
