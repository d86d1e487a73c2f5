/*
 * Abstract Unity component base for screens, with four lifecycle hooks that receive the screen's
 * context and by default only log the resource name with the event.
 */
using UnityEngine;

namespace RallaLia.UI
{
    public abstract class BaseView : MonoBehaviour
    {
        public virtual void OnEnter(BaseContext context)
        {
            Debug.Log(context.UIRes.Name + " enter");

        }

        public virtual void OnExit(BaseContext context)
        {
            Debug.Log(context.UIRes.Name + " exit");
        }

        public virtual void OnPause(BaseContext context)
        {
            Debug.Log(context.UIRes.Name + " pause");
        }

        public virtual void OnResume(BaseContext context)
        {
            Debug.Log(context.UIRes.Name + " resume");
        }
    }
}
