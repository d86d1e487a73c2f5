using System.Collections.Generic;

namespace SoccerVR
{
    /// <summary>
    /// The window layouts of a scene, by name, as set on the scene object.
    /// </summary>
    [System.Serializable]
    public class SceneConfig
    {
        public List<UIConfig> Windows = new List<UIConfig>();

        public UIConfig GetWindowConfig(string name)
        {
            return Windows.Find(w => w.Name == name);
        }
    }
}
