/*
 * LoadAsync returns a result object at once. When the key of url and size is in the memory cache,
 * the result is filled and done immediately. Otherwise an HttpRequester callback fills it later:
 * it decodes the bytes, caches the texture and marks the result done. Width and height only form
 * part of the cache key; the downloaded image is not resized.
 */
using UnityEngine;

/// <summary>
/// Loads web images into textures and keeps them in memory by address and asked size until
/// ClearCache. A failed load sets error and finishes the result with no texture.
/// </summary>
public class TextureManager : Singleton<TextureManager>
{
    readonly TextureMemoryCache memoryCache = new TextureMemoryCache();

    public static TexureResult LoadAsync(string url, int width = 0, int height = 0)
    {
        TexureResult result = new TexureResult();
        TextureManager manager = Instance;
        Texture cached = manager.FindInMemory(url, width, height);
        if (cached != null)
        {
            result.texture = cached;
            result.texture2D = cached as Texture2D;
            result.isDone = true;
            return result;
        }
        Singleton<HttpRequester>.Instance.AddRequest(url, bytes =>
        {
            // The 2x2 size is replaced by the decoded image's size.
            Texture2D texture = new Texture2D(2, 2);
            if (texture.LoadImage(bytes))
            {
                // Failed decodes are not cached, so a later call for the same key downloads again.
                manager.memoryCache.Add(Key(url, width, height), texture);
                result.texture = texture;
                result.texture2D = texture;
            }
            else
                result.error = "not an image: " + url;
            result.isDone = true;
        }, () =>
        {
            result.error = "download failed: " + url;
            result.isDone = true;
        });
        return result;
    }

    public static TexureResult LoadHeadIconAsync(string url, int width, int height)
    {
        return LoadAsync(url, width, height);
    }

    public Texture FindInMemory(string url, int width, int height)
    {
        string key = Key(url, width, height);
        return memoryCache.Exists(key) ? memoryCache.Get(key) : null;
    }

    public void ClearCache()
    {
        memoryCache.Clear();
    }

    static string Key(string url, int width, int height)
    {
        // For example, "pic.png", 64, 64 gives "pic.png@64x64"; the default 0, 0 gives "@0x0", an
        // entry apart from any sized load.
        return url + "@" + width + "x" + height;
    }
}
