/*
 * Shows a confirm dialog with submit and cancel buttons under the main VR object and reports the
 * choice through NotificationCenter. Show reuses an active dialog or creates one from the given
 * resource, falling back to the default dialog resource when none is passed. It fills Bg/Text and
 * both button labels, moves and scales Bg, records the notification id, shows the full-screen mask
 * and turns the dialog to the head rotation. A click posts the result to the recorded id, destroys
 * the dialog and asks the mask to hide. The id is static, so it is shared by every dialog and
 * holds whichever id was set last.
 */
using UnityEngine;
using UnityEngine.UI;                           //Required when using UI elements.
using UnityEngine.EventSystems;  //Required when using Event data
using Warn;
using RallaLia.UI;
using RallaLia;

namespace Warn
{
    /// <summary>
    /// to determine information
    /// max use notification to response
    /// </summary>
    public class UIGlobalSubmitWarnPanel : MonoBehaviour     //Make sure to attach script to UI panel in inspector!
    {
        //This is used to send a NotificationCenter to the owner of this dialog who wants to know witch
        //button was clicked.
        private static int notificationHashcode;
        public Button submitButton;
        public Button cancelButton;

        public static UIGlobalSubmitWarnPanel instance = null;
        public static UIGlobalSubmitWarnPanel GetInstence()
        {
            if (instance == null)
            {
                instance = new UIGlobalSubmitWarnPanel();
            }
            return instance;
        }

        static WaitForSeconds wait = new WaitForSeconds(3);



        #region methods for button right and wrong

        public void Show(string message, RallaLia.ResourceManage.NormalResource resource = null,
            int notification = -1, float Z = 299, float scale = 1f,
            bool followHead = false,
            string submitBtnTxt = "确定", string cancelBtnTxt = "取消")
        {
            UIGlobalSubmitWarnPanel warnning = GetPanel();
            // The resource matters only when no active dialog exists; an existing dialog is reused
            // as it is, whatever resource is passed.
            if (resource == null)
            {
                resource = ResourceDefine.UI_GLOBAL_SUBMIT_WARNING_PANEL;
            }
            if (!warnning)
            {
                warnning = CreatePanel(resource);
            }
            warnning.gameObject.SetActive(true);

            Text bodytext = warnning.transform
                .FindChild("Bg")
                .transform
                .FindChild("Text")
                .GetComponentInChildren<Text>();
            
            bodytext.text = message;

            (warnning.transform
               .FindChild("Bg")
               .GetComponent<RectTransform>())
               .position = new Vector3(0, 0, Z);
            // Together with the position set just above, Bg sits at world x 0, y 0 and z = Z,
            // scaled evenly; the defaults give z 299 and scale 1.
            warnning.transform.FindChild("Bg").transform.localScale = Vector3.one*scale;

            // A value of -1 leaves the id from the previous Show in place.
            if (notification != -1)
            {
                notificationHashcode = notification.GetHashCode();
            }
            // The mask turns off raycasts on the main canvas while the dialog is open.
            UIFullScreenMask.Show();

            Text leftText = warnning.transform
                .FindChild("Bg")
                .transform
                .FindChild("SubmitButton")
                .GetComponentInChildren<Text>();

            leftText.text = submitBtnTxt;

            Text rightText = warnning.transform
                .FindChild("Bg")
                .transform
                .FindChild("CancelButton")
                .GetComponentInChildren<Text>();

            rightText.text = cancelBtnTxt;

            warnning.transform.rotation = RallaLia.VrInterface.GetHeadRotation();
        }

        public void OnSubmitButtonClicked()
        {
            // Submit posts 1 as the second string and cancel posts 0, so the receiver tells the
            // two buttons apart by that value.
            string[] userInfo = { "0" + "", "1" + "" };
            NotificationCenter.GetInstance().PostNotification(notificationHashcode, userInfo);

            Destroy(gameObject);
            UIFullScreenMask.Hide();
        }

        public void OnCancelButtonClicked()
        {
            string[] userInfo = { "0" + "", "0" + "" };
            NotificationCenter.GetInstance().PostNotification(notificationHashcode, userInfo);

            Destroy(gameObject);
            UIFullScreenMask.Hide();
        }


        /// <summary>
        /// With a null argument, the first active dialog is looked up instead. This path posts no
        /// notification, and it asks the mask to hide whether or not a dialog was found.
        /// </summary>
        public static void Hide(UIGlobalSubmitWarnPanel warnning)
        {
            if (!warnning)
            {
                warnning = GetPanel();
            }
            if (warnning) Destroy(warnning.gameObject);

            UIFullScreenMask.Hide();
        }
        #endregion methods for button right and wrong

        /// <summary>
        /// Inactive dialogs are skipped here, so Show reuses only a dialog that is currently
        /// active.
        /// </summary>
        protected static UIGlobalSubmitWarnPanel GetPanel()
        {
            UIGlobalSubmitWarnPanel[] UIGlobalSubmitWarnPanelpanels = RallaLia.VrInterface.GetMain().gameObject.GetComponentsInChildren<UIGlobalSubmitWarnPanel>(false);
            if (UIGlobalSubmitWarnPanelpanels.Length > 0) return UIGlobalSubmitWarnPanelpanels[0]; else return null;
        }

        protected static UIGlobalSubmitWarnPanel CreatePanel(RallaLia.ResourceManage.NormalResource resource)
        {
            GameObject panel =
            RallaLia.UI.UITools.AddChildFromRes(RallaLia.VrInterface.GetMain().gameObject, resource);
            panel.transform.SetAsLastSibling();
            return panel.GetComponent<UIGlobalSubmitWarnPanel>();
        }
    }
}
