using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Jobs reached from the title and the town through the start's builders and keys: the shop, the
/// guild, equipping, the library's logbook, the title's settings, the floor map, 2F's chest and trap,
/// an item used in battle.
/// </summary>
[Collection("Engine")]
public class StartJobsTests
{
    [Fact]
    public void ShopSellsAHerb()
    {
        var runner = ToTown();
        Lines(runner, "down", "decide");              // Shop
        Assert.Contains("> Weapons", Runner.Screen());
        Lines(runner, "down", "down", "decide");      // Items
        Assert.Contains("> HERB", Runner.Screen());
        Lines(runner, "decide", "decide");            // HERB x1, OK
        Assert.Equal(90, Scene.BattleManager.Money);
        Assert.Contains(Data.Herb, Scene.BattleManager.Items);
        Lines(runner, "cancel", "cancel");            // back to the town menu
        Assert.Contains("> Guild", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGuildMakesACharacterWhoJoinsTheParty()
    {
        var runner = ToTown();
        Buy(runner, 3);                                                    // BRAVE_ITEM x1
        Assert.Contains(Data.BraveItem, Scene.BattleManager.Items);       // bought: it opens the guild
        Lines(runner, "decide");                                           // Guild
        Assert.Contains("> GUILD_MESSAGE_BRAVE", Runner.Screen());
        Lines(runner, "decide");
        Assert.True(Scene.EventFlag.IsOpenGuild || Runner.Screen().Contains("> GUILD_MENU_MAKE"));
        Lines(runner, "decide", "decide");                                 // make -> race (human) -> name grid
        Lines(runner, "decide", "up", "left", "decide");                   // "あ", END -> points
        Assert.Contains("> STR", Runner.Screen());
        for (int i = 0; i < 10; i++) runner.Line("right");                 // every bonus point (5..10) into STR
        Lines(runner, "decide", "decide", "decide", "decide");             // class -> colour -> confirm -> yes
        var made = Scene.BattleManager.PlayableChara.Single();
        Assert.Equal("あ", made.CharaName);
        Assert.Equal((ClassJob)1, made.BattleParameter.ClassJob);
        Assert.True(made.BattleParameter.str > 8);
        Lines(runner, "decide", "down", "decide", "decide", "decide");     // OK -> party -> the new member -> join
        Assert.Same(made, Scene.BattleManager.Party[1]);
        Assert.Empty(Scene.BattleManager.PlayableChara);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AWeaponBoughtIsEquippedFromTheMainMenu()
    {
        var runner = ToTown();
        Lines(runner, "down", "decide", "decide", "decide", "decide", "cancel", "cancel"); // Shop -> Weapons -> SWORD x1
        Assert.Contains(Data.Sword, Scene.BattleManager.Items);
        Lines(runner, "menu", "down", "down", "decide", "decide");                            // Equip -> member 1
        Lines(runner, "decide", "decide");                                                   // weapon slot -> SWORD
        Assert.Same(Data.Sword, Scene.BattleManager.Party[0].BattleParameter.AttackWeapon);
        Assert.Contains("　SWORD", Runner.Screen());
        Lines(runner, "cancel", "cancel", "cancel");
        Assert.Contains("> Guild", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheLibraryLogbookOpensAndCloses()
    {
        var runner = ToTown();
        Lines(runner, "up", "up", "decide");                   // Library
        Assert.Contains("> LIBRARY_MENU_MONSTER", Runner.Screen());
        Lines(runner, "down", "down", "decide", "decide");     // logbook 1, first line
        Assert.Contains("LOGBOOK1_1", Runner.Screen());
        Lines(runner, "decide", "decide", "cancel");
        Assert.Contains("> Guild", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheTitleConfigChangesTheBgmVolume()
    {
        var runner = Launch();
        Lines(runner, "decide", "down", "down", "down", "decide");   // Config
        Assert.Contains("> MAINMENU_CONFIG7", Runner.Screen());
        int before = GameManager.VolumeBGMint;
        Lines(runner, "down", "down", "right");
        Assert.Equal(System.Math.Min(7, before + 1), GameManager.VolumeBGMint);
        Lines(runner, "cancel");
        Assert.Contains("> New Game", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheLookKeyShowsTheFloorMap()
    {
        var runner = ToDungeon();
        Lines(runner, "look");
        Assert.Contains("MAP_SYSTEM_MESSAGE5: 0", Runner.Screen());
        Assert.True(Scene.DungeonMap.gameObject.activeSelf);
        Lines(runner, "cancel");
        Assert.False(Scene.DungeonMap.gameObject.activeSelf);
        Assert.True(Scene.InDungeon);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void On2FAChestGivesATorchAndATrapPoisons()
    {
        var runner = ToDungeon();
        var scene = Scene;
        Lines(runner, "up", "up", "up", "up", "right", "right", "right", "right", "right");   // the up stair
        Assert.Equal(2, scene.MapManager.Floor);
        Assert.Contains("MAP_NAME_DUNGEON　２Ｆ", Runner.Screen());

        Lines(runner, "left", "left", "left", "left", "left");   // to (2,5), facing the chest at (1,5)
        Assert.Equal(new Vector3Int(2, 5, 0), scene.Player.Pos);
        Lines(runner, "decide");
        Assert.Contains("ENENT_MESSAGE16", Runner.Screen());
        Assert.Contains(Data.Torch, scene.BattleManager.Items);
        Lines(runner, "decide");

        Lines(runner, "down", "down", "down", "right", "right"); // (2,3) then the trap at (3,3)
        Assert.Equal(Dungeon.TrapPos, scene.Player.Pos);
        Assert.Contains("TRAP_MESSAGE11", Runner.Screen());
        Assert.True(scene.MapManager.IsOpenTrap[Dungeon.TrapPos.x + Dungeon.TrapPos.y * 20]);
        // The trap draws one of five seats up to five times, so a lone member is poisoned or spared.
        Lines(runner, "decide");
        bool poisoned = scene.BattleManager.Party[0].BattleParameter.Condition == Condition.どく;
        Assert.Equal(poisoned, Runner.Screen().Contains("TRAP_MESSAGE13"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGuildChangesClassRenamesRecoloursAndDeletes()
    {
        var runner = ToTown();
        var made = MakeCharacter(runner);
        Assert.Contains("> GUILD_MENU_MAKE", Runner.Screen());

        // Class change: the roster lists the hero (refused) then あ; せんし -> まじゅつし.
        Lines(runner, "down", "down", "decide", "down", "decide", "down", "decide", "decide");
        Assert.Equal((ClassJob)2, made.BattleParameter.ClassJob);
        Lines(runner, "decide");
        Assert.Contains("> GUILD_MENU_CLASS_CHANGE", Runner.Screen());

        // Rename: あ -> あい (the grid opens with the old name; "い" is added, then END).
        Lines(runner, "down", "down", "decide", "down", "decide");
        Assert.Contains("あ ＿", Runner.Screen());
        Lines(runner, "right", "decide", "left", "up", "left", "decide");   // い, then to END (first column, wrap up, wrap left)
        Assert.Equal("あい", made.CharaName);
        Lines(runner, "cancel");

        // Recolour: あ -> the third palette.
        Lines(runner, "down", "decide", "down", "decide", "down", "down", "decide");
        Assert.Equal(2, made.ImageNumber);
        Lines(runner, "cancel");

        // Delete: あ, yes, yes.
        Lines(runner, "up", "up", "decide", "down", "decide", "decide", "decide");
        Assert.Empty(Scene.BattleManager.PlayableChara);
        Lines(runner, "decide");
        Assert.Contains("> GUILD_MENU_DELETE", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AHerbIsUsedInBattle()
    {
        var runner = ToTown();
        Buy(runner, 0);
        ToDungeon(runner);
        var scene = Scene;
        Assert.Contains(Data.Herb, scene.BattleManager.Items);
        Encounter(runner);
        Lines(runner, "down", "down", "down", "down", "decide");  // the fifth command: items
        Assert.Contains(">   HERB", Runner.Screen());
        Lines(runner, "decide", "decide");                        // HERB -> the first member; the turn runs
        Assert.DoesNotContain(Data.Herb, scene.BattleManager.Items);
        Assert.Empty(EngineHost.Errors);
    }
}
