namespace SoccerVR
{
    /// <summary>
    /// A scene of type T: Goto loads the Unity scene of that name and runs its T object.
    /// </summary>
    public abstract class BaseScene<T> : IScene where T : BaseScene<T>
    {
        public static void Goto(string sceneName)
        {
            VRSingleton<SceneManager>.Instance.Goto(sceneName);
        }
    }

    /// <summary>
    /// A scene of type T that is given a bundle when it is gone to; OnPreload receives it.
    /// </summary>
    public abstract class BaseScene<T, TBundle> : BaseScene<T> where T : BaseScene<T, TBundle>
    {
        private static TBundle bundle;

        public static void Goto(string sceneName, TBundle sceneBundle)
        {
            bundle = sceneBundle;
            Goto(sceneName);
        }

        protected sealed override void OnPreload()
        {
            OnPreload(bundle);
        }

        protected abstract void OnPreload(TBundle bundle);
    }
}
