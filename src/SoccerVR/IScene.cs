/*
 * Base for a scene's root component. Preload makes it the current scene and runs OnPreload.
 * Loaded, Unload and SceneReturn wrap the other hooks, and Unload first detaches every widget
 * created through CreateSceneWidget. Widgets and the UI root are found or made on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// A SoccerVR scene's root object: its events, its UI root, its window layouts and the widgets
    /// it attaches, which are detached when it unloads.
    /// </summary>
    public abstract class IScene : MonoBehaviour
    {
        public MsgDispather<object> Events = new MsgDispather<object>("Scene");

        public SceneConfig Config = new SceneConfig();

        private UIManager uiRoot;

        private readonly List<ISceneWidget> widgets = new List<ISceneWidget>();

        public UIManager UIRoot
        {
            get
            {
                if (uiRoot == null)
                {
                    // A UIManager among the children is used first; only when none exists is a
                    // UIRoot child created, and either way it gets a back-reference to this scene.
                    uiRoot = GetComponentInChildren<UIManager>();
                    if (uiRoot == null)
                    {
                        GameObject go = new GameObject("UIRoot");
                        go.transform.SetParent(transform, false);
                        uiRoot = go.AddComponent<UIManager>();
                    }
                    uiRoot.scene = this;
                }
                return uiRoot;
            }
        }

        public T Get<T>() where T : ISceneWidget
        {
            for (int i = 0; i < widgets.Count; i++)
            {
                // The first widget assignable to T is returned, so a subclass widget answers for
                // its base type; if none matches, the result is null.
                T widget = widgets[i] as T;
                if (widget != null)
                    return widget;
            }
            return null;
        }

        public T CreateSceneWidget<T>() where T : ISceneWidget
        {
            T widget = gameObject.AddComponent<T>();
            widgets.Add(widget);
            // OnAttach runs after the widget is listed, so Get can already find it from inside
            // OnAttach.
            widget.OnAttach();
            return widget;
        }

        public void InvokeNextFrame(Action action)
        {
            StartCoroutine(NextFrame(action));
        }

        IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }

        public virtual IEnumerator Wait()
        {
            yield break;
        }

        protected abstract void OnPreload();

        protected abstract void OnLoaded();

        protected abstract void OnUnload();

        protected abstract void OnSceneReturn();

        public void Preload()
        {
            // Set before OnPreload so that the hook, and anything it calls, sees this scene as
            // current.
            SceneManager.CurScene = this;
            OnPreload();
        }

        public void Loaded()
        {
            OnLoaded();
        }

        public void Unload()
        {
            // Widgets are detached newest first; destroyed widgets compare equal to null and are
            // skipped.
            for (int i = widgets.Count - 1; i >= 0; --i)
            {
                if (widgets[i] != null)
                    widgets[i].OnDetach();
            }
            widgets.Clear();
            OnUnload();
        }

        public void SceneReturn()
        {
            OnSceneReturn();
        }
    }
}
