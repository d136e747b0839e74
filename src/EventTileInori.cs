/*
 * Breaks this tile open with a special command. It plays the large wall-attack animation and shows
 * a message. It then breaks the linked stair tile, records this tile as broken and sets
 * IsOpenFloor6Stair, so the stair is found open when the map is loaded again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileInori : MapEventTile
{
    [SerializeField] private MapEventTile stair;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // 攻撃ありの動きを分離
        yield return RPGSceneManager.MapManager.AttackWallLarge();

        // メッセージ表示、その後にタイル削除
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE10", Local.OTHER));

        // 子供の位置保存と削除
        stair.BreakTile();
        // The index is this tile's own PosNum; the stair's BreakTile records the stair's index
        // itself.
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;

        // イベント用の判定
        RPGSceneManager.EventFlag.IsOpenFloor6Stair = true;
        BreakTile();
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
