/*
 * Drives one chat bubble: it starts hidden, and Notify shows it at a local position, starts an
 * avatar download and hands the name, text, self flag and lifespan to the child implementation.
 * Disabling the object clears the pending avatar.
 */
using System.Collections;
using UnityEngine;

namespace RallaLia.Danmaku
{
    public class UINotifyChat : MonoBehaviour
    {
        UINotifyChat_Implementation implementation;
        string avatar;

        void Awake()
        {
            // Looked up once, so SetAlphaParameters and Notify need it present among the children
            // when the object wakes.
            implementation = GetComponentInChildren<UINotifyChat_Implementation>();
        }

        void Start()
        {
            gameObject.SetActive(false);
        }

        void OnDisable()
        {
            cancelSenderIcon();
        }

        public void SetAlphaParameters(float nearDistance, float farDistance, float nearAlphaValue, float farAlphaValue)
        {
            implementation.SetupAlphaCtrl(nearDistance, farDistance, nearAlphaValue, farAlphaValue);
        }

        public void Notify(Vector3 position, DanmakuReceiveData message, bool fromSelf, float lifespan = 3.0f)
        {
            gameObject.SetActive(true);
            transform.localPosition = position;
            getSenderIcon(message.avatar);
            implementation.Notify(message.nickname, message.comments, fromSelf, lifespan);
        }

        void getSenderIcon(string avatar)
        {
            // An empty avatar URL skips the download and leaves the previous texture in place.
            if (!string.IsNullOrEmpty(avatar))
            {
                this.avatar = avatar;
                StartCoroutine(GetSenderIcon(avatar));
            }
        }

        protected IEnumerator GetSenderIcon(string url)
        {
            var result = TextureManager.LoadAsync(url, 256, 256);
            yield return result;
            // The texture is applied only once the load has finished; the as cast gives null for
            // any texture that is not a Texture2D.
            if (result.isDone)
            {
                implementation.SetSenderTexture(result.texture as Texture2D);
            }
        }

        void getSenderIconCallback(object texture2D)
        {
            if (texture2D != null)
            {
                implementation.SetSenderTexture(texture2D as Texture2D);
            }
        }

        void cancelSenderIcon()
        {
            if (!string.IsNullOrEmpty(avatar))
            {
                StopCoroutine(GetSenderIcon(avatar));
                avatar = null;
            }
        }
    }
}
