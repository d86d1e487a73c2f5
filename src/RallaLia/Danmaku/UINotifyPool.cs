/*
 * Keeps a list of prefab copies parented under this transform, preloading preloadAmount of them in
 * Start. Spawn returns the first inactive copy, or clones a new one while the list is under
 * limitAmount (0 means no limit), otherwise null. Spawn never activates what it returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RallaLia.Danmaku
{
    public class UINotifyPool : MonoBehaviour
    {
        public Transform prefab;
        public string prefabName;
        public int preloadAmount;
        public int limitAmount;

        List<Transform> pools;

        void Awake()
        {
            if (string.IsNullOrEmpty(prefabName))
            {
                // prefab must be assigned, since its name is read when prefabName is empty.
                prefabName = prefab.name;
            }
        }

        void Start()
        {
            initialized();
        }

        void initialized()
        {
            UnityEngine.Debug.Log("------> RallaLia.Danmaku.UINotifyPool.initialized()");
            pools = new List<Transform>();

            for (int i = 0; i < preloadAmount; ++i)
            {
                clonePrefab();
            }
        }

        public Transform Spawn()
        {
            // Calling Spawn before Start has run finds pools null and returns null.
            if (null == pools)
            {
                UnityEngine.Debug.Log("------> RallaLia.Danmaku.UINotifyPool.Spawn(): pools is null");
            }
            else
            {
                foreach (var iter in pools)
                {
                    if (false == iter.gameObject.activeInHierarchy)
                    {
                        return iter;
                    }
                }

                // Example: with limitAmount 5 and five active copies Spawn returns null; with 0 it
                // clones every time.
                if ((0 == limitAmount) || (pools.Count < limitAmount))
                {
                    return clonePrefab();
                }
            }

            return null;
        }

        private Transform clonePrefab()
        {
            // A clone keeps the prefab's active state, so a fresh one may already be active when
            // returned.
            Transform temp = Instantiate(prefab);
            temp.SetParent(transform);
            temp.localPosition = Vector3.zero;
            temp.localScale = Vector3.one;
            pools.Add(temp);
            return temp;
        }
    }
}
