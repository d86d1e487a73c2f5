/*
 * Manages one full-screen mask under the main VR object and switches whether the tagged main
 * canvas takes pointer raycasts. Show finds the mask, even an inactive one, or creates it from the
 * resource. It then activates the mask and turns raycasts on the main canvas off. Hide deactivates
 * the mask unless an active object named WarningSubmitInfo or WarningInfo is found. Deactivating
 * or destroying the mask turns the main canvas raycasts back on.
 */
using UnityEngine;
using UnityEngine.EventSystems;  //Required when using Event data
namespace Warn
{
    public class UIFullScreenMask : MonoBehaviour
    {
        public static void Show()
        {
            UIFullScreenMask warnning = GetPanel();
            if (!warnning)
                warnning = CreatePanel();

            warnning.gameObject.SetActive(true);
            blocksCanvasRayCasts(false);
        }

        public static void Hide()
        {
            UIFullScreenMask warnning = GetPanel();
            if (warnning)
            {
                GameObject WarningSubmitInfo = GameObject.Find("WarningSubmitInfo");
                GameObject WarningInfo = GameObject.Find("WarningInfo");
                // GameObject.Find returns only active objects, so a found object that is also
                // activeSelf means that warning is still on screen and the mask stays up.
                if ((WarningSubmitInfo != null && WarningSubmitInfo.activeSelf) || (WarningInfo != null && WarningInfo.activeSelf))
                {
                    //something like not close it
                    warnning.gameObject.SetActive(true);
                }
                else
                {
                    warnning.gameObject.SetActive(false);
                }
            }
        }

        protected static UIFullScreenMask GetPanel()
        {
            UIFullScreenMask UIFullScreenMaskpanel = RallaLia.VrInterface.GetMain().gameObject.GetComponentInChildren<UIFullScreenMask>(true);
            if (UIFullScreenMaskpanel != null) return UIFullScreenMaskpanel; else return null;
        }

        protected static UIFullScreenMask CreatePanel()
        {
            GameObject panel = RallaLia.UI.UITools.AddChildFromRes(RallaLia.VrInterface.GetMain().gameObject, RallaLia.ResourceDefine.UI_FULLSCREEN_MASK);
            return panel.GetComponent<UIFullScreenMask>();
        }

        #region Canvas RayCasts
        /// <summary>
        /// when UIWarning were created,the click event on the left canvas is stopped until warning dissappear
        /// use blocksCanvasRayCasts to avoid this
        /// </summary>
        /// <param name="blocksRaycasts"></param>
        private static void blocksCanvasRayCasts (bool blocksRaycasts)
        {
            GameObject canvasgo = GameObject.FindWithTag("MainCanvas");
            if (canvasgo != null)
            {
                // Takes the first Canvas under the tagged object and sets blocksRaycasts on that
                // Canvas's CanvasGroup; with false, its elements stop receiving clicks.
                canvasgo.GetComponentInChildren<Canvas>().GetComponent<CanvasGroup>().blocksRaycasts = blocksRaycasts;
            }
        }

        private void OnDestroy()
        {
            blocksCanvasRayCasts(true);
           
        }

        private void OnDisable()
        {
            blocksCanvasRayCasts(true);
        }
        #endregion
    }
}
