/*
 * Checks that a posted payload reaches only observers registered under the same key, and that
 * removing the sole observer stops delivery and leaves no event under that key.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NotificationCenterTests
{
    [Fact]
    public void PostReachesObserversUntilRemoved()
    {
        var center = new NotificationCenter();
        var seen = new List<object>();
        System.Action<object> observer = p => seen.Add(p);
        center.AddObsever(NotificationDefine.MANAGER2LAUNCHER_START_SCENE, observer);

        center.PostNotification(NotificationDefine.MANAGER2LAUNCHER_START_SCENE, "first");
        center.PostNotification(NotificationDefine.UNITY_BACKTO_MANAGER, "other");
        center.RemoveObsever(NotificationDefine.MANAGER2LAUNCHER_START_SCENE, observer);
        center.PostNotification(NotificationDefine.MANAGER2LAUNCHER_START_SCENE, "second");

        // Only the first post lands in the list: the post under the other key and the post after
        // removal add nothing.
        Assert.Equal(new object[] { "first" }, seen);
        Assert.False(center.hasEvent(NotificationDefine.MANAGER2LAUNCHER_START_SCENE));
    }
}
