/*
 * Load starts a coroutine that waits on TextureManager's result for the url. On an error or a
 * missing texture it loads the fallback from Resources instead, then sets the texture on the
 * RawImage when the object has one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UIController
{
    /// <summary>
    /// Puts a downloaded texture on the object's RawImage, or the texture at defaultPath when the
    /// download fails.
    /// </summary>
    public class UITextureHandler : UIHandler<UITextureHandler>
    {
        public void Load(string url, string defaultPath)
        {
            StartCoroutine(LoadAsync(url, defaultPath));
        }

        IEnumerator LoadAsync(string url, string defaultPath)
        {
            TexureResult result = TextureManager.LoadAsync(url);
            yield return result;
            Texture texture = result.texture;
            if (!string.IsNullOrEmpty(result.error) || texture == null)
            {
                if (string.IsNullOrEmpty(defaultPath))
                    yield break;
                // Backslashes become slashes for Resources, e.g. "Icons\team" loads "Icons/team".
                // With no fallback path, the image is left as it was.
                texture = Resources.Load<Texture>(defaultPath.Replace('\\', '/'));
            }
            RawImage image = GetComponent<RawImage>();
            if (image != null)
                image.texture = texture;
        }
    }
}
