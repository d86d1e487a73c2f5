// Stand-in for the Unity engine: ScriptableObject, a data asset that is not on a GameObject.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
