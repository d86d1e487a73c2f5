/*
 * Groups one scroll item's graphics and forwards scroll input. UIItem caches the Images and Texts
 * under an item so UIScrollView3D can change their alpha or toggle them together.
 * UIScrollViewOperation only passes a speed on to UIScrollView3D.Move.
 */
using UnityEngine;

namespace VR_UI_SYSTEM
{
    public class UIItem
    {
        public UnityEngine.UI.Image[] images = null;
        public UnityEngine.UI.Text[] texts = null;
        public Transform _transform = null;

        public UIItem(Transform _transform)
        {
            this._transform = _transform;
            this.images = this._transform.GetComponentsInChildren<UnityEngine.UI.Image>();
            this.texts =  this._transform.GetComponentsInChildren<UnityEngine.UI.Text>();
        }

        public void SetAlpha(float alpha)
        {
            // Only alpha changes; red, green and blue keep their current values.
            for (int i = 0; i < images.Length; i++)
                images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, alpha);
            for (int i = 0; i < texts.Length; i++)
                texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, alpha);
        }

        public bool enabled
        {
            set
            {
                for (int i = 0; i < images.Length; i++)
                    images[i].enabled = value;
                for (int i = 0; i < texts.Length; i++)
                    texts[i].enabled = value;
            }
            // The getter reads the first Image only, so it needs at least one Image found at
            // construction.
            get
            {
                return images[0].enabled;
            }
        }
    }

    public class UIScrollViewOperation
    {
        private UIScrollView3D scrollView = null;
        public UIScrollViewOperation(UIScrollView3D scrollView)
        {
            this.scrollView = scrollView;
        }
        public void Move(float Speed)
        {
            scrollView.Move(Speed);
        }
    }
}
