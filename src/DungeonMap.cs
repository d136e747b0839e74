/*
 * Runs the full-screen dungeon map in two modes. OpenMap and ViewMap both make a hidden copy of
 * every floor map with its saved trap and broken-event flags, show the panel, draw one floor
 * through LargeMap, and destroy the copies when input ends. OpenMap hands control to
 * DungeonMapMenu for cell picking and runs RightLeft beside it so floors can be flipped; ViewMap
 * only shows the player's coordinates and waits for cancel. ViewFloor is 1-based and selects the
 * copy and the save flags read by IsMapped, IsOpenTrap and Map.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class DungeonMap : MonoBehaviour
{
    [SerializeField] private RPGSceneManager RPGSceneManager;
    [SerializeField] private LargeMap largeMap;
    [SerializeField] private DungeonMapMenu DungeonMapMenu;
    [SerializeField] private TextMeshProUGUI mapName;
    [SerializeField] private TextMeshProUGUI description;
    [SerializeField] private GameObject rightLeft;
    public int ViewFloor;
    /// <summary>
    /// Holds the copies for the current viewing, indexed by floor minus one; it is empty outside
    /// OpenMap and ViewMap.
    /// </summary>
    private List<Map> Maps = new List<Map>();
    /// <summary>
    /// Kept empty and passed as the position list to every InitMap call.
    /// </summary>
    private List<Vector3Int> posDummy = new List<Vector3Int>();
    [SerializeField] private GameObject maskObj;

    public string Description
    {
        get { return description.text; }
        set { description.text = value; }
    }

    public bool[] IsMapped => RPGSceneManager.MapManager.MapSaveData.IsMapped[ViewFloor - 1];

    public bool[] IsOpenTrap => RPGSceneManager.MapManager.MapSaveData.IsOpenTrap[ViewFloor - 1];

    public Map Map => Maps[ViewFloor - 1];

    public int PosNum => DungeonMapMenu.PosNum; 

    public IEnumerator OpenMap(MapManager manager,bool isWarp=false)
    {
        AudioManager.PlayDecideSE();
        mapName.text = "";
        description.text = "";
        rightLeft.SetActive(false);
        Maps.Clear();
        for (int i = 0; i < manager.DungeonMaps.Count; i++)
        {
            var inst = Instantiate(manager.DungeonMaps[i]);
            // Each copy starts at the origin with this floor's saved trap and broken-event flags.
            inst.InitMap(manager, Vector3Int.zero, manager.MapSaveData.IsOpenTrap[i], manager.MapSaveData.IsBrokenEventMass[i], posDummy);
            RPGSceneManager.MapManager.UpdateTrapVisual(inst);
            inst.SetHide();
            Maps.Add(inst);
        }
        gameObject.SetActive(true);
        maskObj.SetActive(true);
        // The mask stays on for these two frames and is turned off only after the first floor is
        // drawn.
        yield return null;
        yield return null;

        DungeonMapMenu.IsWarp = isWarp;
        SetFloor(manager.Floor, RPGSceneManager.Player.IsEnableViewPos);
        // -1 means no cell has been chosen; it stays that way unless ChooseTile accepts a cell,
        // and TeleportMagic reads a negative value as a cancel.
        DungeonMapMenu.PosNum = -1;
        if (isWarp)
        {
            description.text = Localize.Get("MAP_SYSTEM_MESSAGE3", Local.OTHER);
        }

        // Floor flipping runs beside the menu and is stopped as soon as the menu coroutine
        // returns.
        var cor = RightLeft();
        StartCoroutine(cor);
        maskObj.SetActive(false);
        yield return DungeonMapMenu.OpenMenuCo();
        StopCoroutine(cor);
        for (int i = 0; i < Maps.Count; i++)
        {
            Destroy(Maps[i].gameObject);
        }
        Maps.Clear();
        // In warp mode no cancel sound plays on close, whether or not a cell was chosen.
        if (!isWarp)
        {
            AudioManager.PlayCancelSE();
        }

        gameObject.SetActive(false);
    }

    public IEnumerator ViewMap(MapManager manager, Player player)
    {
        mapName.text = "";
        string y = StringWidthConverter.ConvertToFullWidth(player.Pos.y.ToString());
        string x = StringWidthConverter.ConvertToFullWidth(player.Pos.x.ToString());
        // Rows above 30 hide both coordinates behind a full-width question mark.
        if(player.Pos.y > 30)
        {
            y = "？";
            x = "？";
        }
        description.text = Localize.Get("MAP_SYSTEM_MESSAGE4", Local.OTHER).Replace("{north}", y).Replace("{east}",x);
        rightLeft.SetActive(false);
        Maps.Clear();
        for (int i = 0; i < manager.DungeonMaps.Count; i++)
        {
            var inst = Instantiate(manager.DungeonMaps[i]);
            inst.InitMap(manager, Vector3Int.zero, manager.MapSaveData.IsOpenTrap[i], manager.MapSaveData.IsBrokenEventMass[i], posDummy);
            RPGSceneManager.MapManager.UpdateTrapVisual(inst);
            inst.SetHide();
            Maps.Add(inst);
        }
        gameObject.SetActive(true);
        maskObj.SetActive(true);
        yield return null;
        yield return null;

        SetFloor(manager.Floor, true);
        maskObj.SetActive(false);
        while (true)
        {
            if (PlayerInputManager.IsInputEnable && PlayerInputManager.CancelTriggered)
            {
                break;
            }
            yield return null;
        }

        for (int i = 0; i < Maps.Count; i++)
        {
            Destroy(Maps[i].gameObject);
        }
        Maps.Clear();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Polls left and right input each frame while OpenMap's menu is open and steps the viewed
    /// floor with wrap-around. With one floor or none it hides the arrows and ends at once. After a
    /// press it yields twice before polling again.
    /// </summary>
    private IEnumerator RightLeft()
    {
        if (Maps.Count <= 1)
        {
            rightLeft.SetActive(false);
            yield break;
        }

        rightLeft.SetActive(true);
        while (true)
        {
            if (PlayerInputManager.RightTriggered)
            {
                AudioManager.PlayDecideSE();
                SetFloor(ViewFloor + 1, RPGSceneManager.Player.IsEnableViewPos);
                DungeonMapMenu.MenuUpdate();
                yield return null;
            }
            else if (PlayerInputManager.LeftTriggered)
            {
                AudioManager.PlayDecideSE();
                SetFloor(ViewFloor - 1, RPGSceneManager.Player.IsEnableViewPos);
                DungeonMapMenu.MenuUpdate();
                yield return null;
            }
            yield return null;

        }
    }

    /// <summary>
    /// Out-of-range floors wrap: 0 becomes FloorMax and FloorMax + 1 becomes 1, so with 3 floors,
    /// pressing left on floor 1 shows floor 3.
    /// </summary>
    public void SetFloor(int floor, bool enbleViewPos)
    {
        if (floor < 1)
        {
            ViewFloor = RPGSceneManager.MapManager.FloorMax;
        }
        else if (floor > RPGSceneManager.MapManager.FloorMax)
        {
            ViewFloor = 1;
        }
        else
        {
            ViewFloor = floor;
        }

        // The player marker is drawn only when it is allowed and the viewed floor is the floor the
        // player is on.
        bool f = enbleViewPos && ViewFloor == RPGSceneManager.MapManager.Floor;
        largeMap.UpdateMiniMap(Map, IsMapped, IsOpenTrap, f, RPGSceneManager.Player.Pos);
        mapName.text = Map.MapName + "　" + StringWidthConverter.ConvertToFullWidth(ViewFloor.ToString() + "F");
    }

    void Start()
    {
        posDummy.Clear();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
