/*
 * A VR confirmation panel whose answer is sent as a notification. Show finds the scene object
 * named WarningSubmitInfo or creates one, sets the message and button labels, places and scales
 * Bg, opens the reticle and records the notification hash. Submit posts { "0", "1" } and cancel
 * posts { "0", "0" } to that hash, then the panel is destroyed. OnEnable starts a 5-second
 * AutoHide that answers cancel. Disabling or destroying the panel hides the full-screen mask.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;

namespace Warn
{
    /// <summary>
    /// 观影警告：点播/直播 ： [主页按钮 | 进入拿片按钮]
    /// </summary>
    public class UISubmitWarnning : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives each panel: a Show without a notification (-1) posts to the hash
        /// from the previous Show. Int32.GetHashCode returns the value itself, so 42 is stored as
        /// 42.
        /// </summary>
        private static int notificationHashcode;

        public static UISubmitWarnning instance = null;

        public Button submitButton;
        public Button cancelButton;
        public Text wait_text;
        private static WaitForSeconds wait = new WaitForSeconds(3);

        public static UISubmitWarnning GetInstence()
        {
            if (instance == null)
            {
                instance = new UISubmitWarnning();
            }
            return instance;
        }

        public static bool follow = false;
        public void Update()
        {
            if (follow)
            {
                Quaternion rot = VrInterface.GetHeadRotation();

                transform.localRotation = rot;
            }
        }


        /// <summary>
        /// 显示提示文字
        /// </summary>
        /// <param name="message">显示提示文字访问</param>
        /// <param name="notification">消息注册HashCode</param>
        /// <param name="Z"></param>
        /// <param name="scale"></param>
        /// <param name="followHead"></param>
        public void Show(string message, int notification = -1, float Z = 299f, float scale = 1f, bool followHead = false, string submitBtnTxt = "确 定", string cancelBtnTxt = "取 消")
        {
            UISubmitWarnning panel = GetPanel();
            if (!panel)
                panel = CreatePanel();

            // A panel that was inactive starts AutoHide from OnEnable; a panel already showing
            // restarts it here, so each Show resets the 5-second cancel countdown.
            bool wasActive = panel.gameObject.activeInHierarchy;
            panel.gameObject.SetActive(true);
            if (wasActive)
            {
                panel.StopAllCoroutines();
                panel.StartCoroutine(panel.AutoHide());
            }

            //设置text
            Text text = panel.transform.FindChild("Bg").transform.FindChild("Text").GetComponentInChildren<Text>();
            text.text = message;
            panel.FindChild("Bg").GetComponent<RectTransform>().localPosition = new Vector3(0f, 0.05f, 4.8f);
            panel.FindChild("Bg").transform.localScale = new Vector3(0.007f, 0.007f, 0.007f);

            #region init button
            if (notification != -1)
                notificationHashcode = notification.GetHashCode();
            #endregion
            MovieMgr.Instance.CurrentUserData.recticle.OpenRecticle();



            // Button labels are set on every Show, so the default texts return unless new ones are
            // passed.
            panel.transform.FindChild("Bg").transform.FindChild("SubmitButton").GetComponentInChildren<Text>().text = submitBtnTxt;
            panel.transform.FindChild("Bg").transform.FindChild("CancelButton").GetComponentInChildren<Text>().text = cancelBtnTxt;

            panel.transform.rotation = VrInterface.GetHeadRotation();
        }


        void OnEnable()
        {
            StartCoroutine(AutoHide());
        }

        IEnumerator AutoHide()
        {
            Debug.Log("自动取消");
            float rote = 5f;
            yield return new WaitForSeconds(rote);
            OnCancelButtonClicked();
        }

        /// <summary>
        /// After one frame, counts down 5, 4, 3, 2, 1 one second apart and then submits, about five
        /// seconds in all.
        /// </summary>
        IEnumerator ShowText()
        {
            yield return 0;
            int count = 5;

            while (count > 0)
            {
                wait_text.text = "沉默了（" + count + "）s后，还是参与一下吧";
                yield return new WaitForSeconds(1f);
                count--;
            }
            OnSubmitButtonClicked();


        }
        /// <summary>
        /// 点击了确认：点播/直播 | 主页/拿片
        /// </summary>
        public void OnSubmitButtonClicked()
        {
            // The second entry carries the choice to the listener: "1" here and "0" from cancel;
            // the first entry is "0" in both.
            String[] result2 = new String[] { 0 + "", 1 + "" };
            NotificationCenter.GetInstance().PostNotification(notificationHashcode, result2);
            Hide();
        }

        void OnDestroy()
        {
            // The mask is hidden on disable and on destroy, so it goes however the panel leaves.
            UIFullScreenMask.Hide();
        }

        void OnDisable() {
            UIFullScreenMask.Hide();
        }

        /// <summary>
        /// 点击了取消：点播/直播 | 主页/拿片
        /// </summary>
        public void OnCancelButtonClicked()
        {
            String[] result2 = new String[] { 0 + "", 0 + "" };
            NotificationCenter.GetInstance().PostNotification(notificationHashcode, result2);
            Hide();
        }

        /// <summary>
        /// Static and found by name, so it can close the panel without a reference to it; the
        /// reticle closes even when no panel exists.
        /// </summary>
        public static void Hide()
        {
            MovieMgr.Instance.CurrentUserData.recticle.CloseRecticle();
            UISubmitWarnning panel = GetPanel();
            if (panel)
                GameObject.Destroy(panel.gameObject);

        }

        protected static UISubmitWarnning GetPanel()
        {
            GameObject obj = GameObject.Find("WarningSubmitInfo");
            return obj != null ? obj.GetComponent<UISubmitWarnning>() : null;
        }

        protected static UISubmitWarnning CreatePanel()
        {
            GameObject gameObject = UITools.AddChildFromRes(null, RallaLia.AutoResourceDefine.WarningSubmitInfo);
            // Placed last among its siblings so that Unity UI draws it over them.
            gameObject.transform.SetAsLastSibling();
            return gameObject.GetComponent<UISubmitWarnning>();
        }

    }
}
