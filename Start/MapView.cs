using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using K = MenuItem.Kind;

/// <summary>The dungeon map view (Look key; also the teleport target picker): a 20 x 20 cursor grid over the drawn floor.</summary>
public static partial class Scenes
{
    static DungeonMap DungeonMap(GameObject canvas, RPGSceneManager scene, GameObject prefabs)
    {
        var map = Ui.Add<DungeonMap>("DungeonMap", canvas);
        var go = map.gameObject;
        var large = Ui.Add<LargeMap>("LargeMap", go);
        Ui.Fields(large, "tilemap", Ui.Add<Tilemap>("Tiles", large.gameObject), "playerTilemap", Ui.Add<Tilemap>("Player", large.gameObject),
            "floorTile", Ui.Asset<Tile>("MapFloor"), "wallTile", Ui.Asset<Tile>("MapWall"), "doorTile", Ui.Asset<Tile>("MapDoor"),
            "trapTile", Ui.Asset<Tile>("MapTrap"), "playerTile", Ui.Asset<Tile>("MapPlayer"));

        var menu = Ui.Add<DungeonMapMenu>("DungeonMapMenu", go, false);
        var root = Ui.Root<MapMenuRoot>("MapMenuRoot", menu.gameObject, menu, scene);
        root.column = 20;
        Ui.Set(root, "posText", Ui.Text("PosText", menu.gameObject));
        // One cell of the cursor grid; the menu makes the 400 copies in its Awake.
        var cell = Ui.Add<MenuItem>("Cell", prefabs);
        cell.CurrentKind = K.Event;
        var choose = new UnityEvent();
        choose.AddListener(menu.ChooseTile);
        Ui.Fields(menu, "rpgSceneManager", scene, "FirstMenuRoot", root, "menuItem", cell, "menuEvent", choose);

        Ui.Fields(map, "RPGSceneManager", scene, "largeMap", large, "DungeonMapMenu", menu, "mapName", Ui.Text("MapName", go),
            "description", Ui.Text("Description", go), "rightLeft", Ui.Obj("RightLeft", go), "maskObj", Ui.Obj("Mask", go));
        return map;
    }
}
