/*
 * Turns a camera slot name into a VisualBackgroundType.
 */
using System;

namespace SoccerVR
{
    public static class CameraSlotEnumHelper
    {
        /// <summary>
        /// An unknown or empty name gives Public.
        /// </summary>
        public static VisualBackgroundType GetCameraSlotByName(string name)
        {
            VisualBackgroundType type;
            // TryParse also accepts numbers, so "99" parses; IsDefined then rejects such undefined
            // values.
            if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, out type) && Enum.IsDefined(typeof(VisualBackgroundType), type))
                return type;
            return VisualBackgroundType.Public;
        }
    }
}
