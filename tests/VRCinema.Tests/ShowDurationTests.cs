/*
 * A ShowDuration added to a new GameObject drives its CanvasGroup's alpha: partway up after 15
 * frames, at 1 and not yet complete after 60, and at 0 with OnComplete called after 150.
 */
using UnityEngine;
using Xunit;

public class ShowDurationTests : EngineTest
{
    [Fact]
    public void FadesInHoldsThenFadesOutAndCompletes()
    {
        var show = new GameObject("Toast").AddComponent<ShowDuration>();
        var group = show.GetComponent<CanvasGroup>();
        bool completed = false;
        show.OnComplete = () => completed = true;

        PlayerLoop.RunFrames(15);
        Assert.InRange(group.alpha, 0.1f, 0.99f);

        PlayerLoop.RunFrames(45);
        Assert.Equal(1f, group.alpha);
        Assert.False(completed);

        PlayerLoop.RunFrames(90);
        Assert.Equal(0f, group.alpha);
        Assert.True(completed);
    }
}
