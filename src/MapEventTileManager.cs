/*
 * Is a per-map registry that finds every MapEventTile under this object and gives each one the
 * scene manager and map. It stores tiles in a 400-slot array, a 20 by 20 grid indexed by PosNum,
 * and keeps tiles whose index falls outside it in a separate list. Tiles whose slot is marked in
 * the given break flags get BreakTile called at load. GetEventTile then looks up by grid position.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapEventTileManager : MonoBehaviour
{
    private RPGSceneManager RPGSceneManager;
    private MapEventTile[] eventTiles = new MapEventTile[400];
    private List<MapEventTile> others = new List<MapEventTile>();

    /// <summary>
    /// isBrokenEvent must have at least 400 entries, since it is indexed by any in-range PosNum.
    /// </summary>
    public void InitTile(RPGSceneManager manager, Map map, bool[] isBrokenEvent)
    {
        others.Clear();
        RPGSceneManager = manager;
        // Old references are cleared so tiles from a previous map are not returned.
        for(int i=0; i<eventTiles.Length; i++)
        {
            eventTiles[i] = null;
        }

        MapEventTile[] tempTiles = GetComponentsInChildren<MapEventTile>();    
        foreach(MapEventTile eventTile in tempTiles)
        {
            // Init runs before BreakTile, so overridden BreakTile methods can use the scene
            // manager and the sprite state set in Init.
            eventTile.Init(manager, map);
            if(eventTile.PosNum < 0 || eventTile.PosNum >= eventTiles.Length)
            {
                others.Add(eventTile);
            }
            else if(isBrokenEvent[eventTile.PosNum])
            {
                eventTiles[eventTile.PosNum] = eventTile;
                eventTile.BreakTile();
            }
            else
            {
                eventTiles[eventTile.PosNum] = eventTile;
            }
        }
    }

    public MapEventTile GetEventTile(Vector3Int pos)
    {
        MapEventTile eventTile = null;
        // Positions outside 0 to 19 on either axis are searched linearly in the overflow list by
        // exact Pos match. Inside the grid, a direct index is used and returns null for empty
        // cells.
        if (pos.x < 0 || pos.x >= 20 || pos.y < 0 || pos.y >= 20)
        {
            for(int i=0; i<others.Count; i++)
            {
                if(others[i].Pos == pos)
                {
                    eventTile = others[i];
                    break;

                }
            }
        }
        else
        {
            eventTile = eventTiles[pos.x + pos.y * 20];
        }
        return eventTile;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
