/*
 * Runs the same fade-and-load sequence as FadeTransition, with a different fader shader and a quad
 * mesh for display. onScreenObscured sets the color and waits for the fade-out. It unloads
 * resources, starts loading nextScene, and optionally holds for fadedDelay. It then waits for the
 * level, frees memory, runs onWillLoadScene, and either fades back in or sets _Progress to 1.
 */
namespace TransitionKit
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class FadeTransitionForOculus : TransitionKitDelegate
    {
        public string nextScene;
        public Color fadeToColor = Color.black;
        public float duration = 0.5f;
        public float fadedDelay = 0.0f;
        public bool WillShowUp = true;

        public Shader shaderForTransition()
        {
            return Shader.Find("RallaLia/Transitions/Fader");
        }

        public Mesh meshForDisplay()
        {
            // Each call creates a temporary quad GameObject, keeps its mesh and removes the
            // GameObject again.
            GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            // MeshFilter.mesh returns an instance of the quad's mesh. Object.Destroy is deferred
            // to the end of the frame, and the returned mesh is used after the quad is gone.
            Mesh mesh = quad.GetComponent<MeshFilter>().mesh;
            Object.Destroy(quad);
            return mesh;
        }

        public Texture2D textureForDisplay()
        {
            return null;
        }

        public IEnumerator onScreenObscured(TransitionKit transitionKit)
        {
            //在播放加载界面之前执行
            transitionKit.material.color = this.fadeToColor;
            // The fade-out must finish before the resource manager unloads and the scene load
            // starts.
            yield return transitionKit.StartCoroutine(transitionKit.tickProgressPropertyInMaterial(this.duration, false));
            transitionKit.makeTextureTransparent();
            Singleton<VRResourceManager>.Instance.UnLoadAll();
            AsyncOperation async = null;
            if (this.nextScene != null)
                async = SceneManager.LoadSceneAsync(this.nextScene);

            // Zero or negative skips the delay. With 2.0, the covered screen holds two seconds
            // while the load runs.
            if (this.fadedDelay > 0.0f)
                yield return new WaitForSeconds(this.fadedDelay);

            // A null nextScene means no load was started, so there is nothing to wait for.
            if (this.nextScene != null)
            {
                yield return transitionKit.StartCoroutine(transitionKit.waitForLevelToLoad(this.nextScene));
            }

            transitionKit.makeTextureTransparent();
            // Garbage collection and unloading unused assets happen after the new level has
            // loaded, while the overlay still covers the screen.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            if (transitionKit.onWillLoadScene != null)
            {
                transitionKit.onWillLoadScene();
            }

            //显示界面
            if (WillShowUp)
            {
                yield return transitionKit.StartCoroutine(transitionKit.tickProgressPropertyInMaterial(this.duration, true));
            }
            else
            {
                // Without fade-in, _Progress jumps straight to 1. The check skips this when the
                // material is missing or destroyed.
                if (transitionKit.material)
                    transitionKit.material.SetFloat("_Progress", 1f);
            }
        }
    }
}
