/*
 * Shows one chat bubble: Notify moves the item to its local origin, calls ChangeAlpha on
 * UINotifyAlpha, starts an upward tween on the parent UINotifyMove, fills the text and schedules a
 * fade-out after the lifespan. Text and panel are sized by measuring with the shared Text
 * component, so setContentText overwrites chatContent.text several times before writing the final
 * markup. After the fade, dispose deactivates the grandparent object and restores the default
 * icon; inactive objects are what UINotifyPool.Spawn hands out again.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RallaLia.Danmaku
{
    public class UINotifyChat_Implementation : MonoBehaviour
    {
        #region Interfaces

        public RectTransform chatPanel;
        public UnityEngine.UI.Image tipImage;
        public RawImage chatIcon;
        public UnityEngine.UI.Text chatContent;

        #endregion

        #region Variables

        private List<UnityEngine.UI.Image> panelImages;

        /// <summary>
        /// alphaCtrl comes from this object, moveCtrl and faceTarget from parents; all are fetched
        /// once in Awake.
        /// </summary>
        private UINotifyAlpha alphaCtrl;
        private UIFaceTarget faceTarget;
        private UINotifyMove moveCtrl;

        private bool notifying = false;

        /// <summary>
        /// The editor-assigned icon, captured in Awake and restored on dispose and whenever
        /// SetSenderTexture gets null.
        /// </summary>
        private Texture2D defaultIcon;

        /// <summary>
        /// Hex strings inserted into rich-text color tags by setContentText.
        /// </summary>
        private string textNameColor_Self = "#ADCAFD";
        private string textNameColor_Other = "#96b7e1";

        private string textContentColor_Self = "#FFFFFF";
        private string textContentColor_Other = "#000000";

        private Color panelColor_Self;
        private Color panelColor_Other;

        #endregion

        void Awake()
        {
            alphaCtrl = GetComponent<UINotifyAlpha>();
            moveCtrl = GetComponentInParent<UINotifyMove>();
            faceTarget = GetComponentInParent<UIFaceTarget>();
            // Parks the item far off-screen until notifyRoutine moves it to the origin.
            transform.localPosition = new Vector3(100000, 100000, 100000);

            defaultIcon = chatIcon.texture as Texture2D;
            // The tip image and the panel background are recoloured together in setupChatPanel.
            panelImages = new List<UnityEngine.UI.Image>(2);
            panelImages.Add(tipImage);
            panelImages.Add(chatPanel.GetComponent<UnityEngine.UI.Image>());
            //其他人的聊天消息背景-灰色
            panelColor_Other = new Color(212.0f / 255.0f, 212.0f / 255.0f, 212.0f / 255.0f);
            //自己的聊天消息背景-蓝色
            panelColor_Self = new Color(68.0f / 255.0f, 112.0f / 255.0f, 188.0f / 255.0f);
        }

        public void Notify(string nickname, string content, bool fromSelf, float lifespan)
        {
            notifying = true;
            notifyRoutine(nickname, content, fromSelf, lifespan);
        }

        public void SetupAlphaCtrl(float nearDistance, float farDistance, float nearAlpha, float farAlpha)
        {
            alphaCtrl.nearFadeDistance = nearDistance;
            alphaCtrl.farFadeDistance = farDistance;
            alphaCtrl.nearFadeAlpha = nearAlpha;
            alphaCtrl.farFadeAlpha = farAlpha;
        }

        public void SetSenderTexture(Texture2D texture2D)
        {
            chatIcon.texture = null != texture2D ? texture2D : defaultIcon;
        }

        void notifyRoutine(string nickname, string content, bool fromSelf, float lifespan)
        {
            transform.localPosition = Vector3.zero;
            alphaCtrl.ChangeAlpha(false);
            // Per UINotifyMove, the target is current y plus 60 times 5, so the parent rises 300
            // local units over 5 seconds.
            moveCtrl.DOMove(60, 5);
            setContentText(nickname, content, fromSelf);

            // The timer runs on this object, so deactivating it earlier stops the coroutine and
            // dispose never runs.
            StartCoroutine(timedDespawn(lifespan));
        }

        void setContentText(string nickname, string content, bool fromSelf)
        {
            // The nickname is cut to a preferred width of 64 and the content to 288 before their
            // widths are summed.
            nickname = getPreferredString(nickname, 64);
            content = getPreferredString(content, 288);

            float nnWidth = getStringWidth(nickname);
            float ctWidth = getStringWidth(content);

            // Example: a 90-wide nickname and 120-wide content sum to 210, above 200, so the
            // 50-high panel is used; the colon in the final markup is not counted.
            bool useBigPanel = nnWidth + ctWidth > 200;

            setupChatPanel(fromSelf, useBigPanel);
            if (fromSelf)
            {
                chatContent.text = string.Format("<color={0}>{1}:</color><color={2}>{3}</color>",
                    textNameColor_Self, nickname, textContentColor_Self, content);
            }
            else
            {
                chatContent.text = string.Format("<color={0}>{1}:</color><color={2}>{3}</color>",
                    textNameColor_Other, nickname, textContentColor_Other, content);
            }
        }

        void setupChatPanel(bool fromSelf, bool useBigPanel)
        {
            // Only the height changes; the width stays as the anchors give it.
            int height = useBigPanel ? 50 : 30;

            chatPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

            Color newColor = fromSelf ? panelColor_Self : panelColor_Other;
            foreach (var iter in panelImages)
            {
                iter.color = newColor;
            }
        }

        string getPreferredString(string source, float width)
        {
            // Measures by assigning to the visible Text, so chatContent.text holds probe values
            // until setContentText writes the final markup.
            chatContent.text = source;

            if (chatContent.preferredWidth > width)
            {
                int i;
                // Grows a prefix one character at a time until it overflows, leaving i as the
                // count that still fits; if 5 characters fit and the 6th overflows, the result is
                // those 5 plus "...", and if even the first overflows it is just "...". The
                // appended dots are not measured.
                for (i = 0; i < source.Length - 1; i++)
                {
                    chatContent.text = source.Remove(i + 1);
                    if (chatContent.preferredWidth > width)
                        break;
                }

                source = source.Remove(i) + "...";

            }

            return source;
        }

        public float getStringWidth(string source)
        {
            // Leaves chatContent.text set to source as a side effect.
            chatContent.text = source;
            return chatContent.preferredWidth;
        }

        System.Collections.IEnumerator timedDespawn(float lifespan)
        {
            yield return new WaitForSeconds(lifespan);

            // Hands dispose to DOFadeOut with a 0.2 duration.
            alphaCtrl.DOFadeOut(0.2f, dispose);
        }

        void dispose()
        {
            notifying = false;

            // The prefab must keep this object exactly two levels below the object that is hidden
            // and reused.
            transform.parent.parent.gameObject.SetActive(false);
            chatIcon.texture = defaultIcon;
        }

    }
}
