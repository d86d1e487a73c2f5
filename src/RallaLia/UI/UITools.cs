/*
 * Instantiates a prefab and, when a parent is given, attaches the copy under it with an identity
 * local transform and the parent's layer; with no parent, it places the copy at the world origin.
 * The generic overloads reuse that step and return the component of type T found on the new copy.
 * The FromRes overloads first load the prefab through the VRResourceManager singleton by a
 * NormalResource key, then do the same.
 */
using UnityEngine;
using RallaLia;

namespace RallaLia.UI
{
    public static class UITools
    {
        /// <summary>
        /// 添加子对象
        /// </summary>
        /// <param name="parent">父对象</param>
        /// <param name="prefab">预设或者物体</param>
        /// <returns>直接返回添加的对象</returns>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            GameObject go = GameObject.Instantiate(prefab) as GameObject;
            if (go != null && parent != null)
            {
                Transform t = go.transform;
                // SetParent keeps the world position by default, so the local position, rotation
                // and scale are reset afterwards to sit exactly at the parent's origin.
                t.SetParent(parent.transform);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
                // Instantiate names the copy with a "(Clone)" suffix, so the name is reset to
                // match the prefab.
                go.name = prefab.name;
            }
            else if (parent == null)
            {
                Transform t = go.transform;
                // With no parent, the copy becomes a root object at the world origin with no
                // rotation.
                t.position = Vector3.zero;
                t.rotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.name = prefab.name;
            }

            return go;
        }

        /// <summary>
        /// 添加带脚本的子对象
        /// </summary>
        /// <typeparam name="T">脚本类型</typeparam>
        /// <param name="parent">父对象</param>
        /// <param name="prefab">预设或者物体</param>
        /// <returns>返回对象中带有的脚本</returns>
        public static T AddChild<T>(GameObject parent, T prefab) where T : MonoBehaviour
        {
            // This resolves to the GameObject overload below, so the component returned comes from
            // the new copy, not from the prefab that was passed in.
            T t = AddChild<T>(parent, prefab.gameObject);
            return t;
        }

        /// <summary>
        /// 添加带脚本的子对象,对象来自于物体,但会实例化对象
        /// </summary>
        /// <typeparam name="T">脚本类型</typeparam>
        /// <param name="parent">父对象</param>
        /// <param name="prefab">预设或者物体</param>
        /// <returns>返回对象中带有的脚本</returns>
        public static T AddChild<T>(GameObject parent, GameObject prefab) where T : MonoBehaviour
        {
            // GetComponent returns null when the instantiated copy has no component of type T.
            return AddChild(parent, prefab).GetComponent<T>();
        }

        /// <summary>
        /// 添加带脚本的子对象,对象来自于资源路径,并加载成预设在实例化对象
        /// </summary>
        /// <typeparam name="T">脚本类型</typeparam>
        /// <param name="parent">父对象</param>
        /// <param name="path">预设路径</param>
        /// <returns>返回对象中带有的脚本</returns>
        public static T AddChildFromRes<T>(GameObject parent, ResourceManage.NormalResource path) where T : MonoBehaviour
        {
            // The cast requires that the loaded asset is a GameObject; any other asset type makes
            // the cast throw.
            GameObject go = (GameObject)Singleton<VRResourceManager>.Instance.Load(path);
            return AddChild<T>(parent, go);
        }

        /// <summary>
        /// 添加带脚本的子对象,对象来自于资源路径,并加载成预设在实例化对象
        /// </summary>
        /// <param name="parent">父对象</param>
        /// <param name="path">预设路径</param>
        /// <returns>直接返回添加的对象</returns>
        public static GameObject AddChildFromRes(GameObject parent, ResourceManage.NormalResource path)
        {
            GameObject go = (GameObject)Singleton<VRResourceManager>.Instance.Load(path);
            return AddChild(parent, go);
        }
    }
}
