using System.Collections;
using UnityEngine;
using XLua;

namespace SoccerVR
{
    /// <summary>
    /// SoccerVR's one Lua state; Initialize runs the main script when the assets hold one.
    /// </summary>
    public static class LuaManager
    {
        public const string MainScript = "Lua/main";

        static LuaEnv luaEnv;

        public static IEnumerator Initialize()
        {
            if (luaEnv == null)
                luaEnv = new LuaEnv();
            yield return null;

            TextAsset main = AssetManager.Load<TextAsset>(MainScript);
            if (main != null)
                luaEnv.DoString(main.text, MainScript);
        }
    }
}
