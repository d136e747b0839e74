/*
 * Runs the floor-10 event. Stepping on the tile before the event is cleared shows messages and
 * pushes the player two tiles down. The first special command used on it runs the scene: music
 * stops, flashes and messages play, and the curse is removed. The old sword is then replaced by
 * swordNew, which is equipped through ItemsAdd and taken back out of the inventory. After an
 * achievement and a short walk at speed 3, closing messages play and the speed is reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileFloor10 : MapEventTile
{
    [SerializeField] private List<string> messages;
    [SerializeField] private List<string> messagesEvent;
    [SerializeField] private Item swordOld;
    [SerializeField] private Weapon swordNew;
    [SerializeField] private AudioClip se;
    [SerializeField] private AudioClip seYuki;

    public override IEnumerator OnTile(Player player = null)
    {
        // 何かの操作で何もせずに10階から出てしまった場合は一応前に押し出す
        if (!RPGSceneManager.EventFlag.IsClearFloor10Event)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", messages);
            // Two single-tile moves downward carry the player two tiles away from this tile.
            yield return RPGSceneManager.Player.MovePlayerNoEventCo(Vector3Int.down);
            yield return RPGSceneManager.Player.MovePlayerNoEventCo(Vector3Int.down);
            RPGSceneManager.Player.StopAnimation();
        }
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // クリア済みなら処理しない
        if (RPGSceneManager.EventFlag.IsClearFloor10Event)
        {
            yield break;
        }

        // フラグON
        RPGSceneManager.EventFlag.IsClearFloor10Event = true;

        // The flag is already set before this first wait, so another command during the scene
        // stops at the check above.
        AudioManager.DestroyBgm();
        yield return new WaitForSeconds(3);

        // ゆ雪のSE
        AudioManager.PlaySE(seYuki);
        yield return RPGSceneManager.Flash.FlashMagic(default, RPGSceneManager.Player);

        // The name is read once and used for both messages.
        string cName = RPGSceneManager.BattleManager.MainCharacterName;
        // 状態異常回復のメッセージ
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE37", Local.OTHER).Replace("{name}", cName), null, false);

        yield return new WaitForSeconds(1.0f);

        // 状態異常回復SE
        AudioManager.PlaySE(se);
        yield return RPGSceneManager.Flash.FlashOne(RPGSceneManager.Player);

        yield return new WaitForSeconds(2.0f);

        // 呪い解除のメッセージ
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE38", Local.OTHER).Replace("{name}", cName), null, false);

        yield return new WaitForSeconds(1.0f);

        // プレイヤーのキャラに付与されている呪いを解除
        // 装備の取り外しとステータス再計算
        RPGSceneManager.BattleManager.MainCharacter.CureCurse();

        // インベントリに武器を追加
        // ついでに剣を外す
        if (RPGSceneManager.BattleManager.MainCharacter.BattleParameter.AttackWeapon != null)
        {
            // The currently equipped weapon, if any, goes back into Items before swordOld is
            // removed from Items.
            RPGSceneManager.BattleManager.Items.Add(RPGSceneManager.BattleManager.MainCharacter.BattleParameter.AttackWeapon);
        }
        RPGSceneManager.BattleManager.Items.Remove(swordOld);

        // The weapon is assigned directly here. The ItemsAdd call below then equips swordNew
        // again, and the Remove after it keeps it out of the inventory.
        RPGSceneManager.BattleManager.MainCharacter.BattleParameter.AttackWeapon = swordNew;
        
        // 歩く速さを変更
        RPGSceneManager.Player.SetSpeed(3f);

        // BGM再生
        RPGSceneManager.ActiveMap.PlayBGM();

        // 雪影を交換し再度装備させる
        // ここでIsEquipAttackなどを決めてもらう
        RPGSceneManager.BattleManager.ItemsAdd(swordNew, true);
        // 雪影は持たない
        RPGSceneManager.BattleManager.Items.Remove(swordNew);

        // トロフィー解除
        AchievementManager.SetAchievement("ACHIEVEMENT_8");

        // 一歩進んで一歩下がる演出
        yield return new WaitForSeconds(1.5f);
        // Two separate one-tile steps upward, with a 3 s pause between them, each followed by
        // stopping the animation.
        yield return RPGSceneManager.Player.MovePlayerNoEventCo(Vector3Int.up);
        RPGSceneManager.Player.StopAnimation();
        yield return new WaitForSeconds(3);
        yield return RPGSceneManager.Player.MovePlayerNoEventCo(Vector3Int.up);
        RPGSceneManager.Player.StopAnimation();

        yield return new WaitForSeconds(1);
        // 部長たちのメッセージを表示
        yield return RPGSceneManager.MessageWindow.ShowMessage("", messagesEvent);
        // 速さを戻す
        RPGSceneManager.Player.ResetSpeed();

        yield break;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
