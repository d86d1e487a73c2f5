// Stand-in for the xLua runtime: Utils, the registration of generated wrappers into the `CS` table.
using System;
using KeraLua;

namespace XLua
{
    public partial class Utils
    {
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count)
        {
            KeraLua.Lua.FromIntPtr(L).NewMetaTable(type.FullName);
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer, LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            // This only pops the metatable and ignores the indexers and base type, unlike xLua,
            // which builds __index and __newindex from them.
            KeraLua.Lua.FromIntPtr(L).Pop(1);
        }

        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            var lua = KeraLua.Lua.FromIntPtr(L);
            lua.CreateTable(0, class_field_count);
            lua.CreateTable(0, 1);
            LuaDLL.Lua.lua_pushstdcallcfunction(L, creator);
            lua.SetField(-2, "__call");
            lua.SetMetaTable(-2);
        }

        // Sets the class table left by BeginClassRegister as CS.<namespace>.<name>.
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            var lua = KeraLua.Lua.FromIntPtr(L);
            lua.GetGlobal("CS");
            foreach (string part in (type.Namespace ?? "").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                lua.GetField(-1, part);
                lua.Remove(-2);
            }
            lua.Rotate(-2, 1);
            lua.SetField(-2, type.Name);
            lua.Pop(1);
        }
    }
}
