/*
 * Exposes Unity's persistent data folder, which VRData checks for saved responses.
 */
namespace SoccerVR
{
    public static class VRPath
    {
        public static string PersistDataPath
        {
            get { return UnityEngine.Application.persistentDataPath; }
        }
    }
}
