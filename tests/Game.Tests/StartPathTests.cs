using UnityEngine;
using Xunit;

/// <summary>
/// The start's path from the title to the town menu, through the start's own builders and key
/// path: title, title menu, new game (controls, difficulty, hero name), town menu.
/// </summary>
[Collection("Engine")]
public class StartPathTests
{
    public static readonly string[] TitleToTown =
    {
        "decide",   // title: any key loads RPGScene, the title menu opens on New Game
        "decide",   // New Game -> controls
        "decide",   // gamepad -> difficulty
        "decide",   // normal -> name entry (page tabs)
        "decide",   // page 1 -> character grid
        "up",       // to the last row
        "left",     // wraps to END
        "decide",   // END: the (default) name is confirmed
        "decide",   // OK: the new game starts
    };

    [Fact]
    public void TitleToTownMenu()
    {
        var runner = Play.Launch();
        Assert.Contains("PRESS ANY KEY", Runner.Screen());

        runner.Line(TitleToTown[0]);
        Assert.Contains("> New Game", Runner.Screen());
        runner.Line(TitleToTown[1]);
        Assert.Contains("> KEY_GAMEPAD", Runner.Screen());
        runner.Line(TitleToTown[2]);
        Assert.Contains("> Normal", Runner.Screen());
        runner.Line(TitleToTown[3]);
        Assert.Contains("> Page 1", Runner.Screen());
        for (int i = 4; i < 8; i++) runner.Line(TitleToTown[i]);
        Assert.Contains("> OK", Runner.Screen());
        runner.Line(TitleToTown[8]);

        string screen = Runner.Screen();
        Assert.Contains("> Guild", screen);
        Assert.Contains("Dungeon", screen);
        Assert.DoesNotContain("New Game", screen);

        var scene = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();
        Assert.True(scene.Town.InTown);
        Assert.Equal(100, scene.BattleManager.Money);
        Assert.Equal("CHARA_NAME1", scene.BattleManager.Party[0].CharaName);
        Assert.Empty(EngineHost.Errors);
    }
}
