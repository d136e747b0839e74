/*
 * Gives the armor item once, through a special command. If HasBraveArmor is false, it shows two
 * messages naming the item, adds the item, sets the flag and grants an achievement. Inspecting and
 * stepping on the tile have no effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileHeroAmor : MapEventTile
{
    [SerializeField] private Item item;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // 既に入手してなければ処理
        if (!RPGSceneManager.EventFlag.HasBraveArmor)
        {
            // メッセージ表示
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE97", Local.OTHER).Replace("{item}", item.NameItem));
            // 仕舞ったメッセージ
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE16", Local.OTHER).Replace("{item}", item.NameItem));

            // アイテム入手
            RPGSceneManager.BattleManager.ItemsAdd(item, true);
            // Setting this flag makes any later command on the tile do nothing.
            RPGSceneManager.EventFlag.HasBraveArmor = true;

            // トロフィー解除
            AchievementManager.SetAchievement("ACHIEVEMENT_10");
        }
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield break;
    }

}
