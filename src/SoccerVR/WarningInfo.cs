/*
 * SetMessageBoxShow fills the texts, stores the callback, hooks the close button once, activates
 * the box and starts the fade. Close deactivates it and then runs the stored callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SoccerVR
{
    /// <summary>
    /// A notice box (prefab "Prefabs\WarnInfo"): fades in with its title and message, and closes
    /// on its button, then calls back.
    /// </summary>
    public class WarningInfo : MonoBehaviour
    {
        public Text Title;
        public Text Message;
        public Button CloseButton;

        private Action onClose;

        public void SetMessageBoxShow(string title, string msg, float fadeTime, Action onClose)
        {
            if (Title != null)
                Title.text = title;
            if (Message != null)
                Message.text = msg;
            this.onClose = onClose;
            if (CloseButton != null)
            {
                // Removing before adding keeps repeated shows from calling Close twice per click.
                CloseButton.onClick.RemoveListener(Close);
                CloseButton.onClick.AddListener(Close);
            }
            gameObject.SetActive(true);
            // The coroutine needs the object active, which is why it starts after SetActive.
            StartCoroutine(FadeIn(fadeTime));
        }

        IEnumerator FadeIn(float fadeTime)
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            // With no CanvasGroup, the box appears without a fade.
            if (group == null)
                yield break;
            for (float t = 0f; t < fadeTime; t += Time.deltaTime)
            {
                // Alpha rises linearly, e.g. 0.5 halfway through; a fadeTime of zero or less goes
                // straight to full.
                group.alpha = t / fadeTime;
                yield return null;
            }
            group.alpha = 1f;
        }

        public void Close()
        {
            // Deactivating also stops a fade that is still running.
            gameObject.SetActive(false);
            if (onClose != null)
                onClose();
        }
    }
}
