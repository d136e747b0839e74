using System;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Through the start's builders and keys: play time runs while the game runs, the auto-save after a
/// wipe-out holds the hero the town restored, and the stairs map the cell the party lands on.
/// </summary>
[Collection("Engine")]
public class PlayTimeWipeOutStairsTests
{
    [Fact]
    public void PlayTimeRunsWhileTheGameRuns()
    {
        var runner = ToTown();
        Lines(runner, "wait 60", "menu");
        Assert.Contains("MAINMENU_TIME\n0:01:", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheAutoSaveAfterAWipeOutContinuesWithTheRestoredHero()
    {
        var runner = ToDungeon();
        Lines(runner, "menu", "up", "up", "decide", "decide", "decide", "decide");   // Give Up: wiped out, home
        Assert.Contains("> Guild", Runner.Screen());

        runner = Fresh.Engine(Environment.GetEnvironmentVariable("GAME_DATA_PATH"));  // the next run, the same saves
        runner.Launch();
        Lines(runner, "decide", "down", "decide", "up", "decide");                  // Load -> the auto-save
        Assert.Equal(Hero.MaxHP, Hero.HP);
        Assert.Equal(Condition.ふつう, Hero.Condition);
        Lines(runner, "up", "decide");                                              // Dungeon: not refused
        Assert.True(Scene.InDungeon);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheStairsMapTheCellThePartyLandsOn()
    {
        var runner = ToDungeon();
        Lines(runner, "up", "up", "up", "up", "right", "right", "right", "right", "right");   // 1F's up stair (5,5)
        Assert.Equal(2, Scene.MapManager.Floor);
        Assert.True(Scene.MapManager.MapSaveData.IsMapped[1][5 + 5 * 20]);
        Assert.Empty(EngineHost.Errors);
    }
}
