using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// One dungeon floor, as its prefab holds it: a Grid with the floor's Tilemaps, the event tiles
/// (under a MapEventTileManager), the traps (TrapTile), the rooms (InRoomTile) and the NPCs. The
/// cells used by the save data are the 20 x 20 grid indexed x + y * 20.
/// </summary>
public class Map : MonoBehaviour
{
    /// <summary>
    /// What a cell holds, worked out fresh by GetMassData from the floor's tiles, event tiles and
    /// characters.
    /// </summary>
    public class Mass
    {
        /// <summary> プレイヤーが進入できるか </summary>
        public bool isMovable;
        /// <summary> NPCが進入できるか </summary>
        public bool isMovableNPC;
        /// <summary> ドアか </summary>
        public bool isDoor;
        /// <summary> 敵が出ないマスか </summary>
        public bool isNotEncount;
        /// <summary> マスのイベント </summary>
        public MapEventTile mapEventTile;
        /// <summary> マスにいるキャラクター </summary>
        public NPC character;
        /// <summary> 罠フラグに対応する罠 </summary>
        public Trap trap;
        /// <summary> 見えている罠のタイル </summary>
        public TileBase trapTile;
        /// <summary> 罠フラグのタイル </summary>
        public TileBase trapFlagTile;
        /// <summary> 融合状態でないときのObjのタイル </summary>
        public TileBase noneObjTile;
        /// <summary> 必ず戦闘になるマスのタイル </summary>
        public TileBase battleTile;
    }

    /// <summary> マップの名前（ローカライズキー） </summary>
    [SerializeField] private string mapName = "";
    [SerializeField] private Grid grid;
    /// <summary> タイルがあるマスは壁 </summary>
    [SerializeField] private Tilemap wall;
    /// <summary> タイルがあるマスはドア </summary>
    [SerializeField] private Tilemap door;
    /// <summary> タイルがあるマスは必ず戦闘 </summary>
    [SerializeField] private Tilemap battle;
    /// <summary> タイルがあるマスは敵が出ない </summary>
    [SerializeField] private Tilemap notEncount;
    /// <summary> 融合状態でないときのObj（InRoomTileのNoneObjectsと同じもの） </summary>
    [SerializeField] private Tilemap noneObjects;
    [SerializeField] private MapEventTileManager mapEventTileManager;
    [SerializeField] private TrapTile trapTile;
    [SerializeField] private InRoomTile inRoomTile;
    /// <summary> 場所で変わるBGM（なければintroBGM/loopBGM） </summary>
    [SerializeField] private MapBGM mapBGM;
    [SerializeField] private AudioClip introBGM;
    [SerializeField] private AudioClip loopBGM;
    /// <summary> 場所で変わる明かり（なければisOnLight） </summary>
    [SerializeField] private LightTrigger lightTrigger;
    [SerializeField] private bool isOnLight;
    /// <summary> 場所で変わる脱出可否（なければisEnableExit） </summary>
    [SerializeField] private MapEnableExit mapEnableExit;
    [SerializeField] private bool isEnableExit = true;
    /// <summary> ランダムエンカウントの敵 </summary>
    [SerializeField] private List<EncounterEnemies> encounters = new List<EncounterEnemies>();
    /// <summary> battleのタイルごとの敵（battleTiles[i]ならbattleEncounters[i]） </summary>
    [SerializeField] private List<TileBase> battleTiles = new List<TileBase>();
    [SerializeField] private List<EncounterEnemies> battleEncounters = new List<EncounterEnemies>();
    [SerializeField] private bool isLoop;
    [SerializeField] private int battleFieldTileNumber;
    /// <summary> エレベーターで下りるときにプレイヤーを隠すマスク </summary>
    [SerializeField] private GameObject objectMask;

    private MapManager manager;
    /// <summary> この階の罠の発見状態（InitMapで渡されたもの） </summary>
    private bool[] isOpenTrap;
    /// <summary> 生成時のNPC（番号がPosNPCのz） </summary>
    private List<NPC> npcs = new List<NPC>();
    /// <summary> 次の戦闘の敵（OnBattleTileで決まる） </summary>
    private EncounterEnemies battleEncounter;

    public List<NPC> Characters = new List<NPC>();

    public EventTileEvevatorBox Elevator { get; set; }

    /// <summary> 防御の特技が効いている（1歩で解除） </summary>
    public bool IsDeffence { get; set; }

    /// <summary> 忍術で弱い敵を避ける </summary>
    public bool IsNinjutsu { get; set; }

    public bool IsLoop => isLoop;

    public int BattleFieldTileNumber => battleFieldTileNumber;

    public string MapName => Localize.Get(mapName, Local.OTHER);

    public Grid Grid => grid;

    public TrapTile TrapTile => trapTile;

    public InRoomTile InRoomTile => inRoomTile;

    private RPGSceneManager RPGSceneManager => manager == null ? null : manager.RPGSceneManager;

    public bool IsOnLight => lightTrigger != null ? lightTrigger.IsOnLight(RPGSceneManager) : isOnLight;

    public bool IsEnableExit => mapEnableExit != null ? mapEnableExit.IsEnableExit(RPGSceneManager) : isEnableExit;

    /// <summary>
    /// Sets the floor up: NPCs (moved to posNPC, then initialised when this is the active map),
    /// event tiles (broken ones restored as broken), traps and rooms. Preview copies get an empty
    /// posNPC and are not the active map, so their NPCs are left as the prefab placed them.
    /// </summary>
    public void InitMap(MapManager manager, Vector3Int pos, bool[] isOpenTrap, bool[] isBrokenEventMass, List<Vector3Int> posNPC)
    {
        this.manager = manager;
        this.isOpenTrap = isOpenTrap;
        battleEncounter = null;

        npcs = new List<NPC>(GetComponentsInChildren<NPC>(true));
        Characters = new List<NPC>(npcs);
        for (int i = 0; i < posNPC.Count; i++)
        {
            if (posNPC[i].z >= 0 && posNPC[i].z < npcs.Count)
            {
                npcs[posNPC[i].z].SetPosition(new Vector3Int(posNPC[i].x, posNPC[i].y, 0));
            }
        }

        if (mapEventTileManager != null)
        {
            mapEventTileManager.InitTile(RPGSceneManager, this, isBrokenEventMass);
        }
        trapTile.InitTile(isOpenTrap, IsLoop, RPGSceneManager);
        inRoomTile.InitTile(pos);

        // InitNPC may remove an NPC through ActiveMap.DestroyNPC, so only the active map runs it.
        if (manager.ActiveMap == this)
        {
            for (int i = 0; i < npcs.Count; i++)
            {
                if (Characters.Contains(npcs[i]))
                {
                    npcs[i].InitNPC();
                }
            }
        }
    }

    public Mass GetMassData(Vector3Int pos)
    {
        pos = LoopPos(pos);

        Mass mass = new Mass();
        MapEventTile eventTile = mapEventTileManager != null ? mapEventTileManager.GetEventTile(pos) : null;
        // A broken (destroyed) event tile counts as none.
        mass.mapEventTile = eventTile != null ? eventTile : null;
        mass.character = GetCharacter(pos);
        mass.isDoor = TileAt(door, pos) != null;
        mass.trapFlagTile = trapTile.trapFlagTile.GetTile(pos);
        mass.trapTile = trapTile.trapTile.GetTile(pos);
        mass.trap = trapTile.GetTrap(mass.trapFlagTile);
        mass.noneObjTile = TileAt(noneObjects, pos);
        mass.battleTile = TileAt(battle, pos);
        mass.isNotEncount = TileAt(notEncount, pos) != null;

        bool isFloor = TileAt(wall, pos) == null && !mass.isDoor;
        mass.isMovable = isFloor
            && (mass.mapEventTile == null || mass.mapEventTile.IsMovable)
            && mass.character == null;
        // NPCs stay off event tiles, traps and the player.
        mass.isMovableNPC = isFloor
            && mass.mapEventTile == null
            && mass.trapFlagTile == null
            && mass.character == null
            && !IsPlayerPos(pos);
        return mass;
    }

    /// <summary>
    /// On a looping map every position is taken back into the 20 x 20 grid.
    /// </summary>
    internal Vector3Int LoopPos(Vector3Int pos)
    {
        if (IsLoop)
        {
            return new Vector3Int((pos.x % 20 + 20) % 20, (pos.y % 20 + 20) % 20, 0);
        }
        return new Vector3Int(pos.x, pos.y, 0);
    }

    private static TileBase TileAt(Tilemap tilemap, Vector3Int pos)
    {
        return tilemap != null ? tilemap.GetTile(pos) : null;
    }

    /// <summary>
    /// The visible NPC on the cell.
    /// </summary>
    private NPC GetCharacter(Vector3Int pos)
    {
        for (int i = 0; i < Characters.Count; i++)
        {
            NPC npc = Characters[i];
            if (npc == null || !npc.gameObject.activeSelf || npc.IsHide)
            {
                continue;
            }
            if (IsOn(npc, pos))
            {
                return npc;
            }
        }
        return null;
    }

    private bool IsPlayerPos(Vector3Int pos)
    {
        if (RPGSceneManager == null || RPGSceneManager.Player == null)
        {
            return false;
        }
        return IsOn(RPGSceneManager.Player, pos);
    }

    /// <summary>
    /// A character stands on its cell and, while walking, on the cell it walks to.
    /// </summary>
    private bool IsOn(CharacterBase character, Vector3Int pos)
    {
        return LoopPos(character.Pos) == pos || (character.IsMoving && LoopPos(character.TargetPosInt) == pos);
    }

    public void MoveNPC()
    {
        for (int i = 0; i < Characters.Count; i++)
        {
            if (Characters[i] != null && Characters[i].gameObject.activeInHierarchy)
            {
                Characters[i].MoveNPC();
            }
        }
    }

    public void DestroyNPC(NPC npc)
    {
        Characters.Remove(npc);
        Destroy(npc.gameObject);
    }

    public void PlayBGM()
    {
        AudioClip intro = introBGM;
        AudioClip loop = loopBGM;
        if (mapBGM != null)
        {
            intro = mapBGM.IntroBGM(RPGSceneManager);
            loop = mapBGM.LoopBGM(RPGSceneManager);
        }
        // No loop clip means silence here.
        if (loop == null)
        {
            AudioManager.DestroyBgm();
            return;
        }
        AudioManager.PlayBgm(loop, intro);
    }

    /// <summary>
    /// The enemies of the next battle: the battle tile's when OnBattleTile picked one, otherwise a
    /// random entry of encounters.
    /// </summary>
    public EncounterEnemies GetEncounter()
    {
        if (battleEncounter != null)
        {
            EncounterEnemies encounter = battleEncounter;
            battleEncounter = null;
            return encounter;
        }
        if (encounters.Count == 0)
        {
            return null;
        }
        return encounters[Random.Range(0, encounters.Count)];
    }

    public void OnBattleTile(Vector3Int pos)
    {
        battleEncounter = null;
        TileBase tile = TileAt(battle, pos);
        for (int i = 0; i < battleTiles.Count && i < battleEncounters.Count; i++)
        {
            if (tile != null && battleTiles[i] == tile)
            {
                battleEncounter = battleEncounters[i];
                break;
            }
        }
    }

    /// <summary>
    /// Hides a preview copy: nothing of it is drawn.
    /// </summary>
    public void SetHide()
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = false;
        }
    }

    /// <summary>
    /// プレイヤーが消えるのでマスクを上書き: puts a copy of objectMask over the elevator. The copy
    /// outlives this floor and MapManager.DestroyTileMapMask removes it after the ride.
    /// </summary>
    public void SetObjectMask()
    {
        if (objectMask == null)
        {
            return;
        }
        Vector3 pos = Elevator != null ? Elevator.transform.position : transform.position;
        manager.SetTileMapMask(Instantiate(objectMask, pos, Quaternion.identity, null));
    }

    /// <summary> 開いたドアはこの階にいる間は開いたまま </summary>
    internal void OpenDoorTile(Vector3Int pos)
    {
        if (door != null)
        {
            door.SetTile(pos, null);
        }
    }

    /// <summary> この階の罠の発見状態 </summary>
    internal bool[] IsOpenTrap => isOpenTrap;

    /// <summary>
    /// Positions of the NPCs still on the floor, with z the NPC's number at creation.
    /// </summary>
    internal List<Vector3Int> GetPosNPC()
    {
        List<Vector3Int> list = new List<Vector3Int>();
        for (int i = 0; i < npcs.Count; i++)
        {
            if (npcs[i] != null && Characters.Contains(npcs[i]))
            {
                list.Add(new Vector3Int(npcs[i].Pos.x, npcs[i].Pos.y, i));
            }
        }
        return list;
    }
}
