/*
 * Drives a pooled list of UI children from a collection in VRData. On enable it loads its config
 * once (element root, widget mapping, refresh path), pre-creates children from the prefab and
 * subscribes to changes at the element root. Every change redraws the whole list. UpdateView shows
 * one child per item between beginIndex and endIndex, passes each child the item's path and hides
 * the rest. Children are created on demand and never destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using SoccerVR.LitJson;

namespace SoccerVR
{
    public sealed class ListController : MonoBehaviour, IController
    {
        public Transform childContainer;
        public GameObject prefab;
        public string configFileName;
        public int beginIndex = 0;
        public int endIndex = -1;
        public bool updateViewOnEnable = true;
        public int preCreatedCount = 11;

        string elementRoot;  
        string refreshPath;
        JsonData widgetMappingJson;
        readonly List<ChildWidget> childs = new List<ChildWidget>();
        private readonly bool reflushOnEnable = false;

        public void OnEnable()
        {
            if (string.IsNullOrEmpty(elementRoot) || string.IsNullOrEmpty(refreshPath))
            {
                // The config's first entry holds the element root at [0], the widget mapping at
                // [1] and a settings object with RefreshElementRoot at [2]. It is read only while
                // either cached path is empty.
                JsonData config = ControllerHelper.ReadContorllerConfig(configFileName);
                elementRoot = (string)config[0][0];
                refreshPath = (string)config[0][2]["RefreshElementRoot"];

                widgetMappingJson = config[0][1];
            }
       
            // The prefab is deactivated before cloning, so new children start hidden until
            // UpdateView shows them.
            prefab.SetActive(false);
            while (childs.Count < preCreatedCount)
            {
                ChildWidget content = CreateChildWidget(prefab, widgetMappingJson);
                childs.Add(content);
            }

            VRSingleton<VRData>.Instance.RegisterListener(elementRoot, OnEvent);
            //如果Controller指定在OnEnable刷一下最新数据
            if (!string.IsNullOrEmpty(refreshPath) && reflushOnEnable)
            {
                VRSingleton<VRData>.Instance.RefreshData(refreshPath, null);
            }
            if (updateViewOnEnable)
            {
                UpdateNow();
            }
        }

        public void OnDisable()
        {
            VRSingleton<VRData>.Instance.UnregisterListener(elementRoot, OnEvent);
        }

        public void UpdateView(object value, string extra)
        {
            if (string.IsNullOrEmpty(elementRoot)) return;
      
            int countWithPath = VRSingleton<VRData>.Instance.GetCountWithPath(elementRoot);

            int startIndex = Mathf.Max(beginIndex, 0);
            // endIndex is exclusive, and a negative value means no upper bound.
            int finalIndex = endIndex >= 0 ? endIndex : int.MaxValue;
            // Child k shows item beginIndex + k. With beginIndex 2, endIndex 5 and 10 items, items
            // 2 to 4 fill children 0 to 2, and the loop still creates children up to item 9 but
            // leaves them hidden. With 3 items and 11 children, the loop runs on to hide every
            // leftover child.
            for (int i = startIndex; i < countWithPath || i - beginIndex < childs.Count; ++i)
            {
                if (i - beginIndex >= childs.Count)
                {
                    ChildWidget child = CreateChildWidget(prefab, widgetMappingJson);
                    childs.Add(child);
                }
            
                if (i < countWithPath && i < finalIndex)
                {
                    childs[i - beginIndex].gameObject.SetActive(true);
                    // Each widget gets the item's path with a trailing slash, such as "root/3/",
                    // so it can append its own keys.
                    string path = string.Format("{0}/{1}/", elementRoot, i);
                    for (int k = 0; k < childs[i - beginIndex].controllerModels.Count; ++k)
                    {
                        childs[i - beginIndex].controllerModels[k].UpdateWidget(path);
                    }
                }
                else
                {
                    childs[i - beginIndex].gameObject.SetActive(false);
                }
            }
        }

        private ChildWidget CreateChildWidget(GameObject pre, JsonData setting)
        {
            ChildWidget childWidget;
            childWidget = new ChildWidget
            {
                gameObject = UITools.AddChild(childContainer.gameObject, pre, Vector3.zero),
                controllerModels = new List<WidgetMappping>(),
            };
            ChildWidget child = childWidget;
            ControllerHelper.CreateControllerModels(setting, child.gameObject.transform, ref child.controllerModels);
            return child;
        }

        void OnEvent(string eventPath)
        {
            // The event path is ignored; any change under the root triggers a full redraw.
            UpdateView(null, string.Empty);
        }

        private void UpdateNow()
        {
            UpdateView(null, string.Empty);
        }

        public void SetConfigFileName(string name)
        {
            configFileName = name;
            // Clearing both cached paths forces OnEnable to reload the config from the new file
            // and register the listener again under the new element root.
            VRSingleton<VRData>.Instance.UnregisterListener(elementRoot, OnEvent);
            elementRoot = null;
            refreshPath = null;
            OnEnable();
        }

      

        class ChildWidget
        {
            public GameObject gameObject;
            public List<WidgetMappping> controllerModels;
        }
    }
}
