/*
 * Exposes Unity's WaitForSeconds to Lua as a constructible class with no instance methods, fields
 * or properties. __Register sets up the empty object metadata, then makes the class callable
 * through __CreateInstance. That call builds a WaitForSeconds from one Lua number and pushes it
 * back.
 */
using System;
using UnityEngine;
using XLua;


namespace XLua.CSObjectWrap
{
    public class UnityEngineWaitForSecondsWrap
    {
		private static LuaDLL.lua_CSFunction cbk = null;
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(UnityEngine.WaitForSeconds), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(UnityEngine.WaitForSeconds), L, translator, null, null, null, null, null);

			// The constructor delegate is created once and reused on later registrations.
			if (cbk == null) cbk = new LuaDLL.lua_CSFunction(__CreateInstance);
			Utils.BeginClassRegister(typeof(UnityEngine.WaitForSeconds), L, cbk, 1, 0, 0);
			Utils.EndClassRegister(typeof(UnityEngine.WaitForSeconds), L, translator);
        }
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
			
                // Exactly two stack slots are accepted, with the duration at index 2. Any other
                // count or a non-number falls through to the argument error below.
                if(LuaDLL.Lua.lua_gettop(L) == 2 && LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
                {
                    // Lua numbers are doubles, so a value like 1.5 narrows to 1.5f here.
                    float _time = (float)LuaDLL.Lua.lua_tonumber(L, 2);
                    UnityEngine.WaitForSeconds gen_ret = new UnityEngine.WaitForSeconds(_time);
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // Any exception from construction or pushing is turned into a Lua error carrying
                // its text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityEngine.WaitForSeconds constructor!");
            
        }
    }
}
