using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// The dungeon's events: a room east of 1F and of 2F, each behind a door, and 3F, a dark floor
/// (lit by the torch or the light spell) whose up stairs stop the climb in the trial build. Each
/// event tile, trap and companion the trial's floors can hold stands once, with the fields its code
/// reads. Rows are drawn top (north) first: '#' a wall, 'D' a door, anything else floor; the
/// letters mark where the events below stand. 2F is 20 x 20 and loops: walls fill it but for its
/// rooms and the passage at y=2, which runs east from the east room to the floor's edge and on
/// across it into the west room at (0,2) (its rows 7..19 are all wall).
///
/// 1F x 6..12        2F x 0..19                 3F x 0..12
///  6 #######         6 ####################    10 #############
///  5 #C-.V.#         5 #.....#.ntV.########     9 #U.T...E....#
///  4 #--.B.#         4 #.....D...B.########     8 #...........#
///  3 #..2..#         3 #.....#...r.########     7 ##L#P#D#K####
///  2 D.....#         2 ......#msw..........     6 #k.........h#
///  1 #g.a.k#         1 #.....#....U########     5 #.B.....O...#
///  0 #######         0 ####################     4 #s..........#
///                                               3 ##R#W#M#G##.#
///                                               2 #....y...A..#
///                                               1 #p.q.......S#
///                                               0 #############
///
/// 1F: C healing spot, - cells where no monster comes, V elevator (ridden from its box B, facing
/// up; its menu lists 4F too, which the trial refuses), 2 the second companion (joins a lone hero),
/// a an adventurer who fights when the party's command charges him (the slimes' fight), g chest
/// with money, k chest with the elevator's key. The room x 7..11 is flagged as a room, and
/// stepping in maps its seen events (the spring, the elevator and its box, the chests, the stair).
/// 2F: its west room (x 1..5) as Dungeon.cs fills it; n the third companion and t the guard he
/// stands with (beat the guard, he joins), V elevator (its box B; riding down puts the floor's mask
/// over it), r a rock the fighter's command pushes, m/s/w hidden magic, silence and warp traps (w
/// sends the party to (2,2)), U up stair to 3F. The room x 7..11 is flagged as a room.
/// 3F: S down stair, U up stair and T the trial's up stair (both stop the climb), E ending tile
/// (the trial's notice), L door that opens facing up, P password door (1234), D door, K locked
/// door (the key from chest k, or an unlock spell), k/s/h chests with the door key, the moon stone
/// and the brave helmet, B blue stone (facing down: the brave shield; else a fight), O moon object
/// (opens for the moon stone), R rubble (the anthro's command), W wall (the fighter's), M magic
/// wall (the mage's), G barrier (the elf's), A the brave armour (the elf's command on or before
/// it), y a plain event cell, p pillar hiding a down stair and q pillar (the fighter's command).
/// </summary>
public static partial class Dungeon
{
    public static readonly Vector3Int CurePos = new Vector3Int(7, 5, 0), ElevatorPos = new Vector3Int(10, 5, 0),
        ElevatorBoxPos = new Vector3Int(10, 4, 0), SecondPlayerPos = new Vector3Int(9, 3, 0), ElevatorKeyPos = new Vector3Int(11, 1, 0),
        CalmPos = new Vector3Int(8, 5, 0), MoneyPos = new Vector3Int(7, 1, 0), AdventurerPos = new Vector3Int(9, 1, 0);
    public static readonly Vector3Int ThirdPlayerPos = new Vector3Int(9, 5, 0), ThirdCompanionPos = new Vector3Int(8, 5, 0),
        RockPos = new Vector3Int(10, 3, 0), MagicTrapPos = new Vector3Int(7, 2, 0), SilenceTrapPos = new Vector3Int(8, 2, 0),
        WarpTrapPos = new Vector3Int(9, 2, 0), WarpToPos = new Vector3Int(2, 2, 0), UpStair2Pos = new Vector3Int(11, 1, 0);
    public static readonly Vector3Int UpStair3Pos = new Vector3Int(1, 9, 0), TrialStairPos = new Vector3Int(3, 9, 0),
        EndingPos = new Vector3Int(7, 9, 0), DirectionDoorPos = new Vector3Int(2, 7, 0), PasswordDoorPos = new Vector3Int(4, 7, 0),
        DoorPos = new Vector3Int(6, 7, 0), LockDoorPos = new Vector3Int(8, 7, 0), DoorKeyPos = new Vector3Int(1, 6, 0),
        HelmetPos = new Vector3Int(11, 6, 0), BluePos = new Vector3Int(2, 5, 0), MoonPos = new Vector3Int(8, 5, 0),
        MoonStonePos = new Vector3Int(1, 4, 0), RubblePos = new Vector3Int(2, 3, 0), WallPos = new Vector3Int(4, 3, 0),
        MagicWallPos = new Vector3Int(6, 3, 0), BarrierPos = new Vector3Int(8, 3, 0), DummyPos = new Vector3Int(5, 2, 0),
        ArmorPos = new Vector3Int(9, 2, 0), PoleStairPos = new Vector3Int(1, 1, 0), PolePos = new Vector3Int(3, 1, 0);
    public const int Password = 1234;

    static Tile doorTile;

    static void Furnish(Map floor1, Map floor2, Map floor3, GameObject prefabs)
    {
        if (doorTile == null) doorTile = Ui.Asset<Tile>("Door");
        var fighter = Data.Classes[(int)ClassJob.せんし].ClassCommand;
        var mage = Data.Classes[(int)ClassJob.まじゅつし].ClassCommand;
        var anthro = Data.Races[(int)Race.じゅうじん].RaceCommand;
        var elf = Data.Races[(int)Race.エルフ].RaceCommand;

        Paint(floor1, 6, "#######", "#C-.V.#", "#--.B.#", "#..2..#", "D.....#", "#g.a.k#", "#######");
        Room(floor1);
        var calm = Ui.Add<Tilemap>("NotEncount", floor1.gameObject);
        var calmTile = Ui.Asset<Tile>("Calm");
        foreach (var cell in new[] { CalmPos, CalmPos + Vector3Int.down, CurePos + Vector3Int.down }) calm.SetTile(cell, calmTile);
        Ui.Set(floor1, "notEncount", calm);
        var effect = Ui.Obj("CureEffect", prefabs);
        effect.AddComponent<Animator>();
        effect.AddComponent<AnimationDestroy>();
        Tile<EventTileCure>(floor1, "Cure", CurePos, false, "_effect", effect, "isMappingInRoom", true);
        Elevator(floor1, prefabs);
        Ui.Fields(Npc<SecondPlayer>("SecondPlayer", floor1, SecondPlayerPos, "SECOND_PLAYER_MESSAGE1"),
            "MessagesYes", new List<string> { "SECOND_PLAYER_YES" }, "MessagesNo", new List<string> { "SECOND_PLAYER_NO" },
            "MessagesAddParty", new List<string> { "SECOND_PLAYER_JOINED" }, "charaNameKey", "SECOND_PLAYER_NAME", "nakamaSE", new AudioClip("NakamaSE", 1f));
        Chest(floor1, prefabs, ElevatorKeyPos, Data.ElevatorKey);
        Ui.Set(Chest(floor1, prefabs, MoneyPos, null), "money", 100);
        Npc<NPC>("Adventurer", floor1, AdventurerPos, "ADVENTURER_MESSAGE1").encounterAdventure = Data.SlimeEncounter;

        Ui.Set(floor2, "isLoop", true);
        Paint(floor2, 0, Enumerable.Repeat(new string('#', 20), 13).Concat(new[] { "####################", "#.....#.ntV.########",
            "#.....D...B.########", "#.....#...r.########", "......#msw..........", "#.....#....U########", "####################" }).ToArray());
        Room(floor2);
        Elevator(floor2, prefabs);
        Ui.Set(floor2, "objectMask", Ui.Obj("ElevatorMask", prefabs));
        var companion = Npc<NPC>("ThirdCompanion", floor2, ThirdCompanionPos, "THIRD_COMPANION_MESSAGE1");
        Ui.Fields(Npc<ThirdPlayer>("ThirdPlayer", floor2, ThirdPlayerPos, "THIRD_PLAYER_MESSAGE1"),
            "MessagesYesNo", new List<string> { "THIRD_PLAYER_ASK" }, "MessagesYes", new List<string> { "THIRD_PLAYER_YES" },
            "MessagesNo", new List<string> { "THIRD_PLAYER_NO" }, "MessagesAddParty", new List<string> { "THIRD_PLAYER_JOINED" },
            "charaNameKey", "THIRD_PLAYER_NAME", "nakamaSE", new AudioClip("NakamaSE", 1f), "npc", companion, "encounter", Data.SlimeEncounter,
            "intro", new AudioClip("THIRD_PLAYER_INTRO", 1f), "loop", new AudioClip("THIRD_PLAYER_LOOP", 60f));
        Ui.Set(Npc<RockNPC>("Rock", floor2, RockPos, "ROCK_MESSAGE1"), "enableCommands", new List<SpecialCommand> { fighter });
        AddTrap<TrapMagic>(floor2, "MAGIC_TRAP", MagicTrapPos);
        AddTrap<TrapSilence>(floor2, "SILENCE_TRAP", SilenceTrapPos);
        AddTrap<TrapWarp>(floor2, "WARP_TRAP", WarpTrapPos);
        floor2.TrapTile.WarpPosFrom.Add(new Vector2Int(WarpTrapPos.x, WarpTrapPos.y));
        floor2.TrapTile.WarpPosTo.Add(new Vector2Int(WarpToPos.x, WarpToPos.y));
        Tile<EventTileUpStair>(floor2, "UpStair", UpStair2Pos, true, "isMappingInRoom", true);

        Paint(floor3, 0, "#############", "#U.T...E....#", "#...........#", "##L#P#D#K####", "#k.........h#", "#.B.....O...#",
            "#s..........#", "##R#W#M#G##.#", "#....y...A..#", "#p.q.......S#", "#############");
        Ui.Set(floor3, "isOnLight", false);
        Tile<EventTileDownStair>(floor3, "Stair", UpStair2Pos, true);
        Tile<EventTileUpStair>(floor3, "UpStair", UpStair3Pos, true);
        Tile<EventTileUpStairTtial>(floor3, "TrialStair", TrialStairPos, true);
        Tile<EventTileEnding>(floor3, "Ending", EndingPos, true, "se", new AudioClip("EndingSE", 1f));
        Tile<EventTileLockDoorDirection>(floor3, "DirectionDoor", DirectionDoorPos, false, "openDirection", Vector3Int.up,
            "spriteRenderers", new List<SpriteRenderer>()).gameObject.AddComponent<SpriteRenderer>();
        Tile<EventTilePasswordDoor>(floor3, "PasswordDoor", PasswordDoorPos, false, "password", Password);
        // The locked door takes its key, and every unlock spell the data holds (UnlockMagic asks the tile).
        Tile<MapEventLockDoor>(floor3, "LockDoor", LockDoorPos, false, "keyItem", Data.DoorKey, "message", "LOCK_DOOR_MESSAGE",
            "spriteRenderers", new List<SpriteRenderer>(), "enableMagics", Data.Assets.OfType<UnlockMagic>().ToList<Magic>())
            .gameObject.AddComponent<SpriteRenderer>();
        Chest(floor3, prefabs, DoorKeyPos, Data.DoorKey);
        Chest(floor3, prefabs, MoonStonePos, Data.MoonStone);
        var helmet = Chest(floor3, prefabs, HelmetPos, Data.BraveHelmet);
        Ui.Set(helmet, "treasureEvent", helmet.gameObject.AddComponent<TreasureEventHelmet>());
        Tile<EventTileBlue>(floor3, "Blue", BluePos, false, "encounter", Data.SlimeEncounter, "item", Data.BraveShield, "message", "BLUE_MESSAGE");
        Tile<EventTileMoonObj>(floor3, "Moon", MoonPos, false, "item", Data.MoonStone);
        Tile<EventTileAttackBroken>(floor3, "Rubble", RubblePos, false, "message", "RUBBLE_MESSAGE", "enableCommands", new List<SpecialCommand> { anthro });
        Tile<EventTileAttackBrokenWall>(floor3, "BrokenWall", WallPos, false, "enableCommands", new List<SpecialCommand> { fighter });
        Tile<EventTileMagicBrokenWall>(floor3, "MagicWall", MagicWallPos, false, "enableCommands", new List<SpecialCommand> { mage });
        Tile<MapEventMagic>(floor3, "Barrier", BarrierPos, false, "message", "BARRIER_MESSAGE", "enableCommands", new List<SpecialCommand> { elf });
        Tile<MapEventDummy>(floor3, "Dummy", DummyPos, true);
        Tile<EventTileHeroAmor>(floor3, "HeroArmor", ArmorPos, true, "item", Data.BraveArmor, "enableCommands", new List<SpecialCommand> { elf });
        var pillarCut = Ui.Obj("PillarCut", prefabs);
        Tile<EventTilePoleStair>(floor3, "PoleStair", PoleStairPos, false, "isUp", false, "brokenSprite", Data.Blank(), "pillarCut", pillarCut,
            "enableCommands", new List<SpecialCommand> { fighter }).gameObject.AddComponent<SpriteRenderer>();
        Tile<EventTilePole>(floor3, "Pole", PolePos, false, "pillarCut", pillarCut, "enableCommands", new List<SpecialCommand> { fighter })
            .gameObject.AddComponent<SpriteRenderer>();
    }

    /// <summary>Flags the east room (x 7..11, y 1..5) on the floor's InRoomFlag layer: the room view and its mapping run there.</summary>
    static void Room(Map floor)
    {
        var flag = (Tilemap)Ui.Get(floor.InRoomTile, "inRoomFlag");
        var tile = Ui.Asset<Tile>("RoomFlag");
        for (int x = 7; x <= 11; x++) for (int y = 1; y <= 5; y++) flag.SetTile(new Vector3Int(x, y, 0), tile);
    }

    /// <summary>The elevator, ridden from its box below it (facing up); the key of 1F's chest makes it run.</summary>
    static void Elevator(Map floor, GameObject prefabs)
    {
        Tile<EventTileElevator>(floor, "Elevator", ElevatorPos, false, "itemKey", Data.ElevatorKey, "se", new AudioClip("ElevatorSE", 1f),
            "message", "ELEVATOR_MESSAGE", "isMappingInRoom", true);
        Tile<EventTileEvevatorBox>(floor, "ElevatorBox", ElevatorBoxPos, true, "eventObj", Ui.Obj("ElevatorPopup", prefabs), "isMappingInRoom", true)
            .gameObject.AddComponent<SpriteRenderer>();
    }

    /// <summary>Draws a block of the floor from its rows, the top row (the highest y) first, starting at column x0.</summary>
    static void Paint(Map floor, int x0, params string[] rows)
    {
        var wall = (Tilemap)Ui.Get(floor, "wall");
        var door = (Tilemap)Ui.Get(floor, "door");
        if (door == null) Ui.Set(floor, "door", door = Ui.Add<Tilemap>("Door", floor.gameObject));
        for (int r = 0; r < rows.Length; r++)
        {
            for (int i = 0; i < rows[r].Length; i++)
            {
                var cell = new Vector3Int(x0 + i, rows.Length - 1 - r, 0);
                wall.SetTile(cell, rows[r][i] == '#' ? wallTile : null);
                door.SetTile(cell, rows[r][i] == 'D' ? doorTile : null);
            }
        }
    }

    /// <summary>An event tile of the floor with its fields.</summary>
    static T Tile<T>(Map floor, string name, Vector3Int cell, bool movable, params object[] fields) where T : MapEventTile
    {
        var events = ((MapEventTileManager)Ui.Get(floor, "mapEventTileManager")).gameObject;
        var tile = (T)EventTile(typeof(T), name, events, cell);
        return Ui.Fields(Ui.Set(tile, "isMovable", movable), fields);
    }
}
