// Stand-in for the Unity engine: GameObject, its components and its place in the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_DontDestroy;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal Scene m_Scene;

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here; Unity throws a UnityException when the tag is not defined
        /// in its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, true) { }
        public GameObject(string name, params Type[] components) : this(name, components.Any(t => typeof(RectTransform).IsAssignableFrom(t)), true)
        {
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool rect, bool live)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            m_IsAsset = PlayerLoop.s_BuildingAssets > 0;
            if (live && !m_IsAsset) SceneManager.AddRoot(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return transform.root.gameObject.m_Scene; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset) return false;
                for (Transform t = transform; t != null; t = t.m_Parent) if (!t.gameObject.m_ActiveSelf) return false;
                return transform.root.gameObject.m_Scene.IsValid();
            }
        }
        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            if (!value) { List<Behaviour> before = LiveBehaviours(); m_ActiveSelf = false; foreach (Behaviour b in before) b.Disabled(true); }
            else { m_ActiveSelf = true; ActivateTree(); }
        }

        List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            if (activeInHierarchy) Collect(list);
            return list;
        }
        void Collect(List<Behaviour> list)
        {
            if (!m_ActiveSelf) return;
            foreach (Component c in m_Components.ToArray()) if (c is Behaviour b && b.m_Enabled && !b.m_Destroyed) list.Add(b);
            foreach (Transform t in transform.m_Children.ToArray()) t.gameObject.Collect(list);
        }

        /// Runs Awake and OnEnable, as Unity does, for every object of this tree that is now live.
        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            var gos = new List<GameObject>();
            CollectActive(gos);
            foreach (GameObject go in gos)
            {
                if (go.m_Awoken) continue;
                go.m_Awoken = true;
                foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb && go.activeInHierarchy) mb.DoAwake();
            }
            foreach (GameObject go in gos)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Enabled && !b.m_Destroyed && go.activeInHierarchy) b.Enabled();
        }
        void CollectActive(List<GameObject> gos)
        {
            if (!m_ActiveSelf) return;
            gos.Add(this);
            foreach (Transform t in transform.m_Children.ToArray()) t.gameObject.CollectActive(gos);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        readonly List<Type> m_Adding = new List<Type>();
        public Component AddComponent(Type componentType)
        {
            if (componentType.IsAbstract) { Debug.LogError("Cannot add an abstract component " + componentType); return null; }
            if (componentType == typeof(RectTransform)) return transform as RectTransform ?? ToRectTransform();
            // Two components may require each other: the one being added is not added again.
            m_Adding.Add(componentType);
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null && !typeof(Transform).IsAssignableFrom(req) && !m_Adding.Contains(req)) AddComponent(req);
            m_Adding.Remove(componentType);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (activeInHierarchy)
            {
                if (c is MonoBehaviour mb) mb.DoAwake();
                if (c is Behaviour b && b.m_Enabled && !b.m_Destroyed && activeInHierarchy) b.Enabled();
            }
            return c;
        }

        RectTransform ToRectTransform()
        {
            Transform old = transform;
            var rt = new RectTransform { m_GameObject = this, m_Parent = old.m_Parent, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            m_Components[0] = rt;
            return rt;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c)); }
        public Component GetComponent(string type) { return m_Components.FirstOrDefault(c => !c.m_Destroyed && c.GetType().Name == type); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Walk(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Walk(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.m_ActiveSelf) return;
            list.AddRange(go.GetComponents(type));
            foreach (Transform t in go.transform.m_Children) Walk(t.gameObject, type, includeInactive, list);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy || t == transform) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal void MarkAsset()
        {
            m_IsAsset = true;
            foreach (Transform t in transform.m_Children) t.gameObject.MarkAsset();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb) found |= mb.CallByName(methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform t in transform.m_Children.ToArray()) t.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            List<Behaviour> live = LiveBehaviours();
            foreach (Behaviour b in live) b.Disabled(true);
            DestroyTree();
            if (transform.m_Parent != null) transform.m_Parent.m_Children.Remove(transform);
            else SceneManager.RemoveRoot(this);
        }
        void DestroyTree()
        {
            foreach (Transform t in transform.m_Children.ToArray()) t.gameObject.DestroyTree();
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken) mb.CallMessage("OnDestroy");
                c.m_Destroyed = true;
            }
            m_Destroyed = true;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in SceneManager.AllRoots())
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return AllSceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// An undefined tag gives null here, or an empty array in the calls below, whereas Unity
        /// throws a UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return AllSceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return AllSceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in SceneManager.AllRoots())
                foreach (GameObject go in Tree(root)) yield return go;
        }
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.m_Children.ToArray())
                foreach (GameObject c in Tree(t.gameObject)) yield return c;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Only a MeshFilter holding an empty, named Mesh and a MeshRenderer are added, whereas
            // Unity also adds the matching collider and uses its built-in primitive mesh.
            go.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>();
            return go;
        }

        /// Unity's old form of SetActive and activeInHierarchy.
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
