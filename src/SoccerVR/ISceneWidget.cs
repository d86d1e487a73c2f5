/*
 * Base classes for scene-attached MonoBehaviours with empty attach and detach hooks, plus a
 * generic variant that lazily fetches the current scene as its typed scene.
 */
using UnityEngine;

namespace SoccerVR
{
    public abstract class ISceneWidget : MonoBehaviour
    {
        protected ISceneWidget() { }

        public virtual void OnAttach()
        {

        }

        public virtual void OnDetach()
        {

        }
    }

    public abstract class ISceneWidget<T> : ISceneWidget where T : IScene
    {
        protected ISceneWidget() { }

        private T belongScene = null;

        protected T CurScene
        {
            get
            {
                // The value is cached only once a cast succeeds, so if SceneManager.CurScene isn't
                // a T, it stays null and the lookup repeats on each access.
                if (null == belongScene)
                {
                    belongScene = SceneManager.CurScene as T;
                }

                return belongScene;
            }
        }

    }



}
