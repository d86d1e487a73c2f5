using UnityEngine.UI;

namespace SoccerVR
{
    /// <summary>
    /// A Text laid out along an arc (the arch slider's team names); only the layout differs from Text.
    /// </summary>
    public class CurveText : Text
    {
    }
}
