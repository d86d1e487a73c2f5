/*
 * Keeps a stack of scene contexts, each with its own stack of view contexts, plus one current
 * dialog. It makes the matching BaseView lifecycle calls (OnEnter, OnPause, OnResume, OnExit) as
 * contexts are shown, replaced or popped. Views are looked up on demand through the resource
 * manager and parented under the canvases that a loaded UIScene registers with Init. PushScene and
 * PopScene update the stacks first and then start a TransitionKit fade, setting a busy flag that
 * turns most navigation calls into no-ops. OnWillLoadScene and OnSceneLoaded then notify the scene
 * now on top, and OnBack maps the back action onto these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TransitionKit;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using RallaLia.ResourceManage;

namespace RallaLia.UI
{
    public class ContextManager : Singleton<ContextManager>
    {
        /// <summary>
        /// Parent for views whose context has AddToRoot set; assigned by Init, which
        /// UIScene.OnEnter calls, so it holds the most recently entered scene's rootView.
        /// </summary>
        private Transform _view_canvas;
        /// <summary>
        /// Parent for every dialog, whatever its AddToRoot value; also assigned by Init.
        /// </summary>
        private Transform _dialog_canvas;
        /// <summary>
        /// Scene contexts in navigation order; the top is the scene being shown or being faded to.
        /// </summary>
        Stack<BaseContext> _sceneStack = new Stack<BaseContext>();
        /// <summary>
        /// Per-scene view stacks keyed by scene context. An entry is added when a scene is pushed
        /// or reserved and kept while scenes above it are shown, so RestoreView can bring its views
        /// back when that scene returns to the top.
        /// </summary>
        Dictionary<BaseContext, Stack<BaseContext>> viewsInScene = new Dictionary<BaseContext, Stack<BaseContext>>();
        /// <summary>
        /// The current dialog; HideDialog only pauses it, so it stays set until another dialog
        /// replaces it or a scene change clears it.
        /// </summary>
        BaseContext _activeDialog = null;
        BaseContext _activeScene = null;
        BaseContext _activeContext = null;
        /// <summary>
        /// True from the start of a fade until TransitionKit reports completion; while set, the
        /// view, dialog and scene navigation methods return without acting.
        /// </summary>
        private bool _transitionExecuting = false;
        private VRResourceManager resourceManager;
        private List<BaseContext> _listPersistent = new List<BaseContext>();

        /// <summary>
        /// 场景stack将被清空要触发的事件
        /// </summary>
        public OnQuitDel OnScnenStackWillEmpty = null;

        /// <summary>
        /// 是否截获返回操作
        /// </summary>
        public UnityAction OnCustomBack = null;

        /// <summary>
        /// 当前顶层场景
        /// </summary>
        public BaseContext ActiveContext
        {
            // The context last entered or resumed, whether scene, view or dialog; OnBack decides
            // what to do from its type.
            get { return _activeContext; }
        }

        /// <summary>
        /// 当前顶层场景
        /// </summary>
        public BaseContext ActiveScene
        {
            get { return _activeScene; }
        }

        public void Awake()
        {
            TransitionKit.TransitionKit.keepTransitionKitInstance = true;
            // These two handlers are what notify scenes around every fade started by PushScene or
            // PopScene.
            TransitionKit.TransitionKit.instance.onTransitionComplete += OnSceneLoaded;
            TransitionKit.TransitionKit.instance.onWillLoadScene += OnWillLoadScene;
            resourceManager = VRResourceManager.Instance;
        }

        /// <summary>
        /// 清空场景栈
        /// </summary>
        /// <returns></returns>
        public bool BackToSplash()
        {
            // The stacks are cleared before a direct SceneManager load, which bypasses
            // TransitionKit and leaves the busy flag untouched.
            ClearStack();
            SceneManager.LoadScene(ContextDefine.scene_Splash.UIRes.Name);
            return true;
        }


        /// <summary>
        /// 清空场景栈
        /// 并释放资源
        /// </summary>
        /// <returns></returns>
        bool ClearStack()
        {
            // Only the topmost scene is still entered; lower scenes already had OnExit called when
            // a scene was pushed over them. After the first pass the flag drops, so deeper scenes
            // and their views only get their resources released.
            bool bSceneExit = true;
            while (_sceneStack.Count > 0)
            {
                BaseContext _scene = _sceneStack.Pop();
                if (bSceneExit)
                {
                    BaseView _scene_view = GetViewByContext(_scene);
                    if (_scene_view)
                        _scene_view.OnExit(_scene);
                }
                // The scene's own bundles are cleared but its UI resource is not unloaded, while
                // each view's resource is.
                _scene.ClearBundles();
                // Enumerating a Stack runs from top to bottom, so views exit in reverse order of
                // entry.
                foreach (var v in viewsInScene[_scene])//viewStack
                {
                    if (bSceneExit)
                    {
                        BaseView view = GetViewByContext(v);
                        view.OnExit(v);
                    }
                    resourceManager.UnLoad(v.UIRes);
                    v.ClearBundles();
                }
                bSceneExit = false;
            }
            viewsInScene.Clear();
            _sceneStack.Clear();
            _activeContext = null;
            _activeScene = null;
            _activeDialog = null;
            return true;
        }

        public Transform ViewRoot()
        {
            return _view_canvas;
        }

        public Transform DialogRoot()
        {
            return _dialog_canvas;
        }

        public void Init(Transform root, Transform dialogRoot)
        {
            _view_canvas = root;
            _dialog_canvas = dialogRoot;
        }

        /// <summary>
        /// 添加到顶层页面
        /// </summary>
        /// <param name="nextContext"></param>
        public void PushView(BaseContext nextContext)
        {
            if (_transitionExecuting)
                return;

            // Requires an active scene registered in viewsInScene, since indexing the dictionary
            // with an unknown key throws. The covered view is paused, not exited, so PopView can
            // later resume it.
            if (viewsInScene[_activeScene].Count != 0)
            {
                BaseContext c = viewsInScene[_activeScene].Peek();
                BaseView v = GetViewByContext(c);
                v.OnPause(c);
            }
            viewsInScene[_activeScene].Push(nextContext);
            BaseView view = GetViewByContext(nextContext);
            // AddToRoot views go under the registered view canvas, others under the active scene's
            // own view object. SetParent with false keeps the view's local position, rotation and
            // scale.
            if (nextContext.AddToRoot)
                view.transform.SetParent(_view_canvas, false);
            else
            {
                Transform p = GetViewByContext(_activeScene).transform;
                view.transform.SetParent(p, false);
            }
            view.OnEnter(nextContext);
            _activeContext = nextContext;
        }

        /// <summary>
        /// 替换掉栈底
        /// </summary>
        /// <param name="nextContext"></param>
        /// <returns></returns>
        public bool ReplaceView(BaseContext nextContext)
        {
            // Fails on an empty view stack. With exactly one view the bottom entry is kept and
            // true is returned with no change; only a view above it is swapped.
            if (_transitionExecuting || viewsInScene[_activeScene].Count == 0)
                return false;
            if (viewsInScene[_activeScene].Count > 1)
            {
                BaseContext oldContext = viewsInScene[_activeScene].Peek();
                BaseView oldView = GetViewByContext(oldContext);
                // The replaced view is fully torn down (exit, unload, bundles cleared), unlike
                // PushView, which only pauses the view it covers.
                oldView.OnExit(oldContext);
                resourceManager.UnLoad(oldContext.UIRes);
                oldContext.ClearBundles();
                viewsInScene[_activeScene].Pop();
                viewsInScene[_activeScene].Push(nextContext);
                BaseView view = GetViewByContext(nextContext);
                if (nextContext.AddToRoot)
                    view.transform.SetParent(_view_canvas, false);
                else
                {
                    Transform p = GetViewByContext(_activeScene).transform;
                    view.transform.SetParent(p, false);
                }
                view.OnEnter(nextContext);
                _activeContext = nextContext;                
            }
            return true;
        }


        /// <summary>
        /// 从栈顶移除
        /// </summary>
        /// <returns></returns>
        public bool PopView()
        {
            // Example: with views Home, A, B and B on top, one call exits B and resumes A, a
            // second exits A and resumes Home, and a third returns false because only the home
            // view remains, which OnBack turns into PopScene.
            if (_transitionExecuting || viewsInScene[_activeScene].Count == 0)
                return false;
            if (viewsInScene[_activeScene].Count > 1)
            {
                BaseContext c = viewsInScene[_activeScene].Peek();
                BaseView v = GetViewByContext(c);
                v.OnExit(c);
                resourceManager.UnLoad(c.UIRes);
                c.ClearBundles();
                viewsInScene[_activeScene].Pop();
            }
            else
            {
                BaseContext c = viewsInScene[_activeScene].Peek();
                // Assumes the active scene is a UISceneContext; the as cast yields null otherwise.
                UISceneContext current_scene = _activeScene as UISceneContext;
                if (current_scene.HomeContext != c)
                {
                    BaseView v = GetViewByContext(c);
                    v.OnExit(c);
                    resourceManager.UnLoad(c.UIRes);
                    c.ClearBundles();
                    viewsInScene[_activeScene].Pop();
                    // A lone non-home view is replaced by the home view, which then falls through
                    // to OnResume below; with no home view the stack is left empty and the scene
                    // itself becomes the active context.
                    if (current_scene.HomeContext != null)
                    {
                        viewsInScene[_activeScene].Push(current_scene.HomeContext);
                    }
                    else
                    {
                        _activeContext = _activeScene;
                        //不替换掉栈底,仅返回当前场景
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            // The new top view is resumed rather than entered, and it is reparented by the same
            // AddToRoot rule as PushView.
            BaseContext nextContext = viewsInScene[_activeScene].Peek();
            _activeContext = nextContext;
            BaseView view = GetViewByContext(nextContext);
            if (nextContext.AddToRoot)
                view.transform.SetParent(_view_canvas, false);
            else
            {
                Transform p = GetViewByContext(_activeScene).transform;
                view.transform.SetParent(p, false);
            }
            view.OnResume(nextContext);
            return true;
        }

        /// <summary>
        /// 获取context对应的BaseView对象
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public BaseView GetViewByContext(BaseContext context)
        {
            BaseView view = null;
            if (context == null)
                return null;
            // Every lookup goes through resourceManager.Load on the context's UIRes; a null
            // result, a non-GameObject asset or a missing BaseView component all give null.
            var uiObj = resourceManager.Load(context.UIRes) as GameObject;
            if (uiObj != null)
                view = uiObj.GetComponent<BaseView>();
            return view;
        }

        /// <summary>
        /// 即将加载新场景
        /// </summary>
        private void OnWillLoadScene()
        {
            // Runs before TransitionKit loads the new scene. PushScene and PopScene have already
            // moved the target to the top, so Peek names the scene about to load, which can
            // preload in OnWillLoad.
            if (_sceneStack.Count > 0)
            {
                BaseContext nextScene = _sceneStack.Peek();
                UIScene scene = this.GetViewByContext(nextScene) as UIScene;
                if (scene)
                {
                    scene.OnWillLoad(nextScene);
                }
            }
        }

        /// <summary>
        /// 新场景加载完
        /// </summary>
        private void OnSceneLoaded()
        {
            // Clearing the busy flag first lets navigation calls made from the scene's OnEnter go
            // through. Expects a non-empty scene stack, since Stack.Peek throws when empty.
            _transitionExecuting = false;
            BaseContext nextScene = _sceneStack.Peek();
            var go = resourceManager.Load(nextScene.UIRes) as GameObject;
            if (go)
            {
                BaseView scene = go.GetComponent<BaseView>();
                if (scene)
                {
                    // For a UIScene this OnEnter registers the new scene's canvases through Init.
                    scene.OnEnter(nextScene);
                }
            }
        }

        //预留scene 例如不超过最大堆栈数目，抛出事件通知外面preLoad场景
        public void ReserveScene(BaseContext context)
        {
            // Stacks a scene without a fade, without entering it and without changing the active
            // scene; Dictionary.Add throws if the same context is already registered.
            _sceneStack.Push(context);
            viewsInScene.Add(context, new Stack<BaseContext>());
        }

        //ReserveScene起到堆栈压入效果
        void PushScene(BaseContext nextContext, float fDuration = 0.5f, bool willReset = true)
        {
            if (_transitionExecuting)
                return;

            // The outgoing scene and its views are exited and unloaded, but their bundles are not
            // cleared and the scene's view stack is kept, so PopScene can return to it and restore
            // them.
            if (_sceneStack.Count > 0)
            {
                BaseContext c = _sceneStack.Peek();
                foreach (var context in viewsInScene[c])//viewStack
                {
                    BaseView view = GetViewByContext(context);
                    view.OnExit(context);
                    resourceManager.UnLoad(context.UIRes);
                }
                BaseView v = GetViewByContext(c);
                if (v)
                {
                    v.OnExit(c);
                    resourceManager.UnLoad(c.UIRes);
                }
            }
            _sceneStack.Push(nextContext);

            _activeScene = nextContext;
            // Add throws if this context is already a key, so one context instance cannot sit on
            // the scene stack twice.
            viewsInScene.Add(_activeScene, new Stack<BaseContext>());
            _activeDialog = null; //清空dialog
            // willReset is forwarded as WillShowUp.
            FadeTransition transition = new FadeTransition
            {
                nextScene = nextContext.UIRes.Path,
                fadedDelay = 0.0f,
                duration = 1.0f,
                fadeToColor = Color.black,
                WillShowUp = willReset
            };
            TransitionKit.TransitionKit.instance.transitionWithDelegate(transition);
            // Set after the fade starts and cleared only in OnSceneLoaded.
            _transitionExecuting = true;
            _activeContext = nextContext;
        }


        /// <summary>
        /// ReserveScene 起到堆栈推出效果
        /// </summary>
        /// <returns></returns>
        public bool PopScene()
        {
            if (_transitionExecuting)
            {
                return false;
            }
            else if (_sceneStack.Count > 1)
            {
                // The top scene is leaving for good, so unlike in PushScene its views and the
                // scene itself also have their bundles cleared, and its view stack is dropped.
                BaseContext c = _sceneStack.Peek();
                foreach (var context in viewsInScene[c])//viewStack
                {
                    BaseView view = GetViewByContext(context);
                    view.OnExit(context);
                    resourceManager.UnLoad(context.UIRes);
                    context.ClearBundles();
                }
                BaseView v = GetViewByContext(c);
                if (v)
                {
                    v.OnExit(c);
                    resourceManager.UnLoad(c.UIRes);
                    c.ClearBundles();
                }
                _sceneStack.Pop();
                // Removes the view stack of the scene just popped.
                viewsInScene.Remove(c);
                _activeDialog = null; //清空dialog
                // The scene below becomes active and is reloaded by a half-second fade; its saved
                // view stack is still in viewsInScene for RestoreView.
                c = _sceneStack.Peek();
                _activeScene = c;
                FadeTransition transition = new FadeTransition
                {
                    nextScene = c.UIRes.Path,
                    fadedDelay = 0.0f,
                    duration = 0.5f,
                    fadeToColor = Color.black,
                };
                TransitionKit.TransitionKit.instance.transitionWithDelegate(transition);
                _transitionExecuting = true;
                _activeContext = c;
                return true;
            }
            else
            {
                // With one scene left, or none, nothing is popped: the handler is notified and
                // false is returned.
                if (OnScnenStackWillEmpty != null)
                {
                    OnScnenStackWillEmpty();
                }
                return false;
            }
        }

        /// <summary>
        /// 从栈顶开始恢复viewCount个页面（）重新进入，栈顶View先出入
        /// </summary>
        /// <param name="viewCount"></param>
        /// <param name="startFromTop">为true从栈顶开始恢复</param>
        /// <returns></returns>
        public bool RestoreView(int viewCount = 1, bool startFromTop = true)
        {
            // Stack.ToArray lists items in pop order, so index 0 is the top view.
            BaseContext[] contextsInStack = viewsInScene[_activeScene].ToArray();
            // viewCount is clamped to the stack size; zero or less re-enters nothing, and the
            // method returns true in every case.
            int minCount = Math.Min(viewCount, contextsInStack.Length);
            // Example with views A, B, C (C on top) and viewCount 2. From the top, C is entered,
            // then paused while B is entered, leaving B active. Otherwise B is entered, then
            // paused while C is entered, leaving C active as after the original pushes.
            for (int i = 0; i < minCount; ++i)
            {
                //那个context要第一个重新进入
                int index = startFromTop ? i : minCount - i - 1;
                //先暂停context
                if (i > 0)
                {
                    // Pauses the context entered on the previous pass, so only the last one
                    // entered stays in the foreground.
                    int _index = !startFromTop ? minCount - i : i - 1;
                    BaseContext c = contextsInStack[_index];
                    BaseView v = GetViewByContext(c);
                    v.OnPause(c);
                }
                BaseContext nextContext = contextsInStack[index];
                BaseView view = GetViewByContext(nextContext);
                if (nextContext.AddToRoot)
                    view.transform.SetParent(_view_canvas, false);
                else
                {
                    Transform p = GetViewByContext(_activeScene).transform;
                    view.transform.SetParent(p, false);
                }
                view.OnEnter(nextContext);
                _activeContext = nextContext;
            }
            return true;
        }

        /// <summary>
        /// 编辑器里要手动初始化ContextManager 的GraphicRaycaster的blocksRaycasts
        /// 否则挡不住
        /// </summary>
        /// <param name="bEnable"></param>
        void EnableWindows(bool bEnable)
        {
            // Needs Init to have set the view canvas. A CanvasGroup is added on first use;
            // disabling it blocks input and raycasts to the view canvas and dims it to alpha 0.1.
            CanvasGroup cg = _view_canvas.GetComponent<CanvasGroup>();
            if (cg == null)
            {
                cg = _view_canvas.gameObject.AddComponent<CanvasGroup>();
            }
            cg.interactable = bEnable;
            cg.blocksRaycasts = bEnable;
            cg.alpha = bEnable ? 1f : 0.1f;
        }

        /// <summary>
        /// 显示dialog 注意：dialog可能会触发transition
        /// </summary>
        /// <param name="nextContext"></param>
        public BaseView ShowDialog(BaseContext nextContext, bool isModal = false)
        {
            if (_transitionExecuting)
                return null;
            if (isModal)
            {
                // A modal dialog records its method so HideDialog, or a dialog that replaces it,
                // knows to unblock the view canvas and OnBack ignores back while it is active.
                nextContext.Method = OpenMethod.OpenMethod_Modal;
                EnableWindows(false);
            }

            BaseView view = null;
            // A context equal to the current dialog resumes the existing dialog without calling
            // OnEnter, which is how a dialog paused by HideDialog comes back.
            if (_activeDialog != null && nextContext.Equal(_activeDialog))
            {
                view = GetViewByContext(_activeDialog);
                view.OnResume(_activeDialog);
                _activeContext = nextContext;
            }
            else
            {
                // Only one dialog is kept: the previous one is exited and released before the new
                // one is entered. The view canvas stays blocked when a modal dialog replaces a
                // modal one.
                if (_activeDialog != null)
                {
                    var cur = GetViewByContext(_activeDialog);
                    cur.OnExit(_activeDialog);
                    if (_activeDialog.Method == OpenMethod.OpenMethod_Modal && !isModal)
                        EnableWindows(true);
                    _activeDialog.ClearBundles();
                    resourceManager.UnLoad(_activeDialog.UIRes);
                }
                BaseView v = GetViewByContext(nextContext);
                // Dialogs always go under the dialog canvas regardless of AddToRoot, and the view
                // stack is left untouched.
                v.transform.SetParent(_dialog_canvas, false);
                v.OnEnter(nextContext);
                _activeDialog = nextContext;
                _activeContext = nextContext;
                view = v;
            }
            return view;
        }

        /// <summary>
        /// 隐藏当前dialog
        /// </summary>
        /// <returns></returns>
        public bool HideDialog()
        {
            if (_transitionExecuting)
                return false;
            // Requires a current dialog. It is paused rather than exited or unloaded, and
            // _activeDialog is not cleared, so showing an equal context again resumes it.
            BaseView current = GetViewByContext(_activeDialog);
            current.OnPause(_activeDialog);
            if (_activeDialog.Method == OpenMethod.OpenMethod_Modal)
            {
                EnableWindows(true);
            }
            // Focus returns to the top view. When the scene has no views, its home view, if any,
            // is pushed and entered; with neither, the active context is left unchanged.
            if (viewsInScene[_activeScene].Count != 0)
            {
                BaseContext c = viewsInScene[_activeScene].Peek();
                BaseView v = GetViewByContext(c);
                v.OnResume(c);
                _activeContext = c;
            }
            else
            {
                UISceneContext su = _activeScene as UISceneContext;
                if (su.HomeContext != null)
                {
                    viewsInScene[_activeScene].Push(su.HomeContext);
                    BaseView v = GetViewByContext(su.HomeContext);
                    if (su.HomeContext.AddToRoot)
                        v.transform.SetParent(_view_canvas, false);
                    else
                    {
                        Transform p = GetViewByContext(_activeScene).transform;
                        v.transform.SetParent(p, false);
                    }
                    v.OnEnter(su.HomeContext);
                    _activeContext = su.HomeContext;
                }
            }
            return true;
        }

        public void Show(String strUI)
        {
            // Unknown names are ignored.
            if (ContextDefine.contextDict.ContainsKey(strUI))
            {
                Show(ContextDefine.contextDict[strUI]);
            }
        }

        IEnumerator showCoroutine(BaseContext nextContext)
        {
            // Show runs only after the LoadAsync enumerator has finished.
            IEnumerator loadCoroutine = resourceManager.LoadAsync(nextContext.UIRes, null);
            yield return loadCoroutine;
            Show(nextContext);
        }
        //show ui's async mode
        public void ShowAsync(BaseContext nextContext)
        {
            // Runs as a coroutine on this component, so Show happens on a later frame, after the
            // load.
            StartCoroutine(showCoroutine(nextContext));
        }

        /// <summary>
        /// 显示 注意：scene 和 dialog可能会触发transition
        /// </summary>
        /// <param name="nextContext"></param>                          
        public void Show(BaseContext nextContext)
        {
            // Showing the context that is already active does nothing; Equal decides sameness.
            if (_activeContext != null && _activeContext.Equal(nextContext))
                return;

            // Dispatch is by context subclass; any other BaseContext type is ignored.
            if (nextContext is UISceneContext)
            {
                PushScene(nextContext, 0.1f);
            }
            else if (nextContext is UIViewContext)
            {
                PushView(nextContext);
            }
            else if (nextContext is UIDialogContext)
            {
                ShowDialog(nextContext);
            }
        }

        public void BackToHomeView()
        {
            // Example: with views Home, A, B, first B and then A are exited and unloaded without
            // clearing bundles, and Home is resumed. Needs at least one view, since Peek on an
            // empty stack throws.
            if (_activeContext is UIDialogContext)
            {
                HideDialog();
            }
            while (viewsInScene[_activeScene].Count > 1)
            {
                BaseContext c = viewsInScene[_activeScene].Peek();
                BaseView v = GetViewByContext(c);
                v.OnExit(c);
                resourceManager.UnLoad(c.UIRes);
                viewsInScene[_activeScene].Pop();
            }
            //将当前的context设置为banner根目录
            BaseContext nextContext = viewsInScene[_activeScene].Peek();
            _activeContext = nextContext;
            BaseView view = GetViewByContext(nextContext);
            view.OnResume(nextContext);
        }

        public bool ShouldRestoreViews()
        {
            // UIScene.NormalEnter uses this to choose between restoring cached views and showing
            // the quick-access or home view.
            if (viewsInScene[_activeScene].Count == 0)
                return false;
            return true;
        }

        public void OnBack()
        {
            // A custom handler replaces all default back handling.
            if (OnCustomBack != null)
            {
                OnCustomBack();
                return;
            }
            //modal dialog open only when back
            if (_activeContext.Method == OpenMethod.OpenMethod_Modal)
            {
                return;
            }
            if (_activeContext is UIDialogContext)
            {
                HideDialog();
            }
            else if (_activeContext is UIViewContext)
            {
                // When PopView refuses, for example because only the home view is left or the
                // stack is empty, the back action leaves the scene instead.
                if (!PopView()) PopScene();
            }
            else if (_activeContext is UISceneContext)
            {
                PopScene();
            }
        }
    }
}
