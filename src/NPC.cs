/*
 * A map character that wanders at random or reacts to the player by talking, by a one-on-one
 * battle after a tackle, and by special commands. The roll in MoveNPC scales with frame time, so
 * calling it once per frame gives about one move chance per second. Steps go through MoveCo, with
 * isMovableNPC deciding which cells are allowed. TackleCo and InspectNPC act only when
 * TargetPosIntOld equals TargetPosInt, which is between steps. A won battle ends in
 * BeatAdventureCo, which blinks the sprite and leaves it hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPC : CharacterBase
{
    /// <summary> 動かないNPC </summary>
    [SerializeField] bool stop;
    [TextArea(6, 8)]
    public List<string> Messages = new List<string>();
    public List<Item> Items = new List<Item>();
    public bool IsStolen;
    public bool IsNotHuman;

    /// <summary> 話しかけたとき空なら通常NPC　入っていたら戦闘 </summary>
    public EncounterEnemies encounterAdventure;

    /// <summary> 冒険者との戦闘中のBGM Introが入っていない場合はエンカウント地のBGM再生を継続 </summary>
    [SerializeField] AudioClip bgmIntroEncounterAdventure;
    /// <summary> 冒険者との戦闘中のBGM ループ部分が入っていない場合はエンカウント地のBGM再生を継続 </summary>
    [SerializeField] AudioClip bgmLoopEncounterAdventure;

    /// <summary> 突撃したときに言われるメッセージ </summary>
    [SerializeField] string tackeMessage = "ENENT_MESSAGE138";

    /// <summary> このキャラに使える特技・呪文 </summary>
    [SerializeField] protected List<SpecialCommand> enableCommands = new List<SpecialCommand>();

    public virtual void InitNPC()
    {
        SetImage();
        // Re-applying the current Pos snaps the NPC to its cell and syncs the step fields, so a
        // freshly placed NPC counts as standing still.
        SetPosition(Pos);
    }

    public IEnumerator MoveNpcForceCo(Vector3Int dir)
    {
        yield return MoveCo(dir);
    }

    /// <summary>
    /// Unlike MoveCo, this step skips every cell, door and isMoving check, so it passes through
    /// blocked cells. Its SetCamera call returns early unless isPlayer is set.
    /// </summary>
    public IEnumerator MoveNpcSurinukeCo(Vector3Int direction)
    {
        PlayerDirection = direction;
        MoveAnime(PlayerDirection);
        targetPos = PosFloat + direction;
        while (true)
        {
            if ((targetPos - PosFloat).magnitude < speed * Time.deltaTime)
            {
                PosFloat = targetPos;
                TargetPosIntOld = TargetPosInt;
                SetCamera();
                break;
            }
            PosFloat += (Vector3)direction * speed * Time.deltaTime;
            yield return null;
        }
        StopAnime(PlayerDirection);
    }

    /// <summary>
    /// 向いている方向を変える
    /// </summary>
    /// <param name="direction"></param>
    public void SetDirection(Vector3Int direction)
    {
        PlayerDirection = direction;
        StopAnime(PlayerDirection);
    }

    protected override bool IsMovable(Map.Mass mass)
    {
        return mass.isMovableNPC;
    }

    /// <summary>
    /// NPCの移動処理
    /// </summary>
    public void MoveNPC()
    {
        //動かないフラグ
        if (stop)
        {
            return;
        }
        if (IsHide)
        {
            return;
        }
        if (IsMoving)
        {
            return;
        }

        //移動量を乱数で決める
        //update毎秒に対してランダムで方向を決めている
        if (UnityEngine.Random.Range(0, (int)(1 / Time.deltaTime)) == 0)
        {
            Vector3Int vec3Int = Vector3Int.zero;
            // Values 4 to 7 keep the current facing, so half the rolls walk straight on and each
            // of the four directions gets one roll in eight.
            switch (UnityEngine.Random.Range(0, 8))
            {
                case 0:
                    vec3Int = Vector3Int.up;
                    break;
                case 1:
                    vec3Int = Vector3Int.down;
                    break;
                case 2:
                    vec3Int = Vector3Int.left;
                    break;
                case 3:
                    vec3Int = Vector3Int.right;
                    break;
                default:
                    vec3Int = PlayerDirection;
                    break;
            }

            //移動先が移動可能 井戸の上などには行かないように進入可能を調べる
            massData = RPGSceneManager.ActiveMap.GetMassData(Pos + vec3Int);
            // A blocked cell straight ahead only refreshes the standing pose. A blocked cell to
            // the side still goes to MoveCo, where it costs a turn.
            if (!massData.isMovableNPC && vec3Int == PlayerDirection)
            {
                //移動不可能で前を向いていたら、止まるアニメーション
                StopAnime(PlayerDirection);
                return;
            }

            // 移動中でなければ、移動コルチン呼んで移動
            if (!IsMoving)
            {
                StartCoroutine(MoveCo(vec3Int));
            }
        }
        //移動しない乱数の場合
        else
        {
            if (!IsMoving)
            {
                //移動停止したらここに入る。プレイヤーの向きを変え、止まるアニメーションを再生する
                StopAnime(PlayerDirection);
            }
        }
    }

    /// <summary>
    /// 冒険者との不意打ち戦闘
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator TackleCo(string noEncountMessage)
    {
        //冒険者との戦闘の突撃処理
        //前回のフレームの位置と現在のフレームの位置が同じ（移動中でない）なら戦闘
        if (TargetPosIntOld == TargetPosInt)
        {
            //戦わない場合
            if (encounterAdventure == null)
            {
                //戦わず会話
                if (noEncountMessage != "")
                {
                    yield return RPGSceneManager.MessageWindow.ShowMessage(noEncountMessage, null, true, false);
                }

            }
            else
            {
                //戦う場合
                yield return BattleNPCCo();
            }
        }
    }

    /// <summary>
    /// 冒険者と一騎打ちの処理
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator BattleNPCCo()
    {
        if (encounterAdventure == null)
        {
            yield break;
        }
        yield return RPGSceneManager.MapManager.AttackWall(RPGSceneManager.Player.Pos);
        // The NPC faces the player by subtracting their cells, which gives a unit vector when the
        // two are adjacent.
        PlayerDirection = RPGSceneManager.Player.Pos - Pos;
        StopAnime(PlayerDirection);
        //冒険者から言われるメッセージ
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get(tackeMessage, Local.OTHER), null, true, false);
        //敵の名前からＡ～Ｅを除いた戦闘のタイトル
        string titleMessage = encounterAdventure.EnemyGroups[0].Enemy.Name.Replace("Ａ", "").Replace("Ｂ", "").Replace("Ｃ", "").Replace("Ｄ", "").Replace("Ｅ", "");
        //実績解除
        AchievementManager.SetAchievement("ACHIEVEMENT_20");
        //エンカウント
        yield return RPGSceneManager.BattleSystem.EncountEnemy(encounterAdventure, false, false, bgmIntroEncounterAdventure, bgmLoopEncounterAdventure, titleMessage);
        //ゼンメツした場合は即終了
        if (RPGSceneManager.BattleManager.IsZenmetsu)
        {
            RPGSceneManager.InDungeon = false;
            yield break;
        }
        //逃げた場合会話せず終了
        if (RPGSceneManager.BattleSystem.IsRun)
        {
            RPGSceneManager.SubMenu.ResetSubMenu();
            //フィールドの曲再生
            RPGSceneManager.MapManager.ActiveMap.PlayBGM();
            yield break;
        }

        RPGSceneManager.SubMenu.ResetSubMenu();
        //フィールドの曲再生
        RPGSceneManager.MapManager.ActiveMap.PlayBGM();
        yield return BeatAdventureCo();
    }

    protected virtual IEnumerator BeatAdventureCo()
    {
        yield return new WaitForSeconds(0.5f);
        //点滅
        for (int i = 0; i < 3; i++)
        {
            IsHide = true;
            yield return new WaitForSeconds(0.05f);
            IsHide = false;
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < 10; i++)
        {
            IsHide = true;
            yield return new WaitForSeconds(0.05f);
            IsHide = false;
            yield return new WaitForSeconds(0.05f);
        }
        IsHide = true;
    }

    /// <summary>
    /// NPCを調べるコルーチン
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator InspectNPC()
    {
        if (IsHide)
        {
            yield break;
        }
        //前回のフレームの位置と現在のフレームの位置が違う（移動中）なら何もしない
        if (TargetPosIntOld != TargetPosInt)
        {
            yield break;
        }

        // The NPC turns toward the player before talking, using the same cell difference as in
        // BattleNPCCo.
        PlayerDirection = RPGSceneManager.Player.Pos - Pos;
        StopAnime(PlayerDirection);

        //通常の会話
        yield return TalkNPC();
    }

    /// <summary> プレイヤーがこのキャラに向かって移動したときのイベント </summary>
    public virtual void PlayerMovingEvent(Vector3Int dir)
    {

    }

    /// <summary>
    /// 調べられたとき読み上げるメッセージ
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator TalkNPC()
    {
        // A single empty message marks a silent NPC. An empty list still goes to ShowMessage.
        if (Messages.Count == 1 && Messages[0] == "")
        {
            yield break;
        }
        yield return RPGSceneManager.MessageWindow.ShowMessage("", Messages, true, false);
    }

    public bool IsEnableUseCommand(SpecialCommand command)
    {
        // A membership test against the list of commands set in the inspector for this NPC.
        return enableCommands.Contains(command);
    }

    /// <summary> 
    /// 特技を使われたり呪文を使われたりしたときのイベント メッセージウインドウで選択しPlayerクラスから呼び出される 
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    public virtual IEnumerator UseCommandNPC(SpecialCommand command)
    {
        // The base NPC ignores every command. The dragon and lich bosses override this to react to
        // specific commands.
        yield break;
    }
}
