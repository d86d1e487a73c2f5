// Stand-in for the Unity engine: loading from asset bundles. A bundle's contents cannot be read, so its assets come as Resources gives them (host prefabs, shipped files, blank placeholders).
using System;
using System.IO;

namespace UnityEngine
{
    public sealed partial class AssetBundle
    {
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle(File.ReadAllBytes(path)) { name = Path.GetFileName(path) };
        }
        public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(binary); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed) return null;
            string ext = Path.GetExtension(name);
            return Resources.Load(ext.Length > 0 ? name.Substring(0, name.Length - ext.Length) : name, type);
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { m_Asset = LoadAsset(name, type) }; }
        public string[] GetAllAssetNames() { return new string[0]; }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    /// The manifest's lists come from the bundle that cannot be read: it names no bundles.
    public sealed class AssetBundleManifest : Object
    {
        AssetBundleManifest() { }
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
        public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(); }
    }
}
