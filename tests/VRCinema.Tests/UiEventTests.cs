using System.Collections.Generic;
using Xunit;

public class UiEventTests : EngineTest
{
    [Fact]
    public void OneNotificationReachesEveryCallbackRegisteredUnderItsKeyUntilTheLastIsRemoved()
    {
        var fan = new OneToMoreEventListener();
        var heard = new List<string>();
        System.Action<object> first = o => heard.Add("first " + o);
        System.Action<object> second = o => heard.Add("second " + o);
        fan.Regiest("UiEventTests.Changed", first);
        fan.Regiest("UiEventTests.Changed", second);

        // The notification id is the key string's GetHashCode, which stays stable within one
        // process run. Posting with a different key would reach neither callback.
        NotificationCenter.GetInstance().PostNotification("UiEventTests.Changed".GetHashCode(), 1);
        fan.Remove("UiEventTests.Changed", first);
        NotificationCenter.GetInstance().PostNotification("UiEventTests.Changed".GetHashCode(), 2);
        fan.Remove("UiEventTests.Changed", second);
        NotificationCenter.GetInstance().PostNotification("UiEventTests.Changed".GetHashCode(), 3);

        // Post 3 comes after both callbacks were removed, so it must add nothing.
        Assert.Equal(new[] { "first 1", "second 1", "second 2" }, heard);
    }
}
