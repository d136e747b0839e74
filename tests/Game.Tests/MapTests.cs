using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

/// <summary>
/// The dungeon, run as the program joins it: the start's RPGScene and its floor prefabs, the party
/// sent in from the town menu, and every step made by a key through RPGSceneManager's loop and
/// Player's own moves. Before entering, 1F's prefab gets what the start's floors lack, as a floor
/// prefab holds it:
///
///   y=5  .  B  N  .  S      S  up stair (start's)   B  battle tile   N  no-encounter tile
///   y=4  .  .  .  .  C      C  an NPC that stands   D  door          #  wall
///   y=3  #  #  D  #  #      T  a hidden poison trap E  exit (start's), where the party starts
///   y=2  .  .  .  .  T
///   y=1  E  .  .  .  .
///        1  2  3  4  5
/// </summary>
[Collection("Engine")]
public class MapTests
{
    static readonly Vector3Int Door = new Vector3Int(3, 3, 0), TrapCell = new Vector3Int(5, 2, 0), NpcCell = new Vector3Int(5, 4, 0);
    static readonly Vector3Int BattleCell = new Vector3Int(2, 5, 0), CalmCell = new Vector3Int(3, 5, 0);

    Runner runner;
    RPGSceneManager scene;
    MapManager maps;
    Player player;
    Map prefab;
    Tile trapFlag, battleTile;
    Trap trap;

    void Enter()
    {
        runner = Play.ToTown();
        scene = Play.Scene;
        maps = scene.MapManager;
        player = scene.Player;
        Furnish(maps.DungeonMaps[0]);
        Play.ToDungeon(runner);                 // no random battles while walking
        Assert.Equal(Dungeon.StartPos, player.Pos);
        Assert.Empty(EngineHost.Errors);
    }

    void Furnish(Map floor)
    {
        prefab = floor;
        var wall = (Tilemap)Ui.Get(floor, "wall");
        foreach (int x in new[] { 1, 2, 4, 5 }) wall.SetTile(new Vector3Int(x, 3, 0), wall.GetTile(Vector3Int.zero));
        Layer(floor, "door", Ui.Asset<Tile>("Door"), Door);
        battleTile = Ui.Asset<Tile>("Battle");
        Layer(floor, "battle", battleTile, BattleCell);
        Layer(floor, "notEncount", Ui.Asset<Tile>("Calm"), CalmCell);

        trapFlag = Ui.Asset<Tile>("PoisonFlag");
        trap = Ui.Asset<TrapPoison>("POISON", "trapName", "TRAP_POISON", "tileBase", trapFlag);
        floor.TrapTile.traps.Add(trap);
        floor.TrapTile.trapFlagTile.SetTile(TrapCell, trapFlag);

        var npc = Scenes.Walker<NPC>("NPC", floor.gameObject);
        Ui.Set(npc, "stop", true);
        npc.Messages = new List<string> { "" };
        npc.transform.position = new Vector3(NpcCell.x + 0.5f, NpcCell.y + 0.6875f, 0);
    }

    static void Layer(Map floor, string field, TileBase tile, Vector3Int cell)
    {
        var tilemap = Ui.Add<Tilemap>(field, floor.gameObject);
        tilemap.SetTile(cell, tile);
        Ui.Set(floor, field, tilemap);
    }

    /// <summary>One key press per step, each run until the game waits again.</summary>
    void Go(params string[] keys)
    {
        foreach (var k in keys) runner.Line(k);
    }

    bool Mapped(int floor, int x, int y) => maps.MapSaveData.IsMapped[floor - 1][x + y * 20];

    [Fact]
    public void WallStopsDoorOpensStairsChangeFloorAndWalkedCellsAreMapped()
    {
        Enter();
        Go("up");                                          // the party starts facing up
        Assert.Equal(new Vector3Int(1, 2, 0), player.Pos);
        Go("up");
        Assert.Equal(new Vector3Int(1, 2, 0), player.Pos); // the wall stops the party

        Go("right", "right", "right");                     // a turn, then two steps
        Assert.Equal(new Vector3Int(3, 2, 0), player.Pos);
        Go("up", "up");                                    // a turn, then the door opens
        Assert.Equal(new Vector3Int(3, 2, 0), player.Pos);
        Assert.False(maps.ActiveMap.GetMassData(Door).isDoor);
        Assert.True(maps.ActiveMap.GetMassData(Door).isMovable);

        Go("up", "up", "up", "right", "right", "right");   // through the door to the up stair
        Assert.Equal(2, maps.Floor);
        Assert.Equal(2, player.Floor);
        Assert.Equal(2, maps.FloorMax);
        Assert.Equal(new Vector3Int(5, 5, 0), player.Pos);
        Assert.IsType<EventTileDownStair>(maps.ActiveMap.GetMassData(player.Pos).mapEventTile);
        Assert.True(scene.InDungeon);

        Assert.True(Mapped(1, 1, 3));                      // the wall that stopped the party
        Assert.True(Mapped(1, 3, 3));                      // the door
        Assert.True(Mapped(1, 4, 1) && Mapped(1, 4, 4) && Mapped(1, 6, 6));
        Assert.False(Mapped(1, 5, 1) || Mapped(1, 5, 2)); // never near the path

        Go("down", "down");                                // a turn, a step on 2F
        Assert.True(Mapped(2, 5, 3));
        Go("up", "up");                                    // back onto the down stair
        Assert.Equal(1, maps.Floor);
        Assert.Equal(1, player.Floor);
        Assert.Equal(new Vector3Int(5, 5, 0), player.Pos); // arriving on 1F's up stair does not climb
        Assert.True(maps.ActiveMap.GetMassData(Door).isDoor); // a new visit, the door is shut again
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CellRecordReadsTheFloorsLayers()
    {
        Enter();
        var map = maps.ActiveMap;
        Assert.NotSame(prefab, map);

        var wall = map.GetMassData(new Vector3Int(1, 3, 0));
        Assert.False(wall.isMovable || wall.isMovableNPC);
        var floor = map.GetMassData(new Vector3Int(2, 2, 0));
        Assert.True(floor.isMovable && floor.isMovableNPC);

        var exit = map.GetMassData(player.Pos);            // the exit under the player
        Assert.IsType<EventTileExit>(exit.mapEventTile);
        Assert.True(exit.isMovable);
        Assert.False(exit.isMovableNPC);

        var door = map.GetMassData(Door);
        Assert.True(door.isDoor);
        Assert.False(door.isMovable || door.isMovableNPC);

        var hidden = map.GetMassData(TrapCell);
        Assert.Same(trap, hidden.trap);
        Assert.Same(trapFlag, hidden.trapFlagTile);
        Assert.Null(hidden.trapTile);                      // not found yet, so not drawn
        Assert.True(hidden.isMovable);
        Assert.False(hidden.isMovableNPC);

        var npc = map.GetMassData(NpcCell);
        Assert.NotNull(npc.character);
        Assert.Contains(npc.character, map.GetComponentsInChildren<NPC>(true));
        Assert.False(npc.isMovable || npc.isMovableNPC);

        Assert.Same(battleTile, map.GetMassData(BattleCell).battleTile);
        Assert.True(map.GetMassData(CalmCell).isNotEncount);
        Assert.False(map.GetMassData(BattleCell).isNotEncount);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TrapFiresOnItsCellAndASaveKeepsWhatWasFound()
    {
        Enter();
        Go("right", "right", "right", "right", "right", "up", "up");
        Assert.Equal(TrapCell, player.Pos);
        Assert.Contains("TRAP_MESSAGE11", Runner.Screen()); // the trap's message
        int cell = TrapCell.x + TrapCell.y * 20;
        Assert.True(maps.IsOpenTrap[cell]);
        Assert.Same(trapFlag, maps.ActiveMap.GetMassData(TrapCell).trapTile); // found, so drawn
        for (int i = 0; i < 5 && Runner.Screen().Contains("TRAP_MESSAGE"); i++) runner.Line("decide");
        Assert.DoesNotContain("TRAP_MESSAGE", Runner.Screen());

        scene.SaveManager.SaveDataAll(SaveManager.FILE_NAME_1, false);
        Go("left", "left", "left", "up", "up", "up", "up", "up", "right", "right", "right");
        Assert.Equal(2, maps.Floor);
        Assert.Equal(2, maps.FloorMax);

        scene.SaveManager.LoadDataAll(SaveManager.FILE_NAME_1);
        runner.Settle();
        Assert.Equal(1, maps.Floor);
        Assert.Equal(1, player.Floor);
        Assert.Equal(TrapCell, player.Pos);
        Assert.Equal(1, maps.FloorMax);
        Assert.True(maps.IsOpenTrap[cell]);
        Assert.Same(trapFlag, maps.ActiveMap.GetMassData(TrapCell).trapTile); // drawn on the new copy
        Assert.True(Mapped(1, 5, 1) && Mapped(1, 4, 2));
        Assert.False(Mapped(1, 3, 4));                     // walked after the save
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheExplorersSkillsShowTheTrapsAndMapTwoCellsAround()
    {
        Enter();
        var explorer = scene.BattleManager.Party[0];
        explorer.ClassChange(ClassJob.たんけんか, null);
        explorer.BattleParameter.Exp = explorer.BattleParameter.TotalExp(4);
        explorer.RefleshStatus();                          // level 4: the trap sight (3) and the auto-mapping (4)
        scene.SubMenu.ResetSubMenu();                      // as the panel is redrawn after a battle
        Assert.Same(trapFlag, maps.ActiveMap.GetMassData(TrapCell).trapTile); // shown before it is found
        Go("right", "right");                              // a turn, a step to (2,1)
        Assert.True(Mapped(1, 4, 1) && Mapped(1, 4, 3));   // two cells around
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DownStairFrom1FLeavesTheDungeon()
    {
        Enter();
        scene.StartCoroutine(maps.DownStair());
        runner.Settle();
        Assert.False(scene.InDungeon);
        Assert.Contains("TOWN_MESSAGE6", Runner.Screen()); // back in town: shown 4 s or until a key
        runner.Line("decide");
        Assert.True(scene.Town.InTown);
        Assert.Contains("> Guild", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }
}
