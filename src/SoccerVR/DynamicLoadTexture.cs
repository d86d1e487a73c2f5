/*
 * Gives the mesh its own unlit material and fills its main texture from texturePath. A synchronous
 * load through AssetManager is tried first. If that returns nothing, a coroutine loads
 * asynchronously through TextureManager and, on error, retries once with a default texture, whose
 * load has no further backup.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SoccerVR;

namespace SoccerVR
{
    public class DynamicLoadTexture : MonoBehaviour
    {
        [SerializeField]
        string texturePath;
        MeshRenderer renderer;
        Material target;
        // Use this for initialization
        void Start()
        {
            // A new material per instance means changing its texture does not affect other
            // renderers.
            target = new Material(Shader.Find("Unlit/Texture"));
            renderer = gameObject.GetComponent<MeshRenderer>();
            renderer.material = target;
            LoadTexture(texturePath);
        }

        void LoadTexture(string url)
        {
            Texture texture = SoccerVR.AssetManager.Load<Texture>(url);
            if(texture == null)
            {
                StartCoroutine(LoadAsync(url, "Texture\\DefaultCommon"));
                return;
            }
            target.mainTexture = texture;
        }

        IEnumerator LoadAsync(string url, string backup = "")
        {
            TexureResult result = TextureManager.LoadAsync(url);
            yield return result;
            // An empty or null error counts as success.
            if (string.IsNullOrEmpty(result.error))
            {
                target.mainTexture = result.result;
            }
            else
            {
                if (!string.IsNullOrEmpty(backup))
                {
                    // The fallback call passes no backup, so the retry chain ends here.
                    StartCoroutine(LoadAsync(backup));
                }
            }
        }
    }
}
