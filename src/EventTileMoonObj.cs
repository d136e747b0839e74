/*
 * Checks the inventory for `item` when the tile is inspected. With the item, it shows a message,
 * flashes, waits 1 s, blinks the object, hides it and records the break. Without the item, it only
 * shows a hint message. Stepping on it, commands and magic have no effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileMoonObj : MapEventTile
{
    [SerializeField] private Item item;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        if (RPGSceneManager.BattleManager.Items.Contains(item))
        {
            // メッセージ表示
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE50", Local.OTHER).Replace("{item}", item.NameItem));
            // 光る月の暗部
            yield return RPGSceneManager.Flash.FlashMagic(default, RPGSceneManager.Player, true);
            yield return new WaitForSeconds(1);

            // ここから下はビビビのマネ
            for (int i = 0; i < 3; ++i)
            {
                gameObject.SetActive(false);
                yield return new WaitForSeconds(0.05f);
                gameObject.SetActive(true);
                yield return new WaitForSeconds(0.2f);
            }
            for (int i = 0; i < 10; ++i)
            {
                gameObject.SetActive(false);
                yield return new WaitForSeconds(0.05f);
                gameObject.SetActive(true);
                yield return new WaitForSeconds(0.05f);
            }
            // The object stays inactive before the break is recorded.
            gameObject.SetActive(false);

            // 子供のタイルを削除
            RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
            BreakTile();
            yield return null;
        }
        else
        {
            // メッセージ表示
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE49", Local.OTHER));
        }
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // アイテムで代用するので調査以外では反応しない
        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }

}
