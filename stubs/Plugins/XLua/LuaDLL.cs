// Stand-in for the xLua runtime: its Lua C API (LuaDLL.Lua), handed on to KeraLua's Lua 5.4.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using KeraLua;

namespace XLua
{
    public enum LuaTypes
    {
        /// <summary>
        /// Only the number type is named in this stub, while xLua names every Lua type. lua_type
        /// casts whatever KeraLua reports, so other types come back as unnamed values of this enum.
        /// </summary>
        LUA_TNUMBER = 3,
    }

    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public partial class Lua
    {
        internal static readonly IntPtr errorMarker = Marshal.AllocHGlobal(1);
        static readonly ConditionalWeakTable<lua_CSFunction, LuaFunction> functions = new ConditionalWeakTable<lua_CSFunction, LuaFunction>();

        static KeraLua.Lua S(IntPtr L) { return KeraLua.Lua.FromIntPtr(L); }

        public static int lua_gettop(IntPtr L) { return S(L).GetTop(); }
        public static void lua_settop(IntPtr L, int newTop) { S(L).SetTop(newTop); }
        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)S(L).Type(index); }
        public static double lua_tonumber(IntPtr L, int index) { return S(L).ToNumber(index); }
        public static bool lua_toboolean(IntPtr L, int index) { return S(L).ToBoolean(index); }
        public static string lua_tostring(IntPtr L, int index) { return S(L).ToString(index, false); }
        public static byte[] lua_tobytes(IntPtr L, int index) { return S(L).ToBuffer(index, false); }
        public static int xlua_tointeger(IntPtr L, int index) { return (int)S(L).ToInteger(index); }
        public static void lua_pushboolean(IntPtr L, bool value) { S(L).PushBoolean(value); }
        public static void lua_pushstring(IntPtr L, string str) { S(L).PushString(str); }
        public static void lua_pushint64(IntPtr L, long n) { S(L).PushInteger(n); }
        public static void xlua_pushinteger(IntPtr L, int n) { S(L).PushInteger(n); }
        public static void lua_getref(IntPtr L, int reference) { S(L).RawGetInteger(LuaRegistry.Index, reference); }
        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc) { return (int)S(L).PCall(nArgs, nResults, errfunc); }

        public static int load_error_func(IntPtr L, int reference)
        {
            lua_getref(L, reference);
            return lua_gettop(L);
        }

        // lua_error longjmps, and a longjmp over the managed frames of a C# function aborts the process
        // on .NET, so the error goes back as (marker, message) and the Lua side wrapping every C#
        // function raises it.
        public static int luaL_error(IntPtr L, string message)
        {
            var lua = S(L);
            lua.PushLightUserData(errorMarker);
            lua.PushString(message);
            return 2;
        }

        internal static void lua_pushstdcallcfunction(IntPtr L, lua_CSFunction function)
        {
            var lua = S(L);
            lua.GetField(LuaRegistry.Index, LuaEnv.WrapKey);
            lua.PushCFunction(functions.GetValue(function, f => new LuaFunction(f)));
            lua.Call(1, 1);
        }
    }
}
