// Stand-in for the "UI Controller" package: a UI part that is shown and hidden as a whole.
using UnityEngine;

namespace UIControllerDemo
{
    public class UIController : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
