/*
 * Shows a single global message panel under the main VR object, either with a button the user
 * presses to close it or as a timed message that hides itself. Show finds the panel, even an
 * inactive one, or creates it. It then resets the button and icon, fills the text slot chosen by
 * the mode, sets optional icons and shows the full-screen mask. Hide deactivates the panel and,
 * for a nonzero id, posts that notification and then removes it. Deactivating or destroying the
 * panel asks the mask to hide.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;                           //Required when using UI elements.
using UnityEngine.EventSystems;  //Required when using Event data
using Warn;

namespace Warn
{
    public class UIGlobalWarning : MonoBehaviour     //Make sure to attach script to UI panel in inspector!
    {
        /// <summary>
        /// Delay used by waitToHide; Show replaces it each time it starts a timer, so it holds the
        /// most recent w.
        /// </summary>
        static WaitForSeconds wait = new WaitForSeconds(3);

        /// <summary>
        /// The running auto-hide task, kept so that a newer timed message can stop the older timer.
        /// </summary>
        static Task task = null;

        public static void Show(string message, bool hasbtn = true, string buttonText = "好的", 
            Sprite sprite1 = null,Sprite sprite2 = null,float w = 3 , int notifitionID = 0)
        {
            UIGlobalWarning warnning = GetPanel();
            if (!warnning) warnning = CreatePanel();

            var btn = warnning.FindChild("Bg").transform.FindChild("Button").GetComponentInChildren<Button>(true);
            var icon = warnning.transform.GetChild(0).FindChild("Icon").GetComponent<Image>();
            var topText = warnning.FindChild("Bg").transform.FindChild("TopText").GetComponentInChildren<Text>(true);
            var btnText = warnning.FindChild("Bg").transform.FindChild("BtnText").GetComponentInChildren<Text>(true);
            btn.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
            warnning.gameObject.SetActive(true);



            Text target ; 
            // With a button, the message goes to TopText and BtnText is cleared; without one, it
            // goes to BtnText and TopText is cleared.
            if (hasbtn)
            {
                btn.gameObject.SetActive(true);
                target = topText;
                btnText.text = "";

                icon.gameObject.SetActive(false);//by default not show
                btn.GetComponentInChildren<Text>().text = buttonText;
                // Listeners are cleared first because the panel is reused across calls; otherwise
                // one press would run every earlier Hide with its old id.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(
                    ()=>
                    {
                        Hide(warnning, notifitionID);
                    }
                    );
            }
            else
            {
                target = btnText;
                topText.text = "";
                btn.gameObject.SetActive(false);
                // A negative w starts no timer, so the message stays until Hide is called; the
                // default w = 3 hides it 3 seconds after Show.
                if (w >= 0)
                {
                    wait = new WaitForSeconds(w);
                    // Stopping the previous task keeps an earlier timer from hiding this newer
                    // message before its own delay ends.
                    if (task != null) task.Stop();
                    task = new Task(waitToHide(warnning, notifitionID), false, true);
                }
            }

            target.text = message;

            if (sprite1 != null)
            {
                icon.gameObject.SetActive(true);
                icon.sprite = sprite1;
                // sprite2 is applied only together with sprite1, and it goes to the icon's child
                // named Image.
                if (sprite2 != null)
                {
                    Image subicon = icon.transform.FindChild("Image").GetComponent<Image>();
                    subicon.sprite = sprite2;
                }

            }
            else
            {
                icon.gameObject.SetActive(false);
            }

         

            UIFullScreenMask.Show();
        }

        public static void Hide(UIGlobalWarning warnning,int notifitionID)
        {
            if (!warnning)
            {
              warnning = GetPanel();
            }
            if (warnning)
            {
                // The panel is deactivated, not destroyed, so GetPanel still finds it and the
                // next Show reuses it.
                warnning.gameObject.SetActive(false);
            }
            //notificationCenter
            if (notifitionID != 0)
            {
                // Reached only for a nonzero id, so the default 0 notifies nobody; the post comes
                // before RemoveObsever for the same id.
                NotificationCenter.GetInstance().PostNotification(notifitionID, null);
                NotificationCenter.GetInstance().RemoveObsever(notifitionID, null);
            }
        }



        //公用方法 在 show方法里调用
        /// <summary>
        /// 获取子面板
        /// </summary>
        /// <returns></returns>
        protected static UIGlobalWarning GetPanel()
        {
            UIGlobalWarning UILotteryResultpanel = RallaLia.VrInterface.GetMain().gameObject.GetComponentInChildren<UIGlobalWarning>(true);
            if (UILotteryResultpanel != null)
            {
                return UILotteryResultpanel.GetComponent<UIGlobalWarning>();
            }
            else return null;
        }

        /// <summary>
        /// 创建子面板
        /// </summary>
        /// <returns></returns>
        protected static UIGlobalWarning CreatePanel()
        {
            GameObject panel =
            RallaLia.UI.UITools.AddChildFromRes(RallaLia.VrInterface.GetMain().gameObject, RallaLia.ResourceDefine.UI_GLOBAL_WARNING_INFO);
            panel.transform.SetAsLastSibling();
            return panel.GetComponent<UIGlobalWarning>();
        }

        static IEnumerator waitToHide(UIGlobalWarning warnning, int notifitionID)
        {
            // Yields the shared delay that Show set just before it created this task.
            yield return wait;
            Hide(warnning,notifitionID);

        }

        private void OnDestroy()
        {
            UIFullScreenMask.Hide();
        }

        /// <summary>
        /// Hide deactivates the panel, so this also runs after every Hide and lowers the mask
        /// unless UIFullScreenMask.Hide finds another warning still active.
        /// </summary>
        private void OnDisable()
        {
            UIFullScreenMask.Hide();
        }
    }
}
