/*
 * Provides a stair that stays hidden until opened. Init opens it if the floor-6 flag is set or its
 * position is recorded as broken. When open, it shows its sprite, uses the real map tiles instead
 * of the dummies and returns a description. BreakTile, called from the linked tile, opens it and
 * writes both records. Stepping on an open stair goes up or down through the map manager, except
 * that in a trial build going up at or past FloorNumTrial is refused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileInoriStair : MapEventTile
{
    [SerializeField] private TileBase miniMapTileDummy;
    [SerializeField] private TileBase largeMapTileDummy;
    [SerializeField] private Sprite sprite;

    private bool isOpen;

    [SerializeField] private bool isUp;

    /// <summary>
    /// 調査時に表示する説明文
    /// </summary>
    public override string Description
    {
        get
        {
            // A closed stair returns an empty description, and an open one returns the up or down
            // text.
            if (isOpen)
            {
                if (isUp) { return Localize.Get("MAP_EVENT_DESC03", Local.OTHER); }
                else { return Localize.Get("MAP_EVENT_DESC02", Local.OTHER); }
            }
            else return "";
        }
    }

    /// <summary>
    /// ヘルプマップでの表示タイルを変更するための参照
    /// </summary>
    public override TileBase MiniMapTile
    {
        // The dummy tiles keep the stair hidden on the mini map and large map until it is opened.
        get { return isOpen ? miniMapTile : miniMapTileDummy; }
    }

    public override TileBase LargeMapTile
    {
        get { return isOpen ? largeMapTile : largeMapTileDummy; }
    }

    public override void Init(RPGSceneManager manager, Map map)
    {
        base.Init(manager, map);

        // Either record is enough to open the stair. The flag is then set, so both records agree
        // from here on.
        isOpen = RPGSceneManager.EventFlag.IsOpenFloor6Stair || RPGSceneManager.MapManager.IsBrokenEventMass[PosNum];

        if (isOpen)
        {
            // 途中でマップ移動したり他のタイルで判定してもいいように
            RPGSceneManager.EventFlag.IsOpenFloor6Stair = true;
            SpriteRenderer.sprite = sprite;
        }
        else
        {
            // A null sprite keeps the closed stair invisible.
            SpriteRenderer.sprite = null;
        }
    }

    public override void BreakTile()
    {
        isOpen = true;
        // 他のタイルから確認できるように
        RPGSceneManager.EventFlag.IsOpenFloor6Stair = true;
        // Both records are written so that Init on a later load finds the stair open.
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;

        SpriteRenderer.sprite = sprite;
    }

    public override IEnumerator OnTile(Player player = null)
    {
        RPGSceneManager.Player.StopAnimation();

        // 開いているなら次の階層に行く演出後移動する
        if (isOpen)
        {
            if (GameManager.IsTrial)
            {
                // 制限階層を超えるなら進めない
                if (RPGSceneManager.MapManager.Floor >= GameManager.FloorNumTrial && isUp)
                {
                    // With a limit of 5, trying to go up on floor 5 or higher ends here and
                    // InDungeon is cleared. Going down is always allowed.
                    yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("TRIAL_MESSAGE01", Local.OTHER));
                    RPGSceneManager.InDungeon = false;
                }
                else if (isUp)
                {
                    yield return RPGSceneManager.MapManager.UpStair();
                }
                else
                {
                    yield return RPGSceneManager.MapManager.DownStair();
                }
            }
            else
            {
                // Outside the trial, the stair moves in its set direction with no floor limit.
                if (isUp)
                {
                    yield return RPGSceneManager.MapManager.UpStair();
                }
                else
                {
                    yield return RPGSceneManager.MapManager.DownStair();
                }
            }
        }
        else
        {
            yield break;
        }
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield break;
    }
}
