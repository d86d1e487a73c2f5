
/// <summary>
/// A Singleton that lives in one scene and is destroyed with it.
/// </summary>
public class Singleton_Des<T> : Singleton<T> where T : UnityEngine.MonoBehaviour
{
    protected override bool KeepAcrossScenes { get { return false; } }
}
