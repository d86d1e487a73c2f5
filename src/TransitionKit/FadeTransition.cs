/*
 * Fades to a color, loads nextScene while the screen is covered, frees memory, then fades back in
 * or closes the overlay. onScreenObscured drives the whole sequence: fade out, unload resources,
 * start the async load, optional delay, wait for the level, cleanup, the onWillLoadScene callback,
 * then reveal.
 */
namespace TransitionKit
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class FadeTransition : TransitionKitDelegate
    {
        public string nextScene;
        public Color fadeToColor = Color.black;
        public float duration = 0.5f;
        public float fadedDelay = 0.0f;
        public bool WillShowUp = true;

        public Shader shaderForTransition()
        {
            return Shader.Find("prime[31]/Transitions/Fader");
        }

        public Mesh meshForDisplay()
        {
            return null;
        }

        public Texture2D textureForDisplay()
        {
            return null;
        }
        
        public IEnumerator onScreenObscured(TransitionKit transitionKit)
        {
            //在播放加载界面之前执行
            transitionKit.material.color = this.fadeToColor;
            // Hides the VR reticle before the fade-out begins.
            RallaLia.VRUtil.DisplayOrHideReticle(false);
            yield return transitionKit.StartCoroutine(transitionKit.tickProgressPropertyInMaterial(this.duration, false));
            transitionKit.makeTextureTransparent();
            // This runs only after the fade-out coroutine has finished, so resources are released
            // while the screen is already covered.
            Singleton<VRResourceManager>.Instance.UnLoadAll();
            AsyncOperation async = null;
            if (this.nextScene != null)
                async = SceneManager.LoadSceneAsync(this.nextScene);

            // A fadedDelay of zero or less skips the wait. With 1.5, the covered screen stays up
            // for 1.5 seconds while the async load carries on.
            if (this.fadedDelay > 0.0f)
                yield return new WaitForSeconds(this.fadedDelay);

            // A null nextScene skips both loading and waiting, so the transition only fades out
            // and back.
            if (this.nextScene != null)
            {
                yield return transitionKit.StartCoroutine(transitionKit.waitForLevelToLoad(this.nextScene));
            }

            transitionKit.makeTextureTransparent();
            // Cleanup runs after the new level has loaded and before the scene is revealed, so its
            // cost is hidden behind the overlay.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            Singleton<TextureManager>.Instance.ClearCache();

            if (transitionKit.onWillLoadScene != null)
            {
                transitionKit.onWillLoadScene();
            }

            //显示界面
            if (WillShowUp)
            {
                // Fade-in is the second progress tick, with the flag set to true. Without
                // WillShowUp, _Progress is set straight to 1, and that step is skipped if the
                // material is missing or destroyed.
                yield return transitionKit.StartCoroutine(transitionKit.tickProgressPropertyInMaterial(this.duration, true));
            }
            else
            {
                //关闭加载界面
                if (transitionKit.material)
                    transitionKit.material.SetFloat("_Progress", 1f);
            }
        }
    }
}
