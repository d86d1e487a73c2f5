/*
 * Loads and caches general assets for NormalResource descriptors. Load reads synchronously from
 * Resources. LoadAsync runs as a coroutine that reads from StreamingAssets, the persistent data
 * folder or asset bundles. Load keeps each loaded object in _ResDict, keyed by the descriptor, and
 * serves later calls from there until UnLoad or UnLoadAll removes it. LoadAsync reads that cache
 * but hands new results back only through the LoadResult it yields last. Bundle loading needs
 * AssetBundleManager initialized once; Init does this ahead of time, and LoadAsync does it on
 * demand for bundle types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using RallaLia.AssetBundles;

namespace RallaLia.ResourceManage
{
    /// <summary>
    /// 资源管理类
    /// </summary>
    public class NormalResourceManager : IResourceManager
    {
        /// <summary>
        /// Keys compare by reference, since NormalResource does not override Equals or GetHashCode,
        /// so two descriptors built from the same path are cached separately. A value that is null,
        /// or a destroyed Unity object that reads as null, is loaded again.
        /// </summary>
        private Dictionary<NormalResource, UnityEngine.Object> _ResDict = new Dictionary<NormalResource, UnityEngine.Object>();

        /// <summary>
        /// Assetbundle是否被Initialized;
        /// </summary>
        private bool assetbundleManagerInitialized = false;

        public NormalResourceManager()
        {
        }


        /// <summary>
        /// Coroutine that points AssetBundleManager at its development server and starts
        /// initialization. The flag is set before yielding, so a second Init started while the
        /// first is still pending does not initialize again.
        /// </summary>
        public IEnumerator Init()
        {
            if (!this.assetbundleManagerInitialized)
            {
                this.InitializeSourceURL();
                var request = AssetBundleManager.Initialize();
                this.assetbundleManagerInitialized = true;
                yield return request;
            }
        }
        private void InitializeSourceURL()
        {
            AssetBundleManager.SetDevelopmentAssetBundleServer();
        }


        /// <summary>
        /// 异步加载资源，回调委托返回值为资源的类型
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        public IEnumerator LoadAsync(BaseResource resource, Func<float, ulong, float> progress = null)
        {
            // The LoadResult is yielded as the last value of this enumerator, so a caller that
            // runs it to the end finds the loaded object or the error there. Objects fetched by
            // this method are not written to _ResDict.
            LoadResult result = new LoadResult();
            NormalResource res = resource as NormalResource;
            // resource must be a NormalResource. Any other type becomes null in the cast above,
            // and the dictionary lookup then throws ArgumentNullException.
            if (!_ResDict.ContainsKey(res) || _ResDict[res] == null)
            {
                if (res.Type == NormalResource.NormalResType.NormalResType_StreamingAssets_Text)
                {
                    var filePath = System.IO.Path.Combine(Application.streamingAssetsPath, res.Path);
                    // Android datapath begin with "jar:" url
                    if (filePath.Contains("://"))
                    {
                        // A URL path has to be fetched through WWW and waited on. A plain file
                        // path is read at once, without yielding a frame.
                        WWW www = new WWW(filePath);
                        yield return www;
                        result.isDone = true;
                        result.result = www.text;
                    }
                    else
                    {
                        result.isDone = true;
                        result.result = System.IO.File.ReadAllText(filePath);
                    }
                }
                else if (res.Type == NormalResource.NormalResType.NormalResType_Device_Text)
                {
                    // A missing file is not treated as an error: isDone is set, result stays null
                    // and error stays empty.
                    string filePath = System.IO.Path.Combine(VRApplication.PersistDataPath, res.Path);
                    result.isDone = true;
                    if (System.IO.File.Exists(filePath))
                        result.result = System.IO.File.ReadAllText(filePath);
                }
                else if (res.Type >= NormalResource.NormalResType.NormalResType_Bundle_Texture)
                {
                    // This branch relies on every bundle type being declared after
                    // NormalResType_Bundle_Texture in the enum. Initialization here matches Init,
                    // but it waits only when Initialize returns a request.
                    if (!assetbundleManagerInitialized)
                    {
                        InitializeSourceURL();

                        var request = AssetBundleManager.Initialize();
                        if (request != null)
                            yield return request;

                        assetbundleManagerInitialized = true;
                    }

                    // Maps the bundle type to the asset type passed to LoadAssetAsync together
                    // with res.Path and res.Name, e.g. Bundle_Prefab gives GameObject.
                    System.Type assetType = null;
                    switch (res.Type)
                    {
                        case NormalResource.NormalResType.NormalResType_Bundle_Texture:
                            assetType = typeof(Texture2D);
                            break;
                        case NormalResource.NormalResType.NormalResType_Bundle_Prefab:
                            assetType = typeof(GameObject);
                            break;
                        case NormalResource.NormalResType.NormalResType_Bundle_Material:
                            assetType = typeof(Material);
                            break;
                    }
                    AssetBundleLoadAssetOperation request2 = AssetBundleManager.LoadAssetAsync(res.Path, res.Name, assetType, progress);
                    // When no load operation comes back, the coroutine ends here without ever
                    // yielding a LoadResult.
                    if (request2 != null)
                    {
                        yield return request2;

                        switch (res.Type)
                        {
                            case NormalResource.NormalResType.NormalResType_Bundle_Texture:
                                // Texture bundles are read back as Texture, the base class of the
                                // Texture2D requested above.
                                result.result = request2.GetAsset<Texture>();
                                break;
                            case NormalResource.NormalResType.NormalResType_Bundle_Prefab:
                                result.result = request2.GetAsset<GameObject>();
                                break;
                            case NormalResource.NormalResType.NormalResType_Bundle_Material:
                                result.result = request2.GetAsset<Material>();
                                break;
                        }
                    }
                    else
                        yield break;

                    result.isDone = true;
                }
                else
                {
                    // Types below Bundle_Texture, other than the two text kinds, end here with an
                    // error; the Resources types are handled by Load.
                    result.isDone = true;
                    result.error = "Invalid Resource Type";
                }
            }
            else
            {
                // A cached entry comes back immediately, without waiting a frame.
                result.isDone = true;
                result.result = _ResDict[res];
            }
            yield return result;
        }
        /// <summary>
        /// Synchronous load from Resources for the Texture, Prefab, GameObject, Text and Material
        /// types. The result is cached and returned unchanged on later calls with the same
        /// descriptor instance.
        /// </summary>
        public UnityEngine.Object Load(BaseResource resource)
        {
            NormalResource res = resource as NormalResource;
            UnityEngine.Object go = null;
            if (!_ResDict.ContainsKey(res) || _ResDict[res] == null)
            {
                // The GameObject type instantiates a copy of the prefab and caches that instance,
                // while the Prefab type caches the prefab asset itself. A later Load of the same
                // GameObject descriptor therefore returns the same instance, not a new one.
                if (res.Type == NormalResource.NormalResType.NormalResType_GameObject)
                {
                    go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(res.Path));
                }
                else if (res.Type == NormalResource.NormalResType.NormalResType_Prefab)
                {
                    go = Resources.Load<GameObject>(res.Path);
                }
                else if (res.Type == NormalResource.NormalResType.NormalResType_Texture)
                {
                    go = Resources.Load<Texture>(res.Path);
                }
                else if (res.Type == NormalResource.NormalResType.NormalResType_Text)
                {
                    go = Resources.Load<TextAsset>(res.Path);
                }
                else if (res.Type == NormalResource.NormalResType.NormalResType_Material)
                {
                    go = Resources.Load<Material>(res.Path);
                }
                // Any other type, such as Shader or a bundle type, leaves go null. That case is
                // only logged, nothing is cached and the call returns null.
                if (go != null)
                {
                    if (res.Type == NormalResource.NormalResType.NormalResType_GameObject)
                        go.name = res.Name;
                    _ResDict[res] = go;
                }
                else
                {
                    Debug.Log("Please Check" + resource.Name + " Path was can not find");
                }
            }
            else
            {
                go = _ResDict[res];
            }
            return go;
        }
        /// <summary>
        /// Returns true only when a live object was cached and then released. A missing key returns
        /// false, and a stale null entry is removed and also returns false.
        /// </summary>
        public bool UnLoad(BaseResource resource)
        {
            NormalResource res = resource as NormalResource;
            if (!_ResDict.ContainsKey(res))
            {
                return false;
            }
            if (_ResDict[res] == null)
            {
                _ResDict.Remove(res);
                return false;
            }
            // Instantiated GameObjects are destroyed; other assets go back through
            // Resources.UnloadAsset, except prefabs, which UnloadAsset refuses and are only dropped.
            if (res.Type == NormalResource.NormalResType.NormalResType_GameObject)
                UnityEngine.Object.Destroy(_ResDict[res]);
            else if (res.Type != NormalResource.NormalResType.NormalResType_Prefab)
                Resources.UnloadAsset(_ResDict[res]);
            _ResDict.Remove(res);
            return true;
        }
        /// <summary>
        /// The values are copied and the dictionary cleared before anything is released, so the
        /// cache is already empty during unloading. GameObjects, both instances and prefabs, are
        /// skipped: they are neither destroyed nor unloaded, only dropped from the cache.
        /// </summary>
        public void UnLoadAll()
        {
            List<UnityEngine.Object> gos = new List<UnityEngine.Object>(_ResDict.Values);
            _ResDict.Clear();
            for (int i = 0; i < gos.Count; i++)
            {
                var obj = gos[i];
                gos[i] = null;
                if (obj is GameObject)
                {
                    continue;
                }
                else
                    Resources.UnloadAsset(obj);
            }
            gos.Clear();
        }
    }
}
