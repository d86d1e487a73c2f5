// Stand-in for the xLua runtime: the code generator's attributes, which only mark types.
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
    }

    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag) { }
    }

    public class CSharpCallLuaAttribute : Attribute
    {
    }
}
