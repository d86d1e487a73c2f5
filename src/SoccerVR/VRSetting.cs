/*
 * Keeps typed settings in Unity PlayerPrefs as strings: value types and strings go through their
 * TypeDescriptor converter in the invariant culture, and any other type goes through LitJson as
 * JSON. A PrefKey pairs the PlayerPrefs key with the value returned when that key is absent. A key
 * must be read with the same T it was written with, or the stored text may not convert back.
 */
using UnityEngine;
using SoccerVR.LitJson;
using System.ComponentModel;

namespace SoccerVR
{
    public class VRSetting
    {

        public struct PrefKey<T>
        {
            public T defaultValue;
            public string path;
            public PrefKey(string k)
            {
                // Without a given default, a missing setting reads back as default(T), that is 0,
                // false or null.
                defaultValue = default(T);
                path = k;
            }

            public PrefKey(string k,T dValue)
            {
                defaultValue = dValue;
                path = k;
            }
        }

        public static T GetSetting<T>(PrefKey<T> key)
        {
            if (PlayerPrefs.HasKey(key.path))
            {
                string strValue = UnityEngine.PlayerPrefs.GetString(key.path);
                if (typeof(T).IsValueType || typeof(T) == typeof(string))
                {
                    System.ComponentModel.TypeConverter cv = TypeDescriptor.GetConverter(typeof(T));
                    return (T)(cv.ConvertFromInvariantString(strValue));
                }
                else
                {
                    return JsonMapper.ToObject<T>(strValue);
                }
            }
            return key.defaultValue;
        }

        public static void SetSetting<T>(PrefKey<T> key,T value)
        {
            string strValue = string.Empty;
            if (typeof(T).IsValueType || typeof(T) == typeof(string))
            {
                strValue = TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);
            }
            else
            {
                strValue = JsonMapper.ToJson(value);
            }

            PlayerPrefs.SetString(key.path,strValue);
        }
    }
    
}
