using UnityEngine;
using Xunit;
using static Play;

/// <summary>The screen after the pages the later jobs added: what the game puts away goes.</summary>
[Collection("Engine")]
public class ScreenFaultsTests
{
    [Fact]
    public void TheBooksPanelGoesWithTheBag()
    {
        var runner = ToTown();
        Buy(runner, 5);                                              // the book
        Lines(runner, "menu", "decide");
        Assert.Contains("MAGE_MAGIC1: MAGE_MAGIC1_DESCRIPTION", Runner.Screen());
        runner.Line("cancel");                                       // back to the main menu's rows
        Assert.DoesNotContain("MAGE_MAGIC1: ", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ABattleTurnLeavesNoHitOrDamagePopup()
    {
        var runner = ToDungeon();
        Encounter(runner);
        Lines(runner, "decide", "decide");                           // attack: blows are struck both ways
        Assert.Contains(Scene.BattleSystem.SystemMessageLog, l => l.Contains("HP_KEY -"));
        Assert.DoesNotContain("BATTLE_POPUP_MESSAGE", Runner.Screen());   // the popups' animation ends clear
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheMakingsStatsAndPointsGoWhenTheMakingEnds()
    {
        var runner = ToTown();
        MakeCharacter(runner);                                       // ends on the guild's rows
        Assert.EndsWith("GUILD_MENU_LEAVE\n", Runner.Screen());     // the new member's 15 8 8 8 8 8 are put away
        Assert.DoesNotContain("GUILD_MESSAGE31", Runner.Screen());   // and the bonus points left
        Lines(runner, "decide");
        Assert.Contains("> ヒューマン", Runner.Screen());
        Assert.EndsWith("8\n8\n8\n8\n8\n8\n", Runner.Screen());  // the next making shows its race's stats
        Assert.Empty(EngineHost.Errors);
    }
}
