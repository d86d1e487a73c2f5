/*
 * Loads UI GameObjects and keeps one per UIResource descriptor in _UIDict, keyed by reference.
 * View descriptors are instantiated from Resources, either at once by Load or over frames by
 * LoadAsync. Scene descriptors are looked up among objects already in the scene. Later Load calls
 * return the cached object until UnLoad or UnLoadAll drops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RallaLia.ResourceManage
{
    /// <summary>
    /// 资源管理类
    /// </summary>
    public class UIResourceManager : IResourceManager
    {
        private Dictionary<UIResource, UnityEngine.GameObject> _UIDict = new Dictionary<UIResource, GameObject>();


        public IEnumerator LoadAsync(BaseResource resource, Func<float, ulong, float> progress = null)
        {
            LoadResult result = new LoadResult();
            UIResource res = resource as UIResource;

            // Scene descriptors load nothing here; for them the enumerator only yields null.
            if (res.Type == UIResource.UIResType.UIResType_View)
            {
                ResourceRequest resourceRequest = Resources.LoadAsync<GameObject>(res.Path);
                yield return resourceRequest;
                // The clone is named after res.Name and replaces any cached entry for this
                // descriptor.
                GameObject go = UnityEngine.Object.Instantiate(resourceRequest.asset) as GameObject;
                go.name = res.Name;

                _UIDict[res] = go;
            }

            yield return null;
        }
        public UnityEngine.Object Load(BaseResource resource)
        {
            UIResource res = resource as UIResource;
            if (!_UIDict.ContainsKey(res) || _UIDict[res] == null)
            {
                if (res.Type != UIResource.UIResType.UIResType_Scene)
                {
                    GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(res.Path));
                    go.name = res.Name;
                    _UIDict[res] = go;
                    return go;
                }
                else
                {
                    // GameObject.Find treats res.Path as an object name or hierarchy path and
                    // finds only active objects. A null result is logged and cached as null, so
                    // the next Load searches again.
                    GameObject go = GameObject.Find(res.Path);
                    if (go == null)
                    {
                        Debug.LogWarning("Scene中没有添加代表Scene的对象");
                    }
                    _UIDict[res] = go;
                    return go;
                }

            }
            return _UIDict[res];

        }
        public bool UnLoad(BaseResource resource)
        {
            UIResource res = resource as UIResource;
            // Removes only the dictionary entry; the GameObject itself is not destroyed here.
            if (!_UIDict.ContainsKey(res))
            {
                return false;
            }
            else if (_UIDict[res] == null)
            {
                _UIDict.Remove(res);
                return false;
            }
            else
                _UIDict.Remove(res);
            return true;
        }
        /// <summary>
        /// Empties the dictionary. Every stored value is a GameObject, so none is unloaded and the
        /// objects stay in the scene.
        /// </summary>
        public void UnLoadAll()
        {
            List<GameObject> uis = new List<GameObject>(_UIDict.Values);
            _UIDict.Clear();
            for (int i = 0; i < uis.Count; i++)
            {
                var obj = uis[i];
                uis[i] = null;
                if (obj is GameObject)
                    continue;
                else
                    Resources.UnloadAsset(obj);
            }
        }
    }
}
