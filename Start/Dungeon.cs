using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// The dungeon: two small floors (walls around cells 1..5 x 1..5): 1F has the exit at (1,1), an
/// up stair at (5,5) and a villager who stands at (2,4); 2F has a down stair at (5,5), a treasure
/// chest at (1,5) (a torch; with one in the bag a map scroll, with that too a herb), a hidden
/// poison trap at (3,3) and an ogre's battle tile at (5,1). Each floor plays its own music. Layout
/// as src/Map.cs and MapManager expect. The rooms east of these, 2F's loop and 3F are in
/// DungeonEvents.cs.
/// </summary>
public static partial class Dungeon
{
    public static readonly Vector3Int StartPos = new Vector3Int(1, 1, 0);

    public static readonly Vector3Int ChestPos = new Vector3Int(1, 5, 0);
    public static readonly Vector3Int TrapPos = new Vector3Int(3, 3, 0);
    public static readonly Vector3Int NpcPos = new Vector3Int(2, 4, 0);
    public static readonly Vector3Int OgrePos = new Vector3Int(5, 1, 0);
    public static readonly Vector3Int HolePos = new Vector3Int(4, 1, 0);

    static Tile wallTile;

    public static void Fill(MapManager manager, RPGSceneManager scene, GameObject prefabs)
    {
        if (wallTile == null) wallTile = Ui.Asset<Tile>("Wall");
        var floor1 = Floor("Floor1", prefabs, scene, typeof(EventTileExit), typeof(EventTileUpStair));
        var floor2 = Floor("Floor2", prefabs, scene, null, typeof(EventTileDownStair));
        var floor3 = Floor("Floor3", prefabs, scene, null, null);
        Villager(floor1);
        Ui.Fields(Chest(floor2, prefabs, ChestPos, Data.Torch), "itemSub", Data.MapScroll, "itemSubSub", Data.Herb);
        AddTrap<TrapPoison>(floor2, "POISON_TRAP", TrapPos);
        PlaceTrap(floor2, Data.LiftHole, HolePos);   // the lift spell's hole: it rises from 1F's cell below
        OgreTile(floor2);
        Furnish(floor1, floor2, floor3, prefabs);
        Monsters(floor2);
        Ui.Set(floor3, "encounters", Data.MonsterEncounters);
        var floors = new List<Map> { floor1, floor2, floor3 };
        var light = Ui.Add<DungeonLight>("DungeonLight", manager.gameObject, false);
        var scale = Ui.Obj("Scale", light.gameObject);
        var lightObj = Ui.Add<RectTransform>("Light", light.gameObject);
        lightObj.sizeDelta = new Vector2(3.5f, 3.5f);   // the smallest light (radius 1.75) until a torch or spell
        Ui.Fields(light, "lightObj", lightObj, "tilemap", Ui.Add<Tilemap>("Darkness", light.gameObject),
            "tileBaseBlack", Ui.Asset<Tile>("Black"), "transformScale", scale.transform);
        Ui.Fields(manager, "rpgSceneManager", scene, "dungeonMaps", floors, "dungeonLight", light);
    }

    static Map Floor(string name, GameObject prefabs, RPGSceneManager scene, System.Type startEvent, System.Type farEvent)
    {
        var map = Ui.Add<Map>(name, prefabs);
        var go = map.gameObject;
        var grid = go.AddComponent<Grid>();
        var wall = Ui.Add<Tilemap>("Wall", go);
        for (int i = 0; i <= 6; i++)
        {
            wall.SetTile(new Vector3Int(i, 0, 0), wallTile);
            wall.SetTile(new Vector3Int(i, 6, 0), wallTile);
            wall.SetTile(new Vector3Int(0, i, 0), wallTile);
            wall.SetTile(new Vector3Int(6, i, 0), wallTile);
        }

        var inRoom = Ui.Add<InRoomTile>("InRoom", go);
        var flag = Ui.Add<Tilemap>("InRoomFlag", inRoom.gameObject);
        flag.gameObject.AddComponent<TilemapRenderer>();
        Ui.Fields(inRoom, "inRoomFlag", flag, "inRoomTile", Ui.Add<Tilemap>("InRoomTile", inRoom.gameObject),
            "inRoomObjects", Ui.Add<Tilemap>("InRoomObjects", inRoom.gameObject), "Background", Ui.Add<Tilemap>("Background", inRoom.gameObject),
            "NoneObjects", Ui.Add<Tilemap>("NoneObjects", inRoom.gameObject), "Objects", Ui.Add<Tilemap>("Objects", inRoom.gameObject),
            "mask", Ui.Add<Tilemap>("Mask", inRoom.gameObject), "maskTileBase", Ui.Asset<Tile>("MaskTile"));

        var traps = Ui.Add<TrapTile>("Traps", go);
        traps.RPGSceneManager = scene;
        traps.trapTile = Ui.Add<Tilemap>("TrapTile", traps.gameObject);
        traps.trapFlagTile = Ui.Add<Tilemap>("TrapFlag", traps.gameObject);
        traps.WarpPosFrom = new List<Vector2Int>();
        Ui.Set(traps, "WarpPosTo", new List<Vector2Int>());

        var events = Ui.Add<MapEventTileManager>("Events", go);
        if (startEvent != null) EventTile(startEvent, "Exit", events.gameObject, StartPos);
        if (farEvent != null) EventTile(farEvent, "Stair", events.gameObject, new Vector3Int(5, 5, 0));

        Ui.Fields(map, "mapName", "MAP_NAME_DUNGEON", "grid", grid, "wall", wall, "mapEventTileManager", events, "trapTile", traps,
            "inRoomTile", inRoom, "isOnLight", true, "encounters", new List<EncounterEnemies> { Data.SlimeEncounter },
            "introBGM", new AudioClip(name.ToUpperInvariant() + "_INTRO", 1f), "loopBGM", new AudioClip(name.ToUpperInvariant() + "_LOOP", 60f));
        return map;
    }

    static MapEventTile EventTile(System.Type type, string name, GameObject parent, Vector3Int cell)
    {
        var go = Ui.Obj(name, parent);
        go.transform.position = new Vector3(cell.x + 0.5f, cell.y + 0.5f, 0);
        var tile = (MapEventTile)go.AddComponent(type);
        Ui.Fields(tile, "isMovable", true, "description", name.ToUpperInvariant() + "_DESCRIPTION");
        return tile;
    }

    /// <summary>A closed chest holding an item (inspect it with decide while facing it).</summary>
    static MapEventTreasure Chest(Map floor, GameObject prefabs, Vector3Int cell, Item item)
    {
        var events = ((MapEventTileManager)Ui.Get(floor, "mapEventTileManager")).gameObject;
        var chest = EventTile(typeof(MapEventTreasure), "Chest", events, cell);
        chest.gameObject.AddComponent<SpriteRenderer>();
        var popup = Ui.Obj("ChestPopup", prefabs);
        Ui.Add<SpriteRenderer>("Icon", popup);
        Ui.Fields(chest, "isMovable", false, "openSprite", Data.Blank(), "closeSprite", Data.Blank(), "item", item,
            "SE", new AudioClip("ChestSE", 0.5f), "spriteRenderers", new List<SpriteRenderer>(), "eventObj", popup,
            "iconCoin", Data.Blank(), "openTileBase", Ui.Asset<Tile>("ChestOpen"), "isMappingInRoom", true);
        return (MapEventTreasure)chest;
    }

    /// <summary>A hidden trap: its own flag tile on the trap layout, and the trap asset that tile names.</summary>
    static void AddTrap<T>(Map floor, string name, Vector3Int cell) where T : Trap
    {
        var flag = Ui.Asset<Tile>(name + "_FLAG");
        PlaceTrap(floor, Ui.Asset<T>(name, "trapName", name, "tileBase", flag, "description", name + "_DESCRIPTION"), cell);
    }

    /// <summary>A trap on the floor's trap layout: its flag tile on the cell, the trap in the floor's list.</summary>
    static void PlaceTrap(Map floor, Trap trap, Vector3Int cell)
    {
        floor.TrapTile.trapFlagTile.SetTile(cell, trap.TileBase);
        floor.TrapTile.traps.Add(trap);
    }

    /// <summary>A villager who stands still and says one line when spoken to (decide while facing him).</summary>
    static void Villager(Map floor)
    {
        Npc<NPC>("Villager", floor, NpcPos, "NPC_VILLAGER_MESSAGE1");
    }

    /// <summary>A character who stands still on the cell and says the given lines when spoken to.</summary>
    static T Npc<T>(string name, Map floor, Vector3Int cell, params string[] messages) where T : NPC
    {
        var npc = Scenes.Walker<T>(name, floor.gameObject);
        Ui.Set(npc, "stop", true);
        npc.Messages = new List<string>(messages);
        npc.transform.position = new Vector3(cell.x + 0.5f, cell.y + 0.6875f, 0);
        return npc;
    }

    /// <summary>A battle tile: stepping on it always fights the ogre, far too strong for a new party.</summary>
    static void OgreTile(Map floor)
    {
        var tile = Ui.Asset<Tile>("OgreBattle");
        var battle = Ui.Add<Tilemap>("Battle", floor.gameObject);
        battle.SetTile(OgrePos, tile);
        Ui.Fields(floor, "battle", battle, "battleTiles", new List<TileBase> { tile }, "battleEncounters", new List<EncounterEnemies> { Data.OgreEncounter });
    }
}
