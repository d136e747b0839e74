using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The dungeon's events through the start, one key at a time: the doors, 1F's room, the elevator,
/// the cells where no monster comes, the dark 3F and its light, the walls the party's commands
/// break, 2F's loop and traps, the companions who join, the password door and the trial's stop on
/// 3F (cells in Start/DungeonEvents.cs).
/// </summary>
[Collection("Engine")]
public class DungeonEventsTests
{
    /// <summary>The party put on a floor's cell facing a way, as the warp trap and the elevator put it.</summary>
    static RPGSceneManager At(Runner runner, int floor, Vector3Int cell, Vector3Int facing)
    {
        var scene = Scene;
        if (scene.MapManager.Floor != floor)
        {
            scene.StartCoroutine(scene.MapManager.SetFloorNum(floor));
            runner.Settle();
        }
        scene.SetPlayer(new Vector3Int(cell.x, cell.y, floor));
        scene.Player.PlayerDirection = facing;
        return scene;
    }

    static void Until(Runner runner, string text)
    {
        for (int i = 0; i < 40 && !Runner.Screen().Contains(text); i++) runner.Line("decide");
        Assert.Contains(text, Runner.Screen());
    }

    static bool Open(RPGSceneManager scene, Vector3Int cell) => scene.ActiveMap.GetMassData(cell).isMovable;

    [Fact]
    public void TheDoorOpensAndTheElevatorTakesItsKeyThenRidesTo3F()
    {
        var runner = ToDungeon();
        var scene = Scene;
        Lines(runner, "up", "right", "right", "right", "right", "right");   // to (5,2), facing the door at (6,2)
        Assert.True(scene.ActiveMap.GetMassData(new Vector3Int(6, 2, 0)).isDoor);
        Lines(runner, "right");                                                 // it opens
        Assert.False(scene.ActiveMap.GetMassData(new Vector3Int(6, 2, 0)).isDoor);
        Lines(runner, "right", "right");                                        // through it, into the room
        Assert.True(scene.ActiveMap.InRoomTile.IsInRoom);                       // the room view
        Assert.True(scene.MapManager.MapSaveData.IsMapped[0][12 + 6 * 20]);     // the whole room mapped, to its far corner
        Assert.True(scene.MapManager.MapSaveData.IsMapped[0][Dungeon.ElevatorPos.x + Dungeon.ElevatorPos.y * 20]);   // and its events
        Lines(runner, "right", "right", "right", "up", "up", "up");             // on to the elevator's box
        Assert.Equal(Dungeon.ElevatorBoxPos, scene.Player.Pos);
        Assert.Contains("ENENT_MESSAGE59", Runner.Screen());
        Lines(runner, "decide", "decide");                                      // facing the elevator without its key
        Assert.Contains("ELEVATOR_MESSAGE", Runner.Screen());
        Lines(runner, "decide");

        scene.BattleManager.ItemsAdd(Data.ElevatorKey, false);                  // as its chest at (11,1) gives it
        Lines(runner, "decide");
        Assert.Contains("ENENT_MESSAGE01", Runner.Screen());
        Lines(runner, "decide", "decide");
        Assert.Contains("２Ｆ\n３Ｆ\n４Ｆ", Runner.Screen());                    // the floors but this one
        Lines(runner, "cancel");                                                // no ride
        Assert.DoesNotContain("３Ｆ", Runner.Screen());
        Lines(runner, "decide");                                                // the key is in: the floors at once
        Lines(runner, "down", "decide", "wait 3");                              // the ride
        Assert.Equal(3, scene.MapManager.Floor);
        Assert.Equal(Dungeon.ElevatorBoxPos, scene.Player.Pos);
        Assert.Contains("MAP_NAME_DUNGEON　３Ｆ", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void NoMonsterComesOnTheCellsByTheSpring()
    {
        var runner = ToDungeon();
        var scene = At(runner, 1, Dungeon.CalmPos, Vector3Int.up);
        Encounter(runner);
        Assert.False(scene.BattleSystem.gameObject.activeSelf);
        At(runner, 1, Dungeon.CalmPos + Vector3Int.right, Vector3Int.up);        // the next cell
        Encounter(runner);
        Assert.True(scene.BattleSystem.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DoorsThatLockOpenFromTheirSideOrWithTheirKey()
    {
        var runner = ToDungeon();
        var scene = At(runner, 3, Dungeon.DirectionDoorPos + Vector3Int.up, Vector3Int.down);
        Lines(runner, "down");                                                  // from the north: locked
        Assert.Contains("ENENT_MESSAGE04", Runner.Screen());
        Lines(runner, "decide");
        At(runner, 3, Dungeon.DirectionDoorPos + Vector3Int.down, Vector3Int.up);
        Lines(runner, "up");                                                    // from the south it opens
        Assert.Contains("ENENT_MESSAGE03", Runner.Screen());
        Lines(runner, "decide");
        Assert.True(Open(scene, Dungeon.DirectionDoorPos));

        At(runner, 3, Dungeon.LockDoorPos + Vector3Int.down, Vector3Int.up);
        Lines(runner, "decide");
        Assert.Contains("LOCK_DOOR_MESSAGE", Runner.Screen());                  // no key
        Lines(runner, "decide");
        scene.BattleManager.ItemsAdd(Data.DoorKey, false);
        Lines(runner, "decide");
        Assert.Contains("ENENT_MESSAGE67", Runner.Screen());
        Lines(runner, "decide");                                                // yes: the key is used up
        Assert.True(Open(scene, Dungeon.LockDoorPos));
        Assert.DoesNotContain(Data.DoorKey, scene.BattleManager.Items);
        Assert.True(scene.MapManager.IsBrokenEventMass[Dungeon.LockDoorPos.x + Dungeon.LockDoorPos.y * 20]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ANinjaOpensTheLockedDoorWithoutItsKey()
    {
        var runner = ToDungeon();
        var scene = At(runner, 3, Dungeon.LockDoorPos + Vector3Int.down, Vector3Int.up);
        scene.BattleManager.Party[0].ClassChange(ClassJob.にんじゃ, null);     // the ninja's first skill
        Lines(runner, "up");                                                    // walking into it
        Assert.Contains("ENENT_MESSAGE66", Runner.Screen());
        Lines(runner, "decide");
        Assert.True(Open(scene, Dungeon.LockDoorPos));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ThePasswordOpensTheDoorAndAWrongOneDoesNot()
    {
        var runner = ToDungeon();
        var scene = At(runner, 3, Dungeon.PasswordDoorPos + Vector3Int.down, Vector3Int.up);
        Lines(runner, "decide");
        Assert.Contains("ENENT_MESSAGE07", Runner.Screen());
        Assert.Contains("> ０ ０ ０ ０", Runner.Screen());
        Lines(runner, "cancel");                                                // cancel closes it too
        Assert.Contains("ENENT_MESSAGE09", Runner.Screen());
        Lines(runner, "decide", "decide");
        Lines(runner, "up", "right", "up", "up", "right", "up", "up", "up", "right", "down", "down", "down", "down", "down", "down");
        Assert.Contains("１ ２ ３ > ４", Runner.Screen());                     // 0 turns down to 9, then to 4
        Lines(runner, "decide");
        Assert.Contains("ENENT_MESSAGE08", Runner.Screen());
        Lines(runner, "decide", "up", "up");
        Assert.Equal(Dungeon.PasswordDoorPos + Vector3Int.up, scene.Player.Pos);  // through it
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheDarkFloorTakesTheTorchsLightThatDimsEveryTwentySteps()
    {
        var runner = ToDungeon();
        var scene = Scene;
        var light = scene.MapManager.DungeonLight;
        Assert.False(light.gameObject.activeSelf);                              // 1F is lit
        scene.BattleManager.ItemsAdd(Data.Torch, false);
        Lines(runner, "hold cancel", "left", "release cancel");                 // the shortcut's light: the torch
        Assert.Contains("ENENT_MESSAGE53", Runner.Screen());
        Lines(runner, "decide", "wait 1");
        At(runner, 3, Dungeon.ElevatorBoxPos, Vector3Int.up);                   // the arrival is no step
        Assert.True(light.gameObject.activeSelf);
        Assert.Equal(3f, light.LightRudius, 3);
        Assert.DoesNotContain(Data.Torch, scene.BattleManager.Items);
        for (int i = 0; i < 9; i++) runner.Line("left");                        // a turn and 8 steps, each way
        for (int i = 0; i < 9; i++) runner.Line("right");
        for (int i = 0; i < 4; i++) runner.Line("left");
        Assert.Equal(3f, light.LightRudius, 3);                                 // 19 steps
        Lines(runner, "left");
        Assert.Equal(2.75f, light.LightRudius, 3);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>Each breakable wall of 3F under the command its list names: the cursor moves r times from the hero's race skill.</summary>
    [Theory]
    [InlineData(2, 3, 2, "FIELD_PARTY_ACTION16", "ENENT_MESSAGE62")]   // rubble: the anthro's race command
    [InlineData(4, 3, 3, "FIELD_PARTY_ACTION3", "ENENT_MESSAGE63")]    // wall: the fighter's class command
    [InlineData(6, 3, 5, "FIELD_PARTY_ACTION6", "ENENT_MESSAGE64")]    // magic wall: the mage's class command
    [InlineData(8, 3, 4, "BATTLE_PARTY_ACTION13", "ENENT_MESSAGE69")]  // barrier: the elf's race command
    public void AWallBreaksUnderItsCommand(int x, int y, int moves, string action, string broken)
    {
        var runner = ToDungeon();
        var scene = Scene;
        scene.PresetCharacters.AddSecondCharacter("B");                         // the anthro and the elf, made fighter and mage
        scene.PresetCharacters.AddThirdCharacter("C");
        scene.BattleManager.Party[2].ClassChange(ClassJob.せんし, null);
        scene.BattleManager.Party[3].ClassChange(ClassJob.まじゅつし, null);
        var wall = new Vector3Int(x, y, 0);
        At(runner, 3, wall + Vector3Int.up, Vector3Int.down);
        for (int i = 0; i < moves; i++) runner.Line("r");
        Assert.False(Open(scene, wall));
        Lines(runner, "cancel");
        Assert.Contains(action, Runner.Screen());
        Until(runner, broken);
        Lines(runner, "decide");
        Assert.True(Open(scene, wall));
        Assert.True(scene.MapManager.IsBrokenEventMass[x + y * 20]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheFightersCutPillarOpensTheStairDownAndHisShovePushesTheRock()
    {
        var runner = ToDungeon();
        var scene = Scene;
        scene.PresetCharacters.AddSecondCharacter("B");
        scene.BattleManager.Party[2].ClassChange(ClassJob.せんし, null);        // a fighter
        At(runner, 3, Dungeon.PoleStairPos + Vector3Int.right, Vector3Int.left);
        Lines(runner, "r", "r", "r", "cancel");                                 // the fighter's class command
        Assert.Contains("FIELD_PARTY_ACTION3", Runner.Screen());
        Lines(runner, "decide", "wait 2");
        Assert.True(Open(scene, Dungeon.PoleStairPos));
        Lines(runner, "left");                                                  // onto the cut pillar: down to 2F
        Assert.Equal(2, scene.MapManager.Floor);
        Assert.Equal(Dungeon.PoleStairPos, scene.Player.Pos);

        At(runner, 2, Dungeon.RockPos + Vector3Int.left, Vector3Int.right);
        var rock = scene.ActiveMap.GetMassData(Dungeon.RockPos).character;
        Assert.IsType<RockNPC>(rock);
        Lines(runner, "cancel");
        Assert.Equal(Dungeon.RockPos + Vector3Int.right, rock.Pos);
        Assert.True(Open(scene, Dungeon.RockPos));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void The2FPassageCrossesTheFloorsEdge()
    {
        var runner = ToDungeon();
        var scene = At(runner, 2, Dungeon.WarpToPos, Vector3Int.left);
        Lines(runner, "left", "left", "left");                                  // (1,2), (0,2), then over the west edge
        Assert.Equal(new Vector3Int(19, 2, 0), scene.Player.Pos);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheTrapsOf2FEmptyTheMagicSilenceAndWarp()
    {
        var runner = ToDungeon();
        var scene = At(runner, 2, Dungeon.MagicTrapPos + Vector3Int.up, Vector3Int.down);
        Assert.True(Hero.MP[0] > 0);
        Lines(runner, "down");
        Assert.Contains("TRAP_MESSAGE11", Runner.Screen());
        Until(runner, "TRAP_MESSAGE14");
        Assert.Equal(0, Hero.MP[0]);
        Assert.NotNull(scene.ActiveMap.TrapTile.trapTile.GetTile(Dungeon.MagicTrapPos + Vector3Int.left * 20));   // the loop's copy
        Lines(runner, "decide", "right", "right");
        Assert.Equal(Dungeon.SilenceTrapPos, scene.Player.Pos);
        Until(runner, "TRAP_MESSAGE16");
        Assert.Equal(Condition.ちんもく, Hero.Condition);
        Lines(runner, "decide", "right");
        Assert.Contains("TRAP_MESSAGE11", Runner.Screen());
        Lines(runner, "decide");
        Assert.Equal(Dungeon.WarpToPos, scene.Player.Pos);
        Assert.True(scene.MapManager.IsOpenTrap[Dungeon.WarpTrapPos.x + Dungeon.WarpTrapPos.y * 20]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BothCompanionsJoinAndTheMoviePlaysOnTheNextTrip()
    {
        var runner = ToDungeon();
        var scene = At(runner, 1, Dungeon.SecondPlayerPos + Vector3Int.down, Vector3Int.up);
        Lines(runner, "decide");
        Assert.Contains("SECOND_PLAYER_MESSAGE1", Runner.Screen());
        Lines(runner, "decide", "decide");                                      // yes, then the name entry
        Assert.Contains("END", Runner.Screen());
        Lines(runner, "up", "left", "decide", "wait 9", "decide");
        Assert.Contains("SECOND_PLAYER_JOINED", Runner.Screen());
        Lines(runner, "decide");
        Assert.True(scene.EventFlag.IsAddedSecondPlayer);
        Assert.Equal(Race.じゅうじん, scene.BattleManager.Party[2].BattleParameter.Race);
        Assert.Null(scene.ActiveMap.GetMassData(Dungeon.SecondPlayerPos).character);

        At(runner, 2, Dungeon.ThirdPlayerPos + Vector3Int.down, Vector3Int.up);
        Lines(runner, "decide");
        Assert.Contains("THIRD_PLAYER_MESSAGE1", Runner.Screen());
        Lines(runner, "decide");
        Assert.Contains("SLIME", Runner.Screen());                              // his guard's fight, to its own music
        Assert.Equal("THIRD_PLAYER_LOOP", GameObject.Find("AudioBGM").GetComponent<AudioSource>().clip.name);
        Until(runner, "THIRD_PLAYER_ASK");
        Lines(runner, "decide", "decide", "up", "left", "decide", "wait 9", "decide");
        Assert.Contains("THIRD_PLAYER_JOINED", Runner.Screen());
        Lines(runner, "decide", "wait 1");
        Assert.True(scene.EventFlag.IsAddedThirdPlayer);
        Assert.Equal(Race.エルフ, scene.BattleManager.Party[3].BattleParameter.Race);
        Assert.False(scene.InDungeon);                                          // he takes the party home

        Lines(runner, "decide", "up", "decide");                                // the town, then the dungeon again
        Assert.Contains("INSERT_MOVIE01", Runner.Screen());
        Assert.DoesNotContain("Guild", Runner.Screen());                        // the movie covers the town
        Lines(runner, "wait 140");
        Assert.Contains("ENENT_MESSAGE141", Runner.Screen());
        Assert.True(scene.EventFlag.IsPlayingInsertMovie);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheEventsOf3FGiveTheirItemsAndTheSpringOf1FHeals()
    {
        var runner = ToDungeon();
        var scene = At(runner, 3, Dungeon.HelmetPos + Vector3Int.down, Vector3Int.up);
        Lines(runner, "decide");                                                // the chest's helmet sets its flag
        Assert.Contains(Data.BraveHelmet, scene.BattleManager.Items);
        Lines(runner, "decide");
        Assert.True(scene.EventFlag.HasBraveHelmet);
        At(runner, 3, Dungeon.BluePos + Vector3Int.up, Vector3Int.down);
        Lines(runner, "decide", "decide");                                      // the blue stone, from above
        Assert.Contains(Data.BraveShield, scene.BattleManager.Items);
        At(runner, 3, Dungeon.MoonPos + Vector3Int.left, Vector3Int.right);
        Lines(runner, "decide");
        Assert.Contains("ENENT_MESSAGE49", Runner.Screen());                    // without the moon stone
        Lines(runner, "decide");
        scene.BattleManager.ItemsAdd(Data.MoonStone, false);
        Lines(runner, "decide", "decide", "wait 3");
        Assert.True(Open(scene, Dungeon.MoonPos));
        scene.PresetCharacters.AddThirdCharacter("C");
        scene.SubMenu.ResetSubMenu();                                           // as the joining does
        At(runner, 3, Dungeon.ArmorPos, Vector3Int.up);
        Lines(runner, "r", "r", "cancel");                                      // the elf's race command, on the cell
        Until(runner, "ENENT_MESSAGE97");
        Lines(runner, "decide", "decide");
        Assert.Contains(Data.BraveArmor, scene.BattleManager.Items);
        Assert.True(scene.EventFlag.HasBraveArmor);

        At(runner, 1, Dungeon.CurePos + Vector3Int.down, Vector3Int.up);
        Hero.HP = 1;
        Lines(runner, "decide", "decide", "wait 2");                            // yes: the party is healed
        Assert.Contains("ENENT_MESSAGE06", Runner.Screen());
        Assert.Equal(Hero.MaxHP, Hero.HP);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>On 3F both up stairs stop the climb, and the ending tile shows this build's notice: each sends the party home.</summary>
    [Theory]
    [InlineData(1, 8, "TRIAL_MESSAGE01")]
    [InlineData(3, 8, "TRIAL_MESSAGE01")]
    [InlineData(7, 8, "エンディングは")]
    public void TheTrialStopsTheClimbOn3F(int x, int y, string notice)
    {
        var runner = ToDungeon();
        var scene = At(runner, 2, Dungeon.UpStair2Pos + Vector3Int.up, Vector3Int.down);
        Lines(runner, "down");                                                  // 2F's up stair
        Assert.Equal(3, scene.MapManager.Floor);
        At(runner, 3, new Vector3Int(x, y, 0), Vector3Int.up);
        Lines(runner, "up");
        Assert.Contains(notice, Runner.Screen());
        Assert.Equal(3, scene.MapManager.Floor);
        Lines(runner, "decide");
        Assert.False(scene.InDungeon);
        Assert.Equal(3, GameManager.FloorNumTrial);
        Assert.Empty(EngineHost.Errors);
    }
}
