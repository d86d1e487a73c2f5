/*
 * Clones marker templates by name: Awake indexes the children of ObjectQueue, and AddEventPoint
 * instantiates the named one under a parent. An unknown name throws, and with duplicate child
 * names the last one wins.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SoccerVR
{
    public class ArchEventPointPool : MonoBehaviour
    {
        public Transform ObjectQueue = null;
        private Dictionary<string, GameObject> ObjectDict = new Dictionary<string, GameObject>();

        private void Awake()
        {
            for (int i = 0; i < ObjectQueue.childCount; i++)
            {
                ObjectDict[ObjectQueue.GetChild(i).name] = ObjectQueue.GetChild(i).gameObject;
            }
        }

        public GameObject AddEventPoint(Transform root, string name)
        {
            var ObjectPool = ObjectDict[name];
            ObjectPool = GameObject.Instantiate(ObjectPool);
            ObjectPool.transform.parent = root;
            // Setting the parent keeps world scale, so local scale is reset to one.
            ObjectPool.transform.localScale = Vector3.one;

            return ObjectPool;
        }
    }
}
