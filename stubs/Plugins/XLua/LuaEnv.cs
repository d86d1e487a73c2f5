// Stand-in for the xLua runtime: LuaEnv, a Lua 5.4 state (KeraLua) with xLua's `CS` table reaching C# static methods by reflection.
using System;
using System.Reflection;
using KeraLua;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        internal const string WrapKey = "xlua_csfunction";

        // Every C# function reaches Lua wrapped, so that LuaDLL.Lua.luaL_error's (marker, message) is raised
        // on the Lua side. CS.<namespace>.<type>.<method>(...) resolves names lazily and calls the static method.
        const string init_xlua = @"
local marker, import_type, call_static = ...
local function check(...)
    if (...) == marker then error(select(2, ...), 2) end
    return ...
end
local function wrap(f) return function(...) return check(f(...)) end end
import_type, call_static = wrap(import_type), wrap(call_static)
local function namespace(path)
    return setmetatable({}, {__index = function(t, name)
        local fullname = path and path .. '.' .. name or name
        local v
        if import_type(fullname) then
            v = setmetatable({}, {__index = function(c, method)
                local f = function(...) return call_static(fullname, method, ...) end
                rawset(c, method, f)
                return f
            end})
        else
            v = namespace(fullname)
        end
        rawset(t, name, v)
        return v
    end})
end
CS = namespace(nil)
return wrap";

        static readonly LuaFunction importType = ImportType;
        static readonly LuaFunction callStatic = CallStatic;

        internal IntPtr rawL;
        internal ObjectTranslator translator;
        readonly KeraLua.Lua lua;
        readonly int errorFuncRef;

        public LuaEnv()
        {
            lua = new KeraLua.Lua();
            rawL = lua.Handle;
            translator = new ObjectTranslator(rawL);
            ObjectTranslatorPool.Instance.Add(rawL, translator);

            lua.GetGlobal("debug");
            lua.GetField(-1, "traceback");
            errorFuncRef = lua.Ref(LuaRegistry.Index);
            lua.Pop(1);

            int errFunc = LuaDLL.Lua.load_error_func(rawL, errorFuncRef);
            lua.LoadString(init_xlua, "Init");
            lua.PushLightUserData(LuaDLL.Lua.errorMarker);
            lua.PushCFunction(importType);
            lua.PushCFunction(callStatic);
            if (lua.PCall(3, 1, errFunc) != LuaStatus.OK)
                ThrowExceptionFromError(errFunc - 1);
            lua.SetField((int)LuaRegistry.Index, WrapKey);
            lua.Pop(1);
        }

        /// <summary>
        /// Unlike xLua's DoString, this takes no env table argument, so the chunk always runs in
        /// the global environment.
        /// </summary>
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            int oldTop = lua.GetTop();
            int errFunc = LuaDLL.Lua.load_error_func(rawL, errorFuncRef);
            if (lua.LoadString(chunk, chunkName) != LuaStatus.OK || lua.PCall(0, -1, errFunc) != LuaStatus.OK)
                ThrowExceptionFromError(oldTop);
            object[] ret = null;
            if (lua.GetTop() > errFunc)
            {
                ret = new object[lua.GetTop() - errFunc];
                for (int i = 0; i < ret.Length; i++)
                    ret[i] = translator.GetObject(rawL, errFunc + 1 + i, typeof(object));
            }
            lua.SetTop(oldTop);
            return ret;
        }

        public void ThrowExceptionFromError(int oldTop)
        {
            object err = translator.GetObject(rawL, -1, typeof(object));
            lua.SetTop(oldTop);
            if (err is Exception) throw (Exception)err;
            throw new Exception(err == null ? "Unknown Lua Error" : err.ToString());
        }

        public void Dispose()
        {
            ObjectTranslatorPool.Instance.Remove(rawL);
            lua.Dispose();
            rawL = IntPtr.Zero;
        }

        static Type FindType(string fullname)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(fullname);
                if (type != null) return type;
            }
            return null;
        }

        static int ImportType(IntPtr L)
        {
            try
            {
                var state = KeraLua.Lua.FromIntPtr(L);
                state.PushBoolean(FindType(state.ToString(1, false)) != null);
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        /// <summary>
        /// Only public static methods are reached, picked by name and argument count, using the
        /// first whose arguments convert; xLua's CS table also reaches constructors, fields,
        /// properties and instance members.
        /// </summary>
        static int CallStatic(IntPtr L)
        {
            try
            {
                var state = KeraLua.Lua.FromIntPtr(L);
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Type type = FindType(state.ToString(1, false));
                string name = state.ToString(2, false);
                int argc = state.GetTop() - 2;
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name != name || parameters.Length != argc) continue;
                    var args = new object[argc];
                    try
                    {
                        for (int i = 0; i < argc; i++)
                            args[i] = translator.GetObject(L, i + 3, parameters[i].ParameterType);
                    }
                    catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
                    {
                        continue;
                    }
                    object result = method.Invoke(null, args);
                    if (method.ReturnType == typeof(void)) return 0;
                    translator.PushAny(L, result);
                    return 1;
                }
                return LuaDLL.Lua.luaL_error(L, "no static method " + type + "." + name + " takes " + argc + " arguments");
            }
            catch (Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + (e is TargetInvocationException ? e.InnerException : e));
            }
        }
    }
}
