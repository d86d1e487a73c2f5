/*
 * Each method here runs one Lua function, found in the registry through luaReference, as if it
 * were a typed C# delegate, and turns the Lua results back into C# values. Every method uses the
 * same stack pattern on the shared state luaEnv.rawL. It pushes the error handler, then the
 * function, then the arguments in parameter order, and calls lua_pcall. It then reads a fixed
 * number of results from the slots just above the handler and cuts the stack back to its height
 * before the handler. A nonzero pcall status goes to ThrowExceptionFromError, and any ref
 * parameter is sent in and then overwritten from an extra Lua result.
 */
using System;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Takes one argument and returns one Lua value read as a string. errorFunc is the stack
        /// index of the handler, and the function is pushed right above it at errorFunc + 1. After
        /// lua_pcall, the first result takes that same slot in place of the function and its
        /// arguments. For example, if the stack held 5 slots before the call, the handler is at 6,
        /// the result at 7, and lua_settop(L, 5) restores the caller's 5 slots.
        /// </summary>
        public string __Gen_Delegate_Imp42(object p0)
        {
            var L = luaEnv.rawL;
            // This must run before lua_getref. The handler index given to lua_pcall has to lie
            // below the function and its arguments, and every later index (errorFunc + 1,
            // errorFunc - 1) is counted from this value.
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            // Pushes the wrapped Lua function from the registry. It has to sit directly under the
            // arguments, because lua_pcall takes the slot below the nargs arguments as the
            // function to call.
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            // The 1, 1 are the argument count and the exact result count. lua_pcall pads missing
            // results with nil and drops extra ones, so slot errorFunc + 1 holds a value even when
            // the Lua function returns nothing.
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            // On failure the stack holds the error value instead of a result. errorFunc - 1 is the
            // same height the success path passes to lua_settop, so both exits aim at the stack as
            // the caller left it.
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // The result is read before lua_settop, because the cut below removes this slot.
            string __gen_ret = LuaAPI.lua_tostring(L, errorFunc + 1);
            // This removes the result and the handler together. Without it, every call would leave
            // two extra slots on the shared Lua state.
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Same one-in, one-out shape as the method above, but the result goes through the
        /// translator and is cast to IEnumerator. It is not read as a Lua string.
        /// </summary>
        public System.Collections.IEnumerator __Gen_Delegate_Imp43(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // GetObject is given the target type so the translator can convert the Lua value to
            // it. The cast then throws InvalidCastException if a non-null object of another type
            // comes back.
            System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator_.GetObject(L, errorFunc + 1, typeof(System.Collections.IEnumerator));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// This call returns nothing, so lua_pcall is asked for 0 results. After a successful call
        /// only the handler is left above the caller's stack, and lua_settop removes it.
        /// </summary>
        public void __Gen_Delegate_Imp44(object p0, object p1, object p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            translator_.PushAny(L, p2);
            // The count 3 must match the three pushes above. With a smaller count, lua_pcall would
            // take an argument slot as the function to call.
            int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
        }
        /// <summary>
        /// Same one-argument, one-result pattern. The result is converted by the translator into a
        /// CookieContainer.
        /// </summary>
        public System.Net.CookieContainer __Gen_Delegate_Imp45(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            System.Net.CookieContainer __gen_ret = (System.Net.CookieContainer)translator_.GetObject(L, errorFunc + 1, typeof(System.Net.CookieContainer));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// The first parameter has a declared type other than object, so it goes through
        /// translator_.Push. The object-typed second parameter goes through PushAny.
        /// </summary>
        public void __Gen_Delegate_Imp46(global::SoccerVR.WidgetMappping p0, object p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.Push(L, p0);
            translator_.PushAny(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
        }
        /// <summary>
        /// Converts the single Lua result to JsonData with GetObject and a cast. The result is read
        /// before the stack is cut back.
        /// </summary>
        public global::SoccerVR.LitJson.JsonData __Gen_Delegate_Imp47(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            global::SoccerVR.LitJson.JsonData __gen_ret = (global::SoccerVR.LitJson.JsonData)translator_.GetObject(L, errorFunc + 1, typeof(global::SoccerVR.LitJson.JsonData));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// p0 and p1 go through PushAny, while the bool p2 goes straight onto the stack with
        /// lua_pushboolean, with no translator. The Lua function sees them in that order as its
        /// three parameters.
        /// </summary>
        public UnityEngine.Component __Gen_Delegate_Imp48(object p0, object p1, bool p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            LuaAPI.lua_pushboolean(L, p2);
            int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            UnityEngine.Component __gen_ret = (UnityEngine.Component)translator_.GetObject(L, errorFunc + 1, typeof(UnityEngine.Component));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// The ref list is sent as the third argument, and the single Lua result is written back
        /// into p2. p2 is always replaced, never left as it was, so the Lua side has to return the
        /// list the caller should keep.
        /// </summary>
        public void __Gen_Delegate_Imp49(object p0, object p1, ref System.Collections.Generic.List<global::SoccerVR.WidgetMappping> p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            translator_.Push(L, p2);
            int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // The write-back happens before lua_settop, because that cut discards the result slot.
            p2 = (System.Collections.Generic.List<global::SoccerVR.WidgetMappping>)translator_.GetObject(L, errorFunc + 1, typeof(System.Collections.Generic.List<global::SoccerVR.WidgetMappping>));
            LuaAPI.lua_settop(L, errorFunc - 1);
        }
        /// <summary>
        /// Two object arguments and one result, converted to JsonData.
        /// </summary>
        public global::SoccerVR.LitJson.JsonData __Gen_Delegate_Imp50(object p0, object p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            global::SoccerVR.LitJson.JsonData __gen_ret = (global::SoccerVR.LitJson.JsonData)translator_.GetObject(L, errorFunc + 1, typeof(global::SoccerVR.LitJson.JsonData));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// The result is requested as typeof(object), so the translator picks the C# form of
        /// whatever Lua value comes back. The cast to object cannot fail.
        /// </summary>
        public object __Gen_Delegate_Imp51(object p0, object p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            object __gen_ret = (object)translator_.GetObject(L, errorFunc + 1, typeof(object));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Two object arguments, with the single result read as an int by xlua_tointeger directly
        /// from the stack, not through the translator.
        /// </summary>
        public int __Gen_Delegate_Imp52(object p0, object p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            int __gen_ret = LuaAPI.xlua_tointeger(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// One argument, and the result is converted to the generic dispatcher type named in the
        /// signature.
        /// </summary>
        public global::SoccerVR.MsgDispather<string> __Gen_Delegate_Imp53(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            global::SoccerVR.MsgDispather<string> __gen_ret = (global::SoccerVR.MsgDispather<string>)translator_.GetObject(L, errorFunc + 1, typeof(global::SoccerVR.MsgDispather<string>));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Four object arguments and no results. The count 4 in lua_pcall matches the four PushAny
        /// calls.
        /// </summary>
        public void __Gen_Delegate_Imp54(object p0, object p1, object p2, object p3)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            translator_.PushAny(L, p2);
            translator_.PushAny(L, p3);
            int __gen_error = LuaAPI.lua_pcall(L, 4, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
        }
        /// <summary>
        /// The Data parameter has a declared type, so it is pushed with translator_.Push. The
        /// object parameter before it uses PushAny.
        /// </summary>
        public void __Gen_Delegate_Imp55(object p0, global::Data p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.Push(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
        }
        /// <summary>
        /// The arguments are only long values and the result is a bool, so this method never
        /// fetches the translator. lua_pushint64 keeps both longs at full 64-bit width.
        /// </summary>
        public bool __Gen_Delegate_Imp56(long p0, long p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.lua_pushint64(L, p0);
            LuaAPI.lua_pushint64(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // lua_toboolean follows Lua truth rules: only nil and false read as false. A Lua
            // function that returns the number 0 therefore yields true here.
            bool __gen_ret = LuaAPI.lua_toboolean(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// One argument, with the result converted into Data.
        /// </summary>
        public global::Data __Gen_Delegate_Imp57(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            global::Data __gen_ret;
            // The out overload of Get writes the converted value straight into __gen_ret. It is
            // used here in place of GetObject plus a cast.
            translator_.Get(L, errorFunc + 1, out __gen_ret);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Takes an object and a long, and returns nothing. The long is pushed with lua_pushint64
        /// after the object.
        /// </summary>
        public void __Gen_Delegate_Imp58(object p0, long p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            LuaAPI.lua_pushint64(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
        }
        /// <summary>
        /// Three arguments pushed three different ways, in parameter order: object with PushAny,
        /// Data with Push, and long with lua_pushint64.
        /// </summary>
        public void __Gen_Delegate_Imp59(object p0, global::Data p1, long p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.Push(L, p1);
            LuaAPI.lua_pushint64(L, p2);
            int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
        }
        /// <summary>
        /// One argument, with the result converted to ByteReader by the translator.
        /// </summary>
        public global::SoccerVR.ByteReader __Gen_Delegate_Imp60(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            global::SoccerVR.ByteReader __gen_ret = (global::SoccerVR.ByteReader)translator_.GetObject(L, errorFunc + 1, typeof(global::SoccerVR.ByteReader));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// The two int parameters are pushed with xlua_pushinteger after the object. The Lua
        /// function receives them as its second and third parameters.
        /// </summary>
        public string __Gen_Delegate_Imp61(object p0, int p1, int p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            LuaAPI.xlua_pushinteger(L, p1);
            LuaAPI.xlua_pushinteger(L, p2);
            int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            string __gen_ret = LuaAPI.lua_tostring(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Takes an object and a bool, and returns the single Lua result read as a string.
        /// </summary>
        public string __Gen_Delegate_Imp62(object p0, bool p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            LuaAPI.lua_pushboolean(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            string __gen_ret = LuaAPI.lua_tostring(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// One argument, with the result converted by the translator into a string-to-string
        /// Dictionary.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> __Gen_Delegate_Imp63(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            System.Collections.Generic.Dictionary<string, string> __gen_ret = (System.Collections.Generic.Dictionary<string, string>)translator_.GetObject(L, errorFunc + 1, typeof(System.Collections.Generic.Dictionary<string, string>));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// One argument, with the result converted to a BetterList of strings.
        /// </summary>
        public global::SoccerVR.BetterList<string> __Gen_Delegate_Imp64(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            global::SoccerVR.BetterList<string> __gen_ret = (global::SoccerVR.BetterList<string>)translator_.GetObject(L, errorFunc + 1, typeof(global::SoccerVR.BetterList<string>));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// No arguments: lua_pcall is called with nargs 0, so only the function sits above the
        /// handler. The single result is converted into a Dictionary of string arrays.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string[]> __Gen_Delegate_Imp65()
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            System.Collections.Generic.Dictionary<string, string[]> __gen_ret = (System.Collections.Generic.Dictionary<string, string[]>)translator_.GetObject(L, errorFunc + 1, typeof(System.Collections.Generic.Dictionary<string, string[]>));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// No arguments, with the single result converted to string[].
        /// </summary>
        public string[] __Gen_Delegate_Imp66()
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            string[] __gen_ret = (string[])translator_.GetObject(L, errorFunc + 1, typeof(string[]));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// No arguments and a string result read directly, so the translator is not fetched.
        /// </summary>
        public string __Gen_Delegate_Imp67()
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            string __gen_ret = LuaAPI.lua_tostring(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Takes an object and a bool, and returns the single result under Lua truth rules (only
        /// nil and false give false).
        /// </summary>
        public bool __Gen_Delegate_Imp68(object p0, bool p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            LuaAPI.lua_pushboolean(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            bool __gen_ret = LuaAPI.lua_toboolean(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Three arguments (two objects and a bool pushed directly), with a boolean result.
        /// </summary>
        public bool __Gen_Delegate_Imp69(object p0, object p1, bool p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            LuaAPI.lua_pushboolean(L, p2);
            int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            bool __gen_ret = LuaAPI.lua_toboolean(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Three object arguments, with the single result converted to string[].
        /// </summary>
        public string[] __Gen_Delegate_Imp70(object p0, object p1, object p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            translator_.PushAny(L, p2);
            int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            string[] __gen_ret = (string[])translator_.GetObject(L, errorFunc + 1, typeof(string[]));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Each element of p1 is pushed as its own Lua argument, not as one array, so the count is
        /// 1 plus the array length. For example, p1 = {a, b, c} gives 4 arguments (p0, a, b, c),
        /// and a null p1 gives just p0.
        /// </summary>
        public string __Gen_Delegate_Imp71(object p0, object[] p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            // The null test here and the one in the count given to lua_pcall must agree. Otherwise
            // the announced argument count would differ from the number of pushes.
            if (p1 != null)
            {
                for (int _i = 0; _i < p1.Length; ++_i)
                {
                    translator_.PushAny(L, p1[_i]);
                }
            }
            int __gen_error = LuaAPI.lua_pcall(L, 1 + (p1 != null ? p1.Length : 0), 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            string __gen_ret = LuaAPI.lua_tostring(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// One argument, with the result converted to a UI Text component.
        /// </summary>
        public UnityEngine.UI.Text __Gen_Delegate_Imp72(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            UnityEngine.UI.Text __gen_ret = (UnityEngine.UI.Text)translator_.GetObject(L, errorFunc + 1, typeof(UnityEngine.UI.Text));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// No arguments, with the result converted to IEnumerator.
        /// </summary>
        public System.Collections.IEnumerator __Gen_Delegate_Imp73()
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            System.Collections.IEnumerator __gen_ret = (System.Collections.IEnumerator)translator_.GetObject(L, errorFunc + 1, typeof(System.Collections.IEnumerator));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Asks for two results. The first (errorFunc + 1) is the byte[] return value, and the
        /// second (errorFunc + 2) becomes the new p1. With the handler at 6, the Lua returns land
        /// at 7 and 8.
        /// </summary>
        public byte[] __Gen_Delegate_Imp74(object p0, ref string p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            LuaAPI.lua_pushstring(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 2, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // Both reads happen before lua_settop, so their order does not matter. p1 is replaced
            // even when Lua returns only one value, because lua_pcall pads the second slot with
            // nil.
            p1 = LuaAPI.lua_tostring(L, errorFunc + 2);
            byte[] __gen_ret = LuaAPI.lua_tobytes(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// No arguments and a bool result, so the translator is not fetched.
        /// </summary>
        public bool __Gen_Delegate_Imp75()
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            bool __gen_ret = LuaAPI.lua_toboolean(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// No arguments, with the result converted to a List of Type.
        /// </summary>
        public System.Collections.Generic.List<System.Type> __Gen_Delegate_Imp76()
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            int __gen_error = LuaAPI.lua_pcall(L, 0, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            System.Collections.Generic.List<System.Type> __gen_ret = (System.Collections.Generic.List<System.Type>)translator_.GetObject(L, errorFunc + 1, typeof(System.Collections.Generic.List<System.Type>));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// One argument. The result is converted with the out overload of Get into
        /// NetworkReachability.
        /// </summary>
        public UnityEngine.NetworkReachability __Gen_Delegate_Imp77(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            UnityEngine.NetworkReachability __gen_ret;
            // Get with an out parameter fills __gen_ret directly from the result slot. No
            // GetObject call or cast is used.
            translator_.Get(L, errorFunc + 1, out __gen_ret);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Three object arguments, with the result converted to AndroidJavaObject.
        /// </summary>
        public UnityEngine.AndroidJavaObject __Gen_Delegate_Imp78(object p0, object p1, object p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            translator_.PushAny(L, p2);
            int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            UnityEngine.AndroidJavaObject __gen_ret = (UnityEngine.AndroidJavaObject)translator_.GetObject(L, errorFunc + 1, typeof(UnityEngine.AndroidJavaObject));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// The ref int is sent as an integer, and two results are requested. The Lua function must
        /// return the boolean result first and the new value of p1 second.
        /// </summary>
        public bool __Gen_Delegate_Imp79(object p0, ref int p1)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            LuaAPI.xlua_pushinteger(L, p1);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 2, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // p1 is taken from the second slot. If Lua returned only one value, that slot holds
            // the nil padded in by lua_pcall.
            p1 = LuaAPI.xlua_tointeger(L, errorFunc + 2);
            bool __gen_ret = LuaAPI.lua_toboolean(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// One ref argument and one result. The result replaces the caller's variable, so this is
        /// an in-out exchange with no return value.
        /// </summary>
        public void __Gen_Delegate_Imp80(ref UnityEngine.AndroidJavaObject p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.Push(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            p0 = (UnityEngine.AndroidJavaObject)translator_.GetObject(L, errorFunc + 1, typeof(UnityEngine.AndroidJavaObject));
            LuaAPI.lua_settop(L, errorFunc - 1);
        }
        /// <summary>
        /// One argument, with the result converted to AndroidJavaClass.
        /// </summary>
        public UnityEngine.AndroidJavaClass __Gen_Delegate_Imp81(object p0)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            UnityEngine.AndroidJavaClass __gen_ret = (UnityEngine.AndroidJavaClass)translator_.GetObject(L, errorFunc + 1, typeof(UnityEngine.AndroidJavaClass));
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
        /// <summary>
        /// Two fixed arguments followed by the elements of p2, each pushed separately. For example,
        /// p2 = {x, y} gives 4 arguments, and a null p2 gives 2.
        /// </summary>
        public bool __Gen_Delegate_Imp82(object p0, object p1, object[] p2)
        {
            var L = luaEnv.rawL;
            var errorFunc = LuaAPI.load_error_func(L, errorFuncRef);
            ObjectTranslator translator_ = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            translator_.PushAny(L, p0);
            translator_.PushAny(L, p1);
            if (p2 != null)
            {
                for (int _i = 0; _i < p2.Length; ++_i)
                {
                    translator_.PushAny(L, p2[_i]);
                }
            }
            // The count is 2 plus the pushed array length. It must follow the same null test as
            // the loop above.
            int __gen_error = LuaAPI.lua_pcall(L, 2 + (p2 != null ? p2.Length : 0), 1, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // The single result is read under Lua truth rules: only nil and false give false.
            bool __gen_ret = LuaAPI.lua_toboolean(L, errorFunc + 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            return __gen_ret;
        }
    }
}
