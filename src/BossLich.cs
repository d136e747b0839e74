/*
 * A boss that copies each step the player takes, keeping its cell position inside a 20-by-20
 * range, and that hands out a configured item. PlayerMovingEvent receives the player's step, wraps
 * Pos, checks the destination cell and starts MoveBossCo, which slides one cell and wraps again.
 * The thief command gives the item if it is not yet held. The priest and paladin commands play a
 * blink sequence, run BeatBossCo for the reward and the floor-8 flag, and then have the active map
 * remove this NPC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossLich : Boss
{
    [SerializeField] private Item item;
    [SerializeField] private SpecialCommand thiefCommand;
    [SerializeField] private SpecialCommand priestCommand;
    [SerializeField] private SpecialCommand paladinCommand;

    public override void InitNPC()
    {
        base.InitNPC();
        SetDirection(Vector3Int.down);
        //フロア８のリッチ参照
        if (!RPGSceneManager.EventFlag.IsBeatBossFloor8)
        {
            SetDirection(Vector3Int.down);
        }
    }

    public override void PlayerMovingEvent(Vector3Int dir)
    {
        // The boss mirrors the player's direction instead of choosing its own. Wrapping runs
        // before the cell lookup. For example, Pos.x 20 becomes 0 and Pos.x -1 becomes 19.
        PlayerDirection = dir;
        directionBuf = dir;
        //20マス以上端に寄ると反対方面に移動
        if (Pos.x >= 20)
        {
            Pos += Vector3Int.left * 20;
        }
        if (Pos.x < 0)
        {
            Pos += Vector3Int.right * 20;
        }
        if (Pos.y >= 20)
        {
            Pos += Vector3Int.down * 20;
        }
        if (Pos.y < 0)
        {
            Pos += Vector3Int.up * 20;
        }

        //プレイヤーに合わせて移動
        massData = RPGSceneManager.ActiveMap.GetMassData(Pos + dir);
        //移動先のマスが移動可能か
        if (massData.isMovable)
        {
            StartCoroutine(MoveBossCo(dir));
        }
    }

    /// <summary>
    /// リッチの移動コルーチン。位置制御なし
    /// </summary>
    /// <returns></returns>
    IEnumerator MoveBossCo(Vector3Int dir)
    {

        // The boss moves at speed units per second until it is within one frame's travel of the
        // target, then snaps onto it. Unlike MoveCo, this changes neither the animation nor the
        // camera, and it never sets isMoving.
        targetPos = PosFloat + dir;
        while (true)
        {
            if ((targetPos - PosFloat).magnitude < speed * Time.deltaTime)
            {
                PosFloat = targetPos;
                TargetPosIntOld = TargetPosInt;
                break;
            }
            PosFloat += (Vector3)dir * speed * Time.deltaTime;
            yield return null;
        }

        //20マス以上端に寄ると反対方面に移動
        if (Pos.x >= 20)
        {
            Pos += Vector3Int.left * 20;
        }
        if (Pos.x < 0)
        {
            Pos += Vector3Int.right * 20;
        }
        if (Pos.y >= 20)
        {
            Pos += Vector3Int.down * 20;
        }
        if (Pos.y < 0)
        {
            Pos += Vector3Int.up * 20;
        }

    }

    protected override IEnumerator BeatBossCo()
    {
        Debug.Log("beat");
        if (!RPGSceneManager.BattleManager.Items.Contains(item))
        {
            yield return new WaitForSeconds(0.2f);
            yield return RPGSceneManager.MessageWindow.ShowMessageSE2(Localize.Get("ENENT_MESSAGE16", Local.OTHER).Replace("{item}", item.NameItem), null);
            RPGSceneManager.BattleManager.ItemsAdd(item, true);
            AchievementManager.SetAchievement("ACHIEVEMENT_6");
        }
        RPGSceneManager.EventFlag.IsBeatBossFloor8 = true;
    }

    public override IEnumerator UseCommandNPC(SpecialCommand command)
    {
        if (command == thiefCommand)
        {
            if (RPGSceneManager.BattleManager.Items.Contains(item))
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("BATTLE_PARTY_ACTION7", Local.OTHER), null, true, false);
            }
            else
            {
                yield return RPGSceneManager.MessageWindow.ShowMessageSE2(Localize.Get("BATTLE_PARTY_ACTION6", Local.OTHER).Replace("{item}", item.NameItem), null);
                RPGSceneManager.BattleManager.ItemsAdd(item, true);
                AchievementManager.SetAchievement("ACHIEVEMENT_6");
            }
        }
        //僧侶・聖騎士の特技でリッチを倒す
        else if (command == priestCommand || command == paladinCommand)
        {
            // The boss blinks three times slowly, hidden for 0.05 s and shown for 0.2 s. It then
            // blinks ten times quickly, 0.05 s each way, and ends hidden.
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < 3; i++)
            {
                SetActiveChild(false);
                yield return new WaitForSeconds(0.05f);
                SetActiveChild(true);
                yield return new WaitForSeconds(0.2f);
            }
            for (int i = 0; i < 10; i++)
            {
                SetActiveChild(false);
                yield return new WaitForSeconds(0.05f);
                SetActiveChild(true);
                yield return new WaitForSeconds(0.05f);
            }
            SetActiveChild(false);
            // BeatBossCo finishes before DestroyNPC, so the reward message and the floor flag are
            // handled while this object still exists.
            yield return BeatBossCo();
            RPGSceneManager.ActiveMap.DestroyNPC(this);
        }
        yield break;
    }
}
