/*
 * Creates an xLua environment on start, runs one Lua line that logs through Unity's Debug.Log,
 * then disposes the environment.
 */
using UnityEngine;
using XLua;

public class Helloworld : MonoBehaviour
{

	void Start ()
    {
        LuaEnv luaenv = new LuaEnv();
        luaenv.DoString("CS.UnityEngine.Debug.Log('hello world')");
        luaenv.Dispose();
    }
	
	void Update ()
    {
	    
	}
}
