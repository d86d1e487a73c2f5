// Stand-in for prime31 TransitionKit: the TransitionKit object that runs a TransitionKitDelegate while the screen is covered.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TransitionKit
{
    public class TransitionKit : MonoBehaviour
    {
        public static bool keepTransitionKitInstance;
        static TransitionKit _instance;

        public Action onTransitionComplete;
        public Action onWillLoadScene;
        public Camera transitionKitCamera;
        public Material material;
        bool _isInTransition;

        public static TransitionKit instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = new GameObject("TransitionKit").AddComponent<TransitionKit>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public void transitionWithDelegate(TransitionKitDelegate transitionKitDelegate)
        {
            if (_isInTransition)
                return;
            _isInTransition = true;
            if (!transitionKitCamera)
                transitionKitCamera = gameObject.AddComponent<Camera>();
            transitionKitCamera.enabled = true;
            // The material gets its shader and texture, but nothing in this stub draws it. prime31
            // TransitionKit renders it over the screen while onScreenObscured runs.
            material = new Material(transitionKitDelegate.shaderForTransition() ?? Shader.Find("prime[31]/Transitions/Fader"));
            material.mainTexture = transitionKitDelegate.textureForDisplay();
            StartCoroutine(runTransition(transitionKitDelegate));
        }

        IEnumerator runTransition(TransitionKitDelegate transitionKitDelegate)
        {
            yield return StartCoroutine(transitionKitDelegate.onScreenObscured(this));
            _isInTransition = false;
            transitionKitCamera.enabled = false;
            if (onTransitionComplete != null)
                onTransitionComplete();
            if (!keepTransitionKitInstance)
                Destroy(gameObject);
        }

        public IEnumerator tickProgressPropertyInMaterial(float duration, bool reverseDirection = false)
        {
            float start = reverseDirection ? 1f : 0f;
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float step = Mathf.Clamp01(elapsed / duration);
                material.SetFloat("_Progress", reverseDirection ? start - step : start + step);
                yield return null;
            }
        }

        public void makeTextureTransparent()
        {
            material.mainTexture = null;
        }

        public IEnumerator waitForLevelToLoad(string sceneName)
        {
            while (SceneManager.GetActiveScene().name != sceneName)
                yield return null;
        }
    }
}
