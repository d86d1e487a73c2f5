/*
 * Shows an on-screen keyboard panel under a given parent and sends its keys into an input field.
 * Show looks for an active panel below the parent with GetPanel, or builds one from the keyboard
 * resource with CreatePanel when none is found. It then sizes the keyboard cells, rebuilds the
 * layout, binds the input field and wires the return button. Pressing return runs the caller's
 * action and then Hide, which destroys the panel, so the next Show builds a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;                           //Required when using UI elements.
using UnityEngine.EventSystems;  //Required when using Event data
using Warn;
using RallaLia.UI;
using RallaLia;

namespace Global
{
    public class UIGlobalKeyboardPanel : MonoBehaviour     //Make sure to attach script to UI panel in inspector!
    {
        //This is used to send a NotificationCenter to the owner of this dialog who wants to know witch
        //button was clicked.
        private static int notificationHashcode;
        public static UIGlobalKeyboardPanel instance = null;

        public static UIGlobalKeyboardPanel GetInstence()
        {
            if (instance == null)
            {
                instance = new UIGlobalKeyboardPanel();
            }
            return instance;
        }

        static WaitForSeconds wait = new WaitForSeconds(3);

        public void Show(InputField inputField, RectTransform parent, float cellWidth = 40f,
                     float cellHeigh = 40f,
                    float cellSpacing_x = 2f,
                    float cellSpacing_y = 2f,
                    UnityEngine.Events.UnityAction returnButtonAction = null)
        {
            UIGlobalKeyboardPanel panel = GetPanel(parent);
            if (!panel)
                panel = CreatePanel(parent);

            // The layout lives on a child KeyboardManager, and the cell sizes must be set before
            // UpdateKeyboard so the rebuild uses them.
            var keyboardManager = panel.GetComponentInChildren<KeyboardManager>();

            keyboardManager.cellWidth = cellWidth;
            keyboardManager.cellHeigh = cellHeigh;
            keyboardManager.cellSpacing_x = cellSpacing_x;
            keyboardManager.cellSpacing_y = cellSpacing_y;

            keyboardManager.UpdateKeyboard();

            keyboardManager.keyboardInputField = inputField;

            // Hide is added after the caller's delegate, so on return the caller's action runs
            // first; when no action is given, the combined delegate holds only Hide.
            returnButtonAction += () => Hide(parent);

            keyboardManager.returnButton.GetComponent<Button>().onClick.AddListener(returnButtonAction);

        }


        public static void Hide(RectTransform parent)
        {
            UIGlobalKeyboardPanel panel = GetPanel(parent);
            if (panel) Destroy(panel.gameObject);
        }

        /// <summary>
        /// Only active panels are searched, and the first one found is reused.
        /// </summary>
        protected static UIGlobalKeyboardPanel GetPanel(RectTransform parent)
        {
            UIGlobalKeyboardPanel[] panels = 
                parent.gameObject.GetComponentsInChildren<UIGlobalKeyboardPanel>(false);
            if (panels.Length > 0) return panels[0]; else return null;
        }

        protected static UIGlobalKeyboardPanel CreatePanel(RectTransform parent)
        {
            GameObject panel =
            RallaLia.UI.UITools.AddChildFromRes(parent.gameObject, RallaLia.ResourceDefine.UI_GLOBAL_KEYBOARD_PANEL);
            // Moving the panel to the last sibling draws it above the parent's other children.
            panel.transform.SetAsLastSibling();
            return panel.GetComponent<UIGlobalKeyboardPanel>();
        }
    }
}
