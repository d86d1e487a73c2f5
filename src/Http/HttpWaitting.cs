/*
 * Shows a modal waiting spinner under the view root that ContextManager reports. Show looks for an
 * active HttpWaitting under that root and, if none is found, instantiates the WaitingPanel
 * resource there. It then moves the panel to the last sibling so it draws above the others, and
 * activates it. Hide deactivates the first active panel. While the component is enabled, it turns
 * its image in fixed steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;

namespace Http
{
    public class HttpWaitting : MonoBehaviour
    {
        public Image image;
        const string PREFAB_PATH = "Prefabs/Dialogs/WaittingPanel";
        /// <summary>
        /// One WaitForSeconds is reused by every pass of the loop. At 0.1 s per -45 degree step,
        /// the image makes a full clockwise turn every 0.8 s.
        /// </summary>
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        void OnEnable()
        {
            // Unity stops a GameObject's coroutines when the object is deactivated, so the spin
            // restarts here each time the panel is enabled.
            StartCoroutine(Rotate());
        }

        
        IEnumerator Rotate()
        {
            while (true)
            {
                yield return wait;
                image.transform.Rotate(Vector3.forward, -45);
            }
        }

        public static void Show()
        {
            var panel = GetPanel();
            if (!panel) panel = CreatePanel();

            panel.transform.SetAsLastSibling();
            panel.gameObject.SetActive(true);
        }

        public static void Hide()
        {
            var panel = GetPanel();
            if (panel) panel.gameObject.SetActive(false);
        }


        protected static HttpWaitting GetPanel()
        {
            if (ContextManager.Instance.ViewRoot())
            {
                // includeInactive is false, so panels that Hide has deactivated are not searched;
                // only the first active one is returned.
                var panels = ContextManager.Instance.ViewRoot().GetComponentsInChildren<HttpWaitting>(false);
                if (panels != null && panels.Length > 0)
                    return panels[0];
            }

            return null;
        }

        protected static HttpWaitting CreatePanel()
        {
            if (ContextManager.Instance.ViewRoot())
            {
                var go = UITools.AddChild(ContextManager.Instance.ViewRoot().gameObject,
                    Singleton<VRResourceManager>.Instance.Load(ResourceDefine.WaitingPanel) as GameObject);
                go.name = "WattingPanel";
                // Making it the last sibling puts the new panel above the other children of the
                // view root when it is drawn.
                go.transform.SetAsLastSibling();

                return go.GetComponent<HttpWaitting>();
            }
            return null;
        }
    }
}
