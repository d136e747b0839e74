using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon: builds the current floor from its prefab in DungeonMaps, keeps the floor number
/// (1-based) and the saved map state, and runs stairs, doors, walls, inspection, mapping, light and
/// traps for the floor the party is on.
/// </summary>
public class MapManager : MonoBehaviour
{
    [SerializeField] private RPGSceneManager rpgSceneManager;
    /// <summary> 階のプレハブ（1階から順に） </summary>
    [SerializeField] private List<Map> dungeonMaps = new List<Map>();
    [SerializeField] private DungeonLight dungeonLight;
    [SerializeField] private MapSaveData mapSaveData;
    [SerializeField] private AudioClip doorSE;
    [SerializeField] private AudioClip hitWallSE;
    [SerializeField] private AudioClip attackWallSE;
    [SerializeField] private AudioClip attackWallLargeSE;
    /// <summary> 歩いたときにマッピングする範囲（マス） </summary>
    [SerializeField] private int mappingRange = 1;
    /// <summary> オートマッピングの特技があるときの範囲 </summary>
    [SerializeField] private int mappingRangeAuto = 2;
    /// <summary> マッピングの呪文・道具の範囲 </summary>
    [SerializeField] private int mappingRangeMagic = 5;
    /// <summary> この歩数ごとに明かりが小さくなる </summary>
    [SerializeField] private int lightDownStep = 20;
    [SerializeField] private float lightDownSize = 0.25f;

    private Map activeMap;
    /// <summary> 明かりのカウント（歩数） </summary>
    private int lightCount;
    /// <summary> エレベーターで下りるときのマスク </summary>
    private GameObject tileMapMask;

    public RPGSceneManager RPGSceneManager
    {
        get
        {
            if (rpgSceneManager == null)
            {
                rpgSceneManager = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();
            }
            return rpgSceneManager;
        }
    }

    public Map ActiveMap => activeMap;

    /// <summary> 今の階（1から） </summary>
    public int Floor { get; set; } = 1;

    /// <summary> 到達した一番上の階 </summary>
    public int FloorMax => MapSaveData.FloorMax;

    public string MapName => activeMap != null ? activeMap.MapName : "";

    public string FloorName => StringWidthConverter.ConvertToFullWidth(Floor.ToString() + "F");

    public List<Map> DungeonMaps => dungeonMaps;

    public DungeonLight DungeonLight => dungeonLight;

    public MapSaveData MapSaveData => mapSaveData;

    /// <summary> 今の階の壊したイベントマス（x + y * 20） </summary>
    public bool[] IsBrokenEventMass => MapSaveData.IsBrokenEventMass[Floor - 1];

    /// <summary> 今の階の発見済みの罠（x + y * 20） </summary>
    public bool[] IsOpenTrap => MapSaveData.IsOpenTrap[Floor - 1];

    public bool IsVisibleTrap => MapSaveData.IsVisibleTrap;

    /// <summary>
    /// Takes loaded map data, or with none starts afresh: nothing mapped, broken or found, and
    /// only the first floor reached.
    /// </summary>
    public void LoadData(MapSaveData data = null)
    {
        if (data != null)
        {
            mapSaveData = data;
        }
        else
        {
            if (mapSaveData == null)
            {
                mapSaveData = GetComponent<MapSaveData>();
            }
            if (mapSaveData == null)
            {
                mapSaveData = gameObject.AddComponent<MapSaveData>();
            }
            mapSaveData.IsMapped = null;
            mapSaveData.IsBrokenEventMass = null;
            mapSaveData.IsOpenTrap = null;
            mapSaveData.IsVisibleTrap = false;
            mapSaveData.FloorMax = 1;
            mapSaveData.PosNPC = null;
        }
        // Every floor gets its 400 cells, also when the data holds fewer floors.
        mapSaveData.IsMapped = FloorList(mapSaveData.IsMapped);
        mapSaveData.IsBrokenEventMass = FloorList(mapSaveData.IsBrokenEventMass);
        mapSaveData.IsOpenTrap = FloorList(mapSaveData.IsOpenTrap);
        if (mapSaveData.PosNPC == null)
        {
            mapSaveData.PosNPC = new List<Vector3Int>();
        }
        if (mapSaveData.FloorMax < 1)
        {
            mapSaveData.FloorMax = 1;
        }
    }

    private List<bool[]> FloorList(List<bool[]> list)
    {
        if (list == null)
        {
            list = new List<bool[]>();
        }
        for (int i = 0; i < dungeonMaps.Count; i++)
        {
            if (i >= list.Count)
            {
                list.Add(new bool[400]);
            }
            else if (list[i] == null)
            {
                list[i] = new bool[400];
            }
        }
        return list;
    }

    /// <summary>
    /// ダンジョンに入る: floor 1, the player at its start position.
    /// </summary>
    public void SetStartMap(Player player)
    {
        if (mapSaveData == null)
        {
            LoadData();
        }
        Floor = 1;
        player.SetStartPos();
        MapSaveData.IsVisibleTrap = false;
        lightCount = 0;
        ChangeMap(player.Pos, new List<Vector3Int>());
        MapAround(player.Pos, mappingRange);
        RPGSceneManager.SubMenu.ResetSubMenu();
    }

    /// <summary>
    /// After loading: the saved floor, with the NPCs where they were saved.
    /// </summary>
    public void SetMap(int floor, Vector3Int pos)
    {
        if (mapSaveData == null)
        {
            LoadData();
        }
        Floor = Mathf.Clamp(floor, 1, dungeonMaps.Count);
        ChangeMap(pos, MapSaveData.PosNPC);
    }

    /// <summary>
    /// Replaces the floor on screen with a new copy of the prefab of Floor; the player keeps x and
    /// y, and z becomes the floor.
    /// </summary>
    private void ChangeMap(Vector3Int pos, List<Vector3Int> posNPC)
    {
        if (activeMap != null)
        {
            Destroy(activeMap.gameObject);
        }
        activeMap = Instantiate(dungeonMaps[Floor - 1]);
        activeMap.gameObject.SetActive(true);
        if (MapSaveData.FloorMax < Floor)
        {
            MapSaveData.FloorMax = Floor;
        }

        SetPlayerFloor();

        activeMap.InitMap(this, pos, IsOpenTrap, IsBrokenEventMass, posNPC);
        UpdateTrapVisual(activeMap);
        // Dungeon light is the inverse of the map's own lighting.
        DungeonLight.gameObject.SetActive(!activeMap.IsOnLight);
        activeMap.PlayBGM();
    }

    /// <summary>
    /// The player's z carries the floor (Player.Floor, saved with its position).
    /// </summary>
    private void SetPlayerFloor()
    {
        Transform player = RPGSceneManager.Player.transform;
        player.position = new Vector3(player.position.x, player.position.y, Floor);
    }

    public IEnumerator UpStair()
    {
        yield return ChangeFloorCo(Floor + 1);
    }

    public IEnumerator DownStair()
    {
        yield return ChangeFloorCo(Floor - 1);
    }

    /// <summary>
    /// エレベーター、テレポート: goes to the given floor at the player's position.
    /// </summary>
    public IEnumerator SetFloorNum(int floor)
    {
        yield return ChangeFloorCo(floor);
    }

    private IEnumerator ChangeFloorCo(int floor)
    {
        // Below the first floor is outside.
        if (floor < 1)
        {
            RPGSceneManager.InDungeon = false;
            yield break;
        }
        if (floor > dungeonMaps.Count)
        {
            SetPlayerFloor();
            yield break;
        }
        AudioManager.DestroyBgm();
        yield return RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("MAP_SYSTEM_MESSAGE2", Local.OTHER) + "　" + floor.ToString() + "F");
        Floor = floor;
        MapSaveData.IsVisibleTrap = false;
        ChangeMap(RPGSceneManager.Player.Pos, new List<Vector3Int>());
        MoveEvent(RPGSceneManager.Player.Pos, false);
        RPGSceneManager.SubMenu.ResetSubMenu();
    }

    /// <summary>
    /// 1歩ごとの処理: maps around the player (wider with the auto-mapping skill) and the whole
    /// room when in one, and counts down the light on a step (isStep), not on arriving on a floor.
    /// </summary>
    public void MoveEvent(Vector3Int pos, bool isStep = true)
    {
        bool isAutoMapping = RPGSceneManager.SkillManager.IsEnableAutoMapping(RPGSceneManager.BattleManager.Party);
        MapAround(pos, isAutoMapping ? mappingRangeAuto : mappingRange);
        if (activeMap.InRoomTile.IsInRoomPos(pos))
        {
            MapRoom(pos);
        }

        if (isStep && DungeonLight.gameObject.activeSelf)
        {
            lightCount++;
            if (lightCount >= lightDownStep)
            {
                lightCount = 0;
                StartCoroutine(DungeonLight.LightDown(DungeonLight.LightRudius - lightDownSize));
            }
        }
    }

    /// <summary>
    /// マッピングの呪文・道具: maps the square of mappingRangeMagic + n cells around the player.
    /// </summary>
    public void Mapping(Player player, int n = 0)
    {
        MapAround(player.Pos, mappingRangeMagic + n);
    }

    private void MapAround(Vector3Int pos, int range)
    {
        for (int x = -range; x <= range; x++)
        {
            for (int y = -range; y <= range; y++)
            {
                SetMapped(pos + new Vector3Int(x, y, 0));
            }
        }
    }

    private void SetMapped(Vector3Int pos)
    {
        pos = activeMap.LoopPos(pos);
        if (pos.x < 0 || pos.x >= 20 || pos.y < 0 || pos.y >= 20)
        {
            return;
        }
        MapSaveData.IsMapped[Floor - 1][pos.x + pos.y * 20] = true;
    }

    /// <summary>
    /// Maps the room the player is in and the cells around it. A cell holding an event is mapped
    /// this way only when the event allows it (IsMappingInRoom).
    /// </summary>
    private void MapRoom(Vector3Int pos)
    {
        bool[] isVisited = new bool[400];
        Stack<Vector3Int> stack = new Stack<Vector3Int>();
        stack.Push(pos);
        while (stack.Count > 0)
        {
            Vector3Int p = stack.Pop();
            if (p.x < 0 || p.x >= 20 || p.y < 0 || p.y >= 20 || isVisited[p.x + p.y * 20])
            {
                continue;
            }
            isVisited[p.x + p.y * 20] = true;
            if (!activeMap.InRoomTile.IsInRoomPos(p))
            {
                continue;
            }
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    Vector3Int q = p + new Vector3Int(x, y, 0);
                    MapEventTile eventTile = activeMap.GetMassData(q).mapEventTile;
                    if (eventTile == null || eventTile.IsMappingInRoom)
                    {
                        SetMapped(q);
                    }
                }
            }
            stack.Push(p + Vector3Int.up);
            stack.Push(p + Vector3Int.down);
            stack.Push(p + Vector3Int.left);
            stack.Push(p + Vector3Int.right);
        }
    }

    public void LightCountReset()
    {
        lightCount = 0;
    }

    /// <summary>
    /// 透視: every trap of this floor is shown until the party leaves the floor.
    /// </summary>
    public void VisibleTrap()
    {
        MapSaveData.IsVisibleTrap = true;
        activeMap.TrapTile.VisibleTrap(activeMap.IsLoop);
    }

    /// <summary>
    /// Shows the found traps of the map, or all of them when they are made visible (the spell on
    /// the current floor, whose copies share its IsOpenTrap array, or a living member with the
    /// skill).
    /// </summary>
    public void UpdateTrapVisual(Map map)
    {
        if (map.IsOpenTrap != null)
        {
            map.TrapTile.InitTile(map.IsOpenTrap, map.IsLoop);
        }
        if ((map.IsOpenTrap == IsOpenTrap && IsVisibleTrap) || RPGSceneManager.SkillManager.IsVisibleTrap(RPGSceneManager.BattleManager.Party))
        {
            map.TrapTile.VisibleTrap(map.IsLoop);
        }
    }

    /// <summary>
    /// メニューを開く前に、NPCの位置をセーブ用に保存
    /// </summary>
    public void UpdatePosNPC()
    {
        MapSaveData.PosNPC = activeMap.GetPosNPC();
    }

    /// <summary>
    /// 正面を調べる: the character in front, else the event in front.
    /// </summary>
    public IEnumerator InspectFront(Player player)
    {
        Map.Mass mass = activeMap.GetMassData(player.Pos + player.PlayerDirection);
        if (mass.character != null)
        {
            yield return mass.character.InspectNPC();
        }
        else if (mass.mapEventTile != null)
        {
            yield return mass.mapEventTile.InspectTile(player);
        }
    }

    /// <summary>
    /// 壁にぶつかった
    /// </summary>
    public IEnumerator HitWall(Vector3Int pos)
    {
        PlaySE(hitWallSE);
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// 壁を攻撃した
    /// </summary>
    public IEnumerator AttackWall(Vector3Int pos)
    {
        PlaySE(attackWallSE);
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// 大きく攻撃した
    /// </summary>
    public IEnumerator AttackWallLarge()
    {
        PlaySE(attackWallLargeSE);
        yield return new WaitForSeconds(0.6f);
    }

    /// <summary>
    /// ドアを開ける: the door stays open while the party is on this floor; the player walks in
    /// with the next step.
    /// </summary>
    public IEnumerator OpenDoor(Vector3Int pos)
    {
        PlayDoorSE();
        activeMap.OpenDoorTile(pos);
        yield return new WaitForSeconds(0.2f);
    }

    public void PlayDoorSE()
    {
        PlaySE(doorSE);
    }

    private static void PlaySE(AudioClip se)
    {
        if (se != null)
        {
            AudioManager.PlaySE(se);
        }
    }

    /// <summary>
    /// 光るキューブ: the floor flickers for n frames.
    /// </summary>
    public IEnumerator ExiciteMap(int n)
    {
        Map map = activeMap;
        Renderer[] renderers = map.GetComponentsInChildren<Renderer>(true);
        bool[] isEnabled = new bool[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            isEnabled[i] = renderers[i].enabled;
        }
        for (int frame = 0; frame < n && map != null; frame++)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = isEnabled[i] && frame % 4 < 2;
            }
            yield return null;
        }
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].enabled = isEnabled[i];
            }
        }
    }

    /// <summary> Map.SetObjectMaskで作ったマスク </summary>
    internal void SetTileMapMask(GameObject mask)
    {
        if (tileMapMask != null)
        {
            Destroy(tileMapMask);
        }
        tileMapMask = mask;
    }

    /// <summary>
    /// エレベーターの後: removes the mask and the elevator box's clone on the new floor.
    /// </summary>
    public void DestroyTileMapMask()
    {
        if (tileMapMask != null)
        {
            Destroy(tileMapMask);
            tileMapMask = null;
        }
        if (activeMap != null && activeMap.Elevator != null)
        {
            activeMap.Elevator.DestroyClone();
        }
    }
}
