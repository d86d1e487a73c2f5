using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class XLuaTests : EngineTest
{
    [Fact]
    public void HelloworldLogsFromLua()
    {
        var logged = new List<string>();
        Application.LogCallback listener = (condition, stackTrace, type) => logged.Add(condition);
        Application.logMessageReceived += listener;
        try
        {
            new GameObject("Helloworld").AddComponent<Helloworld>();
            PlayerLoop.Step();
        }
        finally
        {
            Application.logMessageReceived -= listener;
        }
        Assert.Contains("hello world", logged);
    }
}
