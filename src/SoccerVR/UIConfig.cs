/*
 * One window's local placement by name, read by UIWindow.AppliedFrom and listed in SceneConfig.
 */
using UnityEngine;

namespace SoccerVR
{
    [System.Serializable]
    public class UIConfig
    {
        public string Name;
        public Vector3 LocalPos;
        public Vector3 LocalEuler;
        public Vector3 LocalScale;
    }
}
