using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The main menu's jobs and the title menu's last rows, through the start's builders and keys:
/// an item and a spell used in the field, the bag sorted, the status and skill pages, a formation
/// swap, giving up in the dungeon; credits, screen size and quit on the title menu.
/// </summary>
[Collection("Engine")]
public class MainMenuJobsTests
{
    [Fact]
    public void AHerbHealsAHurtMemberFromTheMainMenu()
    {
        var runner = ToTown();
        Buy(runner, 0);
        Hero.HP = 5;
        Lines(runner, "menu", "decide");                  // Items
        Assert.Contains(">   HERB", Runner.Screen());
        Lines(runner, "decide", "decide");                // HERB -> member 1
        Assert.True(Hero.HP > 5);
        Assert.DoesNotContain(Data.Herb, Scene.BattleManager.Items);
        Assert.Contains(Hero.HP + " / 20", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ATorchAndASpellUsedFromTheMainMenuBothActOnceTheMenuCloses()
    {
        var runner = ToTown();
        Buy(runner, 1);                                   // TORCH
        ToDungeon(runner);
        Hero.MageMagic[8] = true;                         // TOUSHI, with a cast of its level's MP
        Hero.MaxMP[2] = Hero.MP[2] = 1;
        Lines(runner, "menu", "decide");                  // Items
        Assert.Contains(">   TORCH", Runner.Screen());
        Lines(runner, "decide");                          // no member to pick: the torch is used at once
        Assert.DoesNotContain(Data.Torch, Scene.BattleManager.Items);
        Assert.DoesNotContain("MAGIC_FIELD_MESSAGE06", Runner.Screen());
        Lines(runner, "cancel", "down", "decide", "decide", "decide", "down", "down", "right", "right", "decide");   // Magic -> member 1 -> Mage -> TOUSHI
        Assert.Equal(0, Hero.MP[2]);
        Lines(runner, "cancel", "cancel", "cancel", "cancel");   // the menu closes, then each effect in turn (EndMenuCroutine)
        Assert.Contains("MAGIC_FIELD_MESSAGE06", Runner.Screen());
        Lines(runner, "decide");
        Assert.Contains("MAGIC_FIELD_MESSAGE09", Runner.Screen());
        Lines(runner, "decide");
        Assert.False(Scene.MainMenu.gameObject.activeSelf);
        Assert.True(Scene.InDungeon);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheLastIncenseUsedOpensNoMemberListForTheHerbAfterIt()
    {
        var runner = ToTown();
        Buy(runner, 4);                                   // INCENSE,
        Buy(runner, 0);                                   // then HERB
        ToDungeon(runner);
        Lines(runner, "menu", "decide", "decide");        // Items -> INCENSE: used at once
        Assert.Equal(new[] { Data.Herb }, Scene.BattleManager.Items.ToArray());
        Assert.DoesNotContain("Member1", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SortBagOrdersTheItemsByNumber()
    {
        var runner = ToTown();
        Buy(runner, 1);                                   // TORCH first,
        Buy(runner, 0);                                   // then HERB
        Assert.Equal(new[] { Data.Torch, Data.Herb }, Scene.BattleManager.Items.ToArray());
        Lines(runner, "menu", "down", "down", "down", "down", "down", "down", "decide");   // Sort Bag
        Assert.Equal(new Item[] { Data.Herb, Data.Torch }, Scene.BattleManager.Items.ToArray());
        Lines(runner, "up", "up", "up", "up", "up", "up", "decide");                       // Items
        string screen = Runner.Screen();
        Assert.True(screen.IndexOf("HERB") < screen.IndexOf("TORCH"), screen);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheHeroCastsAHealSpellAndSpendsMp()
    {
        var runner = ToTown();
        Hero.HP = 5;
        Lines(runner, "menu", "down", "decide", "decide");   // Magic -> member 1 -> spell classes
        Lines(runner, "down", "down", "decide");             // Hero
        Assert.Contains("HERO_MAGIC1", Runner.Screen());
        Lines(runner, "decide", "decide");                   // HERO_MAGIC1 -> member 1
        Assert.True(Hero.HP > 5);
        Assert.Equal(1, Hero.MP[0]);
        Assert.Contains("LV_KEY1:1/2", Runner.Screen());
        Assert.Contains(Hero.HP + " / 20", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheStatusAndSkillPagesShowTheMember()
    {
        var runner = ToTown();
        Lines(runner, "menu", "down", "down", "down", "decide", "decide");   // Status -> member 1
        string screen = Runner.Screen();
        Assert.Contains("MAINMENU_STATUS_ATTRIBUTES", screen);
        Assert.Contains(Hero.Attack + "\n" + Hero.Defense + "\n\n10\n10\n10\n10\n10\n10\n", screen);   // attack, defence, the six stats
        Assert.DoesNotContain("HERO_MAGIC1", screen);
        Lines(runner, "decide");                                             // next page: the spells learnt
        Assert.Contains("MAINMENU_SPELL", Runner.Screen());
        Assert.Contains("HERO_MAGIC1", Runner.Screen());
        Assert.DoesNotContain("MAINMENU_STATUS_ATTRIBUTES", Runner.Screen());
        Lines(runner, "decide");                                             // the last page: the skills of his level, from the new game on
        Assert.Contains("MAINMENU_SKILL\nHERO_SPELLS1", Runner.Screen());
        Lines(runner, "down", "decide", "cancel");                           // back, back to the first menu
        Lines(runner, "down", "decide", "decide");                           // Skills -> member 1
        screen = Runner.Screen();
        Assert.Contains("> RACE_" + Hero.Race, screen);                      // the race command, then the class command
        Assert.Contains("CLASS_" + Hero.ClassJob, screen);
        Assert.Contains("IN_FIELD  RACE_" + Hero.Race + "_FIELD", screen);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FormationSwapsTwoSlotsAndTogglesTheRows()
    {
        var runner = ToTown();
        var hero = Scene.BattleManager.Party[0];
        Lines(runner, "menu", "down", "down", "down", "down", "down", "decide");   // Formation
        Lines(runner, "decide", "down", "decide");                                // slot 1 <-> slot 2
        Assert.Null(Scene.BattleManager.Party[0]);
        Assert.Same(hero, Scene.BattleManager.Party[1]);
        var panels = (CharacterMenu[])Ui.Get(Scene.MainMenu, "CharacterMenu");
        Assert.False(panels[0].gameObject.activeSelf);                           // the hero's panel moved to the second slot
        Assert.True(panels[1].gameObject.activeSelf);
        Assert.True(Scene.BattleManager.FormationFrontThree);
        Lines(runner, "right");                                                   // front three <-> back three
        Assert.False(Scene.BattleManager.FormationFrontThree);
        Assert.Equal(-1f, ((GameObject)Ui.Get(Scene.MainMenu, "FormationObj")).transform.localScale.x);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void GivingUpInTheDungeonReturnsToTown()
    {
        var runner = ToDungeon();
        Lines(runner, "menu", "up", "up", "decide");      // Give Up
        Lines(runner, "decide");                          // give up and return to town
        Assert.Contains("ENENT_MESSAGE61", Runner.Screen());
        Assert.False(Scene.InDungeon);
        Lines(runner, "decide");
        Assert.Contains("TOWN_MESSAGE4", Runner.Screen());   // the wipe-out text on the way home
        Lines(runner, "decide");
        Assert.Contains("> Guild", Runner.Screen());
        Assert.Equal(Hero.MaxHP, Hero.HP);
        Assert.Equal(50, Scene.BattleManager.Money);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheCreditsPageTurns()
    {
        var runner = Launch();
        Lines(runner, "decide", "down", "down", "down", "down", "down", "decide");   // Credits
        Assert.Contains("CREDIT1", Runner.Screen());
        Assert.Contains("(1/2)", Runner.Screen());
        Lines(runner, "r");
        Assert.Contains("CREDIT2", Runner.Screen());
        Lines(runner, "cancel");
        Assert.Contains("> New Game", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ScreenSizeSetsTheResolutionAndReloadsTheTitle()
    {
        var runner = Launch();
        Lines(runner, "decide", "down", "down", "down", "down", "decide", "down", "decide");   // Screen Size -> 960x540
        Assert.Equal(960, Screen.width);
        Assert.Equal(540, Screen.height);
        Assert.False(Screen.fullScreen);
        Assert.Contains("PRESS ANY KEY", Runner.Screen());
        Assert.Null(GameObject.Find("RPGScene"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void QuitAsksTheApplicationToQuit()
    {
        var runner = Launch();
        Lines(runner, "decide", "down", "down", "down", "down", "down", "down", "decide");   // Quit
        Assert.True(EngineHost.QuitRequested);
        Assert.Empty(EngineHost.Errors);
    }
}
