using System;
using UnityEngine;

namespace SoccerVR
{
    public static class TransitionFactory
    {
        /// <summary>
        /// Makes the transition component named by type on a new object; null for an unknown name.
        /// </summary>
        public static ITransition CreateTransition(string name)
        {
            Type type = Type.GetType(typeof(TransitionFactory).Namespace + "." + name);
            if (type == null || !typeof(ITransition).IsAssignableFrom(type) || !typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                Debug.LogErrorFormat("Unknown transition:{0}", name);
                return null;
            }
            return new GameObject(name).AddComponent(type) as ITransition;
        }
    }
}
