
namespace SoccerVR
{
    /// <summary>
    /// SoccerVR's name for the program's Singleton: the same single object a type.
    /// </summary>
    public class VRSingleton<T> : Singleton<T> where T : UnityEngine.MonoBehaviour
    {
    }
}
