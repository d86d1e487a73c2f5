using System.Collections.Generic;

/// <summary>
/// 内存纹理缓存
/// </summary>
public class TextureMemoryCache
{

    /// <summary>
    /// 缓存对象列表，采用Hash模型
    /// </summary>
    protected Dictionary<string, UnityEngine.Texture> textures = new Dictionary<string, UnityEngine.Texture>();

    /// <summary>
    /// 纹理缓存
    /// </summary>
    public TextureMemoryCache()
    {

    }

    /// <summary>
    /// 判断次文件是否已经加载过了
    /// </summary>
    public bool Exists(string url)
    {
        // Get throws for an address that was never added, so check here first.
        return textures.ContainsKey(url);
    }

    /// <summary>
    /// 添加到指定缓存列表缓存中
    /// </summary>
    /// <param name="url"></param>
    /// <param name="texture"></param>
    public void Add(string url, UnityEngine.Texture texture)
    {
        // The indexer replaces an existing entry for the same address instead of throwing as
        // Dictionary.Add would.
        textures[url] = texture;
    }

    /// <summary>
    /// 获取指定缓存列表中指定Key的对象
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public UnityEngine.Texture Get(string url)
    {
        return textures[url];
    }

    /// <summary>
    /// 清理当前Texture列表数据
    /// </summary>
    public void Clear()
    {
        textures.Clear();
    }
}
