
namespace SoccerVR
{
    /// <summary>
    /// SoccerVR's name for the program's Singleton: the same single object a type, told when it
    /// starts and ends.
    /// </summary>
    public class VRSingleton<T> : Singleton<T> where T : UnityEngine.MonoBehaviour
    {
        public virtual void OnInitialize()
        {
        }

        public virtual void OnUninitialize()
        {
        }

        void Awake()
        {
            OnInitialize();
        }

        void OnDestroy()
        {
            OnUninitialize();
        }
    }
}
