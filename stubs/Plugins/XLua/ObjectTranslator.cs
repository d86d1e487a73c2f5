// Stand-in for the xLua runtime: ObjectTranslator, moving C# values to and from a Lua stack.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;

namespace XLua
{
    public class ObjectTranslator
    {
        const string ObjectMeta = "xlua_csobj";
        readonly List<object> objects = new List<object>();

        public ObjectTranslator(IntPtr L)
        {
            var lua = KeraLua.Lua.FromIntPtr(L);
            lua.NewMetaTable(ObjectMeta);
            lua.Pop(1);
        }

        public void Push(IntPtr L, object o)
        {
            PushAny(L, o);
        }

        public void PushAny(IntPtr L, object o)
        {
            var lua = KeraLua.Lua.FromIntPtr(L);
            if (o == null) lua.PushNil();
            else if (o is bool) lua.PushBoolean((bool)o);
            else if (o is string) lua.PushString((string)o);
            else if (o is byte[]) lua.PushBuffer((byte[])o);
            else if (o is float || o is double || o is decimal) lua.PushNumber(Convert.ToDouble(o));
            else if (o is IConvertible && o.GetType().IsPrimitive && !(o is char)) lua.PushInteger(Convert.ToInt64(o));
            else
            {
                // Any value that is not null, a bool, a string, a byte array or a number becomes a
                // userdata holding a list index, with one shared metatable that has no fields, so
                // Lua cannot reach its members. xLua gives each type its own metatable.
                Marshal.WriteInt32(lua.NewUserData(sizeof(int)), objects.Count);
                objects.Add(o);
                lua.SetMetaTable(ObjectMeta);
            }
        }

        public object GetObject(IntPtr L, int index, Type type)
        {
            var lua = KeraLua.Lua.FromIntPtr(L);
            object value = null;
            switch (lua.Type(index))
            {
                case LuaType.Boolean: value = lua.ToBoolean(index); break;
                case LuaType.Number: value = lua.IsInteger(index) ? (object)lua.ToInteger(index) : lua.ToNumber(index); break;
                case LuaType.String: value = type == typeof(byte[]) ? (object)lua.ToBuffer(index, false) : lua.ToString(index, false); break;
                case LuaType.UserData:
                    IntPtr handle = lua.TestUserData(index, ObjectMeta);
                    if (handle != IntPtr.Zero) value = objects[Marshal.ReadInt32(handle)];
                    break;
            }
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            return Convert.ChangeType(value, type);
        }

        public void Get<T>(IntPtr L, int index, out T v)
        {
            v = (T)GetObject(L, index, typeof(T));
        }
    }
}
