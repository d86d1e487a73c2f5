// Stand-in for the xLua runtime: the base of the generated delegate bridges, a Lua function held by reference.
namespace XLua
{
    public abstract class DelegateBridgeBase
    {
        protected LuaEnv luaEnv;
        protected int luaReference;
        protected int errorFuncRef;
    }
}
