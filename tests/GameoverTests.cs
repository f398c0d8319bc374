/*
 * Checks that game over freezes the game: time scale drops to zero, the save is deleted, the panel
 * shows, and the play-time counter stops advancing.
 */
using UnityEngine;
using Xunit;

public class GameoverTests : GameTest
{
    [Fact]
    public void SetGameoverStopsTimeDeletesTheSaveAndShowsThePanel()
    {
        var w = new SaveWorld();
        SaveManager.Instance.Save();

        SaveWorld.Find<GameoverSetter>().SetGameover();

        Assert.Equal(0f, Time.timeScale);
        Assert.False(SaveSystem.HasSave());
        Assert.True(w.Panel.activeSelf);
        int seconds = TimeCounter.Instance.Seconds;
        EngineLoop.RunSeconds(2);
        Assert.Equal(seconds, TimeCounter.Instance.Seconds);
    }
}
