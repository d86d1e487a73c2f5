/*
 * Fades the screen to fadeToColor without changing scene. It gives TransitionKit a fader shader
 * found by name and no mesh or texture. onScreenObscured ticks the material's progress over
 * duration, then makes the texture transparent.
 */
namespace TransitionKit
{
    using System.Collections;
    using UnityEngine;

    public class BaseFadeTransition : TransitionKitDelegate
    {
        public bool reverse = false;
        public Color fadeToColor = Color.black;
        public float duration = 0.5f;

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
            // Turns off camera clearing, so the transition camera does not clear what lies under
            // the fade.
            transitionKit.transitionKitCamera.clearFlags = CameraClearFlags.Nothing;
            transitionKit.material.color = this.fadeToColor;

            yield return transitionKit.StartCoroutine(transitionKit.tickProgressPropertyInMaterial(this.duration, false));

            transitionKit.makeTextureTransparent();
        }
    }
}
