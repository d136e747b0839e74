/*
 * Plays the ending when the player steps on this tile. In trial or early-access builds it only
 * shows a message and leaves the dungeon. Otherwise it stops the music, runs a white flash while a
 * map effect plays alongside, grants an achievement and plays the ending movie. It then waits for
 * decide, cancel or skip, sets the clear flag, heals the party and flags the scene as ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileEnding : MapEventTile
{
    [SerializeField] private AudioClip se;

    private UnityEngine.InputSystem.InputControl inputControl;

    public override IEnumerator OnTile(Player player = null)
    {
        // 体験版と先行体験版では表示モードに移動
        if (GameManager.IsEarlyAccess || GameManager.IsTrial)
        {
            RPGSceneManager.Player.StopAnimation();
            yield return RPGSceneManager.MessageWindow.ShowMessage("エンディングは　せいひんばんまで　おまちください");
            RPGSceneManager.InDungeon = false;
            yield return null;
            yield break;
        }

        RPGSceneManager.Player.StopAnimation();
        AudioManager.DestroyBgm();
        yield return RPGSceneManager.MessageWindow.ShowMessage("！");
        yield return new WaitForSeconds(3);

        // The sound, the map effect and the flash overlap. The map effect is started as a separate
        // coroutine and is not awaited; only the flash is.
        AudioManager.PlaySE(se);
        // 光るキューブ
        StartCoroutine(RPGSceneManager.MapManager.ExiciteMap(100));
        // ホワイトアウト
        yield return RPGSceneManager.Flash.FlashEnding(Color.white, RPGSceneManager.Player);

        // トロフィー
        AchievementManager.SetAchievement("ACHIEVEMENT_12");

        // エンディングムービー
        yield return RPGSceneManager.Ending.PlayEndingMovie();

        // 再生終了で次へを押すとエンディングが終了する

        // 入力を判定
        do
        {
            // Polls once per frame after the movie returns. The do form always waits at least one
            // frame before testing decide, cancel or skip.
            yield return null;
        } while (!PlayerInputManager.DecideTriggered
        && !PlayerInputManager.CancelTriggered
        && !RPGSceneManager.Ending.IsSkip);
        
        // 各種セーブデータを更新
        RPGSceneManager.EventFlag.IsClear = true;
        // HPとMPを回復
        RPGSceneManager.BattleManager.CureParty();

        // ゲーム終了処理
        RPGSceneManager.InDungeon = false;
        // IsEnding is raised after InDungeon is cleared and the save flags and party healing are
        // done.
        RPGSceneManager.IsEnding = true;
        yield return null;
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
        yield return null;
    }
}
