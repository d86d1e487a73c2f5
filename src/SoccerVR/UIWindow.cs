/*
 * Windows are created by UIManager, which sets scene and calls Create. Show and Hide change the
 * object's active state before calling the subclass hooks, so OnShow runs on an active object and
 * OnHide on an inactive one. The remaining methods are thin setters on the window's transform.
 */
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// A window of a scene's UI root: shown and hidden, placed by a layout, told messages by id.
    /// </summary>
    public abstract class UIWindow : MonoBehaviour
    {
        public IScene scene;

        public void Show()
        {
            gameObject.SetActive(true);
            OnShow();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            OnHide();
        }

        protected abstract void OnShow();

        protected abstract void OnHide();

        public virtual void Create()
        {
        }

        /// <summary>
        /// By default param is ignored and the plain Create runs; subclasses that need a parameter
        /// override this.
        /// </summary>
        public virtual void Create(object param)
        {
            Create();
        }

        public virtual void ReceiveMessage(int msg, object param)
        {
        }

        public void AppliedFrom(UIConfig config)
        {
            // A missing layout leaves the transform unchanged.
            if (config == null)
                return;
            transform.localPosition = config.LocalPos;
            transform.localEulerAngles = config.LocalEuler;
            transform.localScale = config.LocalScale;
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent, false);
        }

        public void SetAsFirstSibling()
        {
            transform.SetAsFirstSibling();
        }

        public void SetAsLastSibling()
        {
            transform.SetAsLastSibling();
        }

        public void SetLocalPosition(Vector3 pos)
        {
            transform.localPosition = pos;
        }

        public void SetLocalScale(Vector3 scale)
        {
            transform.localScale = scale;
        }
    }
}
