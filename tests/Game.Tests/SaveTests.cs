using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Saving and loading through the game's own SaveManager and ConfigManager, on the start's path
/// (title, new game, town): a save from the main menu comes back in the next run through the
/// title's load menu, settings included; a suspend in the dungeon is offered first, guarded from
/// other slots and gone once continued; keys an older save lacks fall back to a new game's values.
/// </summary>
[Collection("Engine")]
public class SaveTests : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>A new run of the program: nothing of the last run is left but the files in the data folder.</summary>
    Runner NewRun()
    {
        var runner = Fresh.Engine(dataPath);
        Dispose();
        runner.Launch();
        return runner;
    }

    /// <summary>The settings are process-wide statics: a new process starts from their defaults, and so does the next test.</summary>
    public void Dispose()
    {
        GameManager.ControlDevice = ControlDevice.GamePad;
        GameManager.VolumeBGMint = GameManager.VolumeSEint = GameManager.CursorSpeed = GameManager.BattleSpeed = 3;
        GameManager.IsRememberCommand = false;
        GameManager.TimeCounter = 0;
        GameManager.LoadDataNum = 0;
    }

    static ConfigManager Config => GameObject.Find("ConfigManager").GetComponent<ConfigManager>();
    static string SaveFile(string name) => Path.Combine(Application.persistentDataPath, "SaveData", name);

    Runner ToTown()
    {
        var runner = NewRun();
        Lines(runner, StartPathTests.TitleToTown);
        Assert.True(Scene.Town.InTown);
        return runner;
    }

    [Fact]
    public void SavedPartyAndSettingsComeBackInTheNextRun()
    {
        var runner = ToTown();
        var scene = Scene;
        var battle = scene.BattleManager;
        var shop = scene.Town.Shop;

        scene.PresetCharacters.AddSecondCharacter("CHARA_NAME2");
        shop.BuyItem(Data.Sword);                       // 100 - 50
        shop.BuyItem(Data.Herb, 2);                     // - 2 * 10
        battle.Items.Remove(Data.Sword);                // equipped as the equip menu does
        battle.Party[0].BattleParameter.AttackWeapon = Data.Sword;
        battle.ItemsAdd(Data.InochinoTama, false);
        shop.SellItem(Data.InochinoTama);               // + a third of 500; the shop stocks it
        int money = battle.Money;
        Assert.Equal(30 + 166, money);
        battle.Party[0].BattleParameter.Exp = 20;       // level 2
        battle.Party[0].BattleParameter.HP = 7;
        battle.Party[2].BattleParameter.HP = 5;
        scene.MapManager.MapSaveData.IsMapped[0][3 + 4 * 20] = true;
        scene.MapManager.MapSaveData.FloorMax = 2;
        scene.EventFlag.IsAddedSecondPlayer = true;
        GameManager.TimeCounter = 1234.5;
        Config.VolumeBGM = 6;
        Config.CursorSpeed = 5;

        // Main menu -> Save -> the first slot (the cursor starts on it).
        runner.Line("menu");
        for (int i = 0; i < 4; i++) runner.Line("up");
        runner.Line("decide");
        runner.Line("decide");
        Assert.True(File.Exists(SaveFile(SaveManager.FILE_NAME_1)));
        Assert.True(File.Exists(SaveFile("SaveFileConfig.es3")));
        Assert.Contains("CHARA_NAME2", Runner.Screen());
        Assert.Empty(EngineHost.Errors);

        // The next run: its ConfigManager reads the settings as the scene wakes, before any load.
        runner = NewRun();
        runner.Line("decide");
        Assert.Equal(6, GameManager.VolumeBGMint);
        Assert.Equal(5, GameManager.CursorSpeed);
        Assert.Equal(GameManager.VolumeBGM, GameObject.Find("AudioBGM").GetComponent<AudioSource>().volume);

        // Title menu -> Load -> the saved slot (the cursor starts on it) -> the town.
        runner.Line("down");
        runner.Line("decide");
        Assert.Contains("CHARA_NAME2", Runner.Screen());        // the slot shows the saved party
        Assert.Contains("LV_KEY:2", Runner.Screen());
        runner.Line("decide");
        scene = Scene;
        battle = scene.BattleManager;
        Assert.True(scene.Town.InTown);
        Assert.Contains("> Guild", Runner.Screen());

        var hero = battle.Party[0];
        Assert.Equal("CHARA_NAME1", hero.CharaName);
        Assert.Same(Data.Sword, hero.BattleParameter.AttackWeapon);
        Assert.Equal(2, hero.BattleParameter.Level);
        Assert.Equal(7, hero.BattleParameter.HP);
        Assert.True(hero.IsMainCharacter);
        var second = battle.Party[2];
        Assert.Equal("CHARA_NAME2", second.CharaName);
        Assert.True(second.IsSecondCharacter);
        Assert.Equal(5, second.BattleParameter.HP);
        Assert.Null(battle.Party[1]);
        Assert.Equal(new Item[] { Data.Herb, Data.Herb }, battle.Items);
        Assert.Equal(money, battle.Money);
        Assert.Equal(new Item[] { Data.InochinoTama }, scene.Town.Shop.ShopItemsStock);
        Assert.True(scene.MapManager.MapSaveData.IsMapped[0][3 + 4 * 20]);
        Assert.Equal(1, scene.MapManager.MapSaveData.IsMapped[0].Count(m => m));
        Assert.Equal(2, scene.MapManager.FloorMax);
        Assert.True(scene.EventFlag.IsAddedSecondPlayer);
        Assert.False(scene.EventFlag.IsAddedThirdPlayer);
        Assert.InRange(GameManager.TimeCounter, 1234.5, 1234.5 + 60);  // the saved play time, run on since
        Assert.Equal(6, GameManager.VolumeBGMint);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ASuspendInTheDungeonIsOfferedFirstGuardedFromOtherSlotsAndContinuedOnce()
    {
        var runner = ToTown();
        runner.Line("menu");
        for (int i = 0; i < 4; i++) runner.Line("up");
        runner.Line("decide");
        runner.Line("decide");                          // slot 1: in town with 100 G
        runner.Line("cancel");
        runner.Line("cancel");
        Scene.Town.Shop.BuyItem(Data.Sword);            // 50 G left
        runner.Line("up");                              // Dungeon
        runner.Line("decide");
        runner.Line("up");                              // one step in
        var pos = Scene.Player.PosFloor;
        Assert.True(Scene.InDungeon);
        Assert.NotEqual(Dungeon.StartPos.y, pos.y);
        runner.Line("menu");
        for (int i = 0; i < 3; i++) runner.Line("up");
        runner.Line("decide");
        runner.Line("decide");                          // Suspend: save and quit to the title
        Assert.True(File.Exists(SaveFile(SaveManager.FILE_NAME_TEMP)));
        Assert.Contains("PRESS ANY KEY", Runner.Screen());

        runner.Line("decide");
        Assert.Contains("> MAINMENU_SAVE4", Runner.Screen());   // the suspend is offered first
        runner.Line("down");
        runner.Line("down");
        runner.Line("decide");                          // Load: the suspend, then slot 1
        runner.Line("down");
        runner.Line("decide");                          // another slot: asked before the suspend goes
        Assert.Contains("> LOADMENU_CONFIRM_DELETE_SUSPEND", Runner.Screen());
        runner.Line("cancel");
        runner.Line("cancel");
        Assert.True(File.Exists(SaveFile(SaveManager.FILE_NAME_TEMP)));
        Assert.Contains("> MAINMENU_SAVE4", Runner.Screen());

        runner.Line("decide");                          // continue
        var scene = Scene;
        Assert.True(scene.InDungeon);
        Assert.Equal(pos, scene.Player.PosFloor);
        Assert.Contains("MAP_NAME_DUNGEON", Runner.Screen());  // the side panel, not the town's picture
        Assert.Equal(50, scene.BattleManager.Money);
        Assert.False(File.Exists(SaveFile(SaveManager.FILE_NAME_TEMP)));
        Assert.True(File.Exists(SaveFile(SaveManager.FILE_NAME_1)));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void KeysMissingFromAnOlderSaveFallBackToANewGamesValues()
    {
        ToTown();
        var scene = Scene;
        Config.VolumeBGM = 6;
        Config.CursorSpeed = 5;
        scene.EventFlag.IsAddedSecondPlayer = true;
        scene.MapManager.MapSaveData.IsMapped[0][0] = true;
        scene.MapManager.MapSaveData.FloorMax = 3;
        ES3.Save("MoneyKey", 777, "SaveData/" + SaveManager.FILE_NAME_2);

        scene.SaveManager.LoadDataAll(SaveManager.FILE_NAME_2);

        Assert.Equal(777, scene.BattleManager.Money);
        Assert.Equal(3, GameManager.VolumeBGMint);      // no settings in the file: the defaults
        Assert.Equal(3, GameManager.CursorSpeed);
        Assert.False(scene.EventFlag.IsAddedSecondPlayer);
        var map = scene.MapManager.MapSaveData;
        Assert.Equal(1, map.FloorMax);
        Assert.Equal(scene.MapManager.DungeonMaps.Count, map.IsMapped.Count);
        Assert.All(map.IsMapped, floor => Assert.Equal(400, floor.Length));
        Assert.DoesNotContain(true, map.IsMapped[0]);
        Assert.Equal("CHARA_NAME1", scene.BattleManager.Party[0].CharaName);   // no party key: the party stays
        Assert.Empty(EngineHost.Errors);
    }
}
