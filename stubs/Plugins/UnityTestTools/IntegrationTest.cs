// Stand-in for Unity Test Tools' IntegrationTest: the outcome an integration test scene reports, logged.
using UnityEngine;

public static class IntegrationTest
{
    public static void Pass()
    {
        Debug.Log("IntegrationTest: pass");
    }

    public static void Fail()
    {
        Fail("");
    }

    public static void Fail(string reason)
    {
        Debug.LogError("IntegrationTest: fail " + reason);
    }
}
