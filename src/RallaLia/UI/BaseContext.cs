/*
 * Holds the state of one UI screen built from a UIResource: the open method, an attached object, a
 * root flag and a string-keyed bag of objects. Each new context registers itself in
 * ContextDefine.contextDict under its resource name.
 */
using System;
using System.Collections.Generic;
using RallaLia.ResourceManage;

namespace RallaLia.UI
{
    public class BaseContext
    {
        public UIResource UIRes { get; private set; }

        public object AttachData { get; set; }

        public OpenMethod Method { get; set; }
       
        protected Dictionary<String,Object> Bundles = new Dictionary<string, object>();

        public bool AddToRoot { get; set; }

        public BaseContext(UIResource uiRes)
        {
            UIRes = uiRes;
            Method = OpenMethod.OpenMethod_Normal;
            // Registration happens on construction, so a context is in the shared table as soon as
            // it exists.
            ContextDefine.contextDict.Add(uiRes.Name, this);
        }

        /// <summary>
        /// Compares by resource path and name rather than by reference, so two distinct instances
        /// for the same resource count as equal; null gives false.
        /// </summary>
        public bool Equal(BaseContext other)
        {
            if (other == null)
            {
                return false;
            }

            if (UIRes.Path == other.UIRes.Path &&
                UIRes.Name == other.UIRes.Name)
            {
                return true;
            }
            else

                return false;


        }

        public void ClearBundles()
        {
            Bundles.Clear();
        }

        /// <summary>
        /// An existing key is overwritten instead of added again.
        /// </summary>
        public void AddBundle(String key, Object obj)
        {
            
            if (ExistBundle(key))
                Bundles[key] = obj;
            else
            {
                Bundles.Add(key, obj);
            }
        }

        public bool ExistBundle(String key)
        {
            return Bundles.ContainsKey(key);
        }

        /// <summary>
        /// A missing key and a stored null both return null; use ExistBundle to tell them apart.
        /// </summary>
        public Object GetBundle(String key)
        {
            if (ExistBundle(key))
            {
                return Bundles[key];
            }
            return null;
        }

       
        /// <summary>
        /// Reads and removes in one call, so a second pop of the same key returns null.
        /// </summary>
        public Object PopBundle(String key)
        {
            if (ExistBundle(key))
            {
                Object temp = Bundles[key];
                Bundles.Remove(key);
                return temp;
            }
            return null;
        }
    }
}
