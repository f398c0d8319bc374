/*
 * Checks that play time advances with the engine loop, is saved, and resumes from the stored 3
 * seconds after a reset and a rebuilt save world.
 */
using UnityEngine;
using Xunit;

public class TimeCounterTests : GameTest
{
    [Fact]
    public void PlayTimeCountsWhileTheLoopRunsAndComesBackFromTheSave()
    {
        new SaveWorld();
        EngineLoop.RunSeconds(3);
        Assert.Equal(3, TimeCounter.Instance.Seconds);
        SaveManager.Instance.Save();

        EngineLoop.Reset();
        new SaveWorld();
        Assert.Equal(3, TimeCounter.Instance.Seconds);
        EngineLoop.RunSeconds(1);
        Assert.Equal(4, TimeCounter.Instance.Seconds);
    }
}
