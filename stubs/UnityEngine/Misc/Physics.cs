// Stand-in for the Unity engine: colliders and the layer table (LayerMask).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class MeshCollider : Collider { }

    public struct LayerMask
    {
        /// The project's layers: Unity's built-in ones and the user layers the scripts name.
        static readonly string[] s_Layers =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "ScreenLeft", "ScreenRight", "ColorBlock", "CubeMap",
        };

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_Layers, layerName); }
    }
}
