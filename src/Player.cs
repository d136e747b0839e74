/*
 * Runs the player's grid movement and everything that happens after each step. MoveEvent wraps the
 * position on looping maps and reads the tile under the player and the tile ahead. It then updates
 * the room state and calls MoveEventMain, which resolves the step in a fixed order: an event tile
 * or a trap tile ends the step early; otherwise poison damage, healing and an encounter roll
 * follow. Encount and EncountForce both start a battle through BattleSystem, then clear InDungeon
 * on a wipeout or restore the submenu and map music. SetStartPos resets the three step counters,
 * which all the step logic shares.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Player : CharacterBase
{
    //移動カウント
    private int countMove;

    /// <summary>
    /// Steps since the last battle. MoveEventMain compares it against a random threshold and resets
    /// it to 0 whenever Encount was called, even if Encount then returned without a battle.
    /// </summary>
    private int countMoveBattle;

    /// <summary>
    /// Remaining steps of the lost state, set by Mayoke. While it is above 0 the encounter
    /// threshold's upper bound is 350 instead of 110. MoveEvent lowers it by one per step.
    /// </summary>
    private int countMayoke;

    // 敵と遭遇するかどうか
    [SerializeField]
    private bool isNotEncount;

    //スタート地点
    [SerializeField]
    private Vector3Int startPos;

    public Vector3Int StartPos { get { return startPos; } }

    //階層
    public int Floor { get { return (int)transform.position.z; } }

    //座標＆階層
    public Vector3Int PosFloor
    {
        get
        {
            // x and y come from the grid position; the floor is transform z truncated to int.
            return new Vector3Int(Pos.x, Pos.y, Floor);
        }
    }

    public int LayerID
    {
        // Sorting layer of the FieldFrontA renderer.
        get { return FieldFrontA.sortingLayerID; }
    }

    public bool IsEnableViewPos
    {
        get { return RPGSceneManager.BattleManager.IsEnableViewPos; }
    }


    /// <summary>
    /// isPlayer is set and the counters are cleared before base.Start runs.
    /// </summary>
    protected override void Start()
    {
        countMove = 0;
        countMoveBattle = 0;
        countMayoke = 0;
        isPlayer = true;

        base.Start();
    }

    /// <summary>
    /// スピードを設定する
    /// </summary>
    /// <param name="s"></param>
    public void SetSpeed(float s)
    {
        speed = s;
    }

    /// <summary>
    /// スピードをデフォルトに戻す
    /// </summary>
    public void ResetSpeed()
    {
        // speed scales Time.deltaTime in the movement loops, so this is 7 tiles per second.
        speed = 7.0f;
    }

    /// <summary>
    /// 初期位置に戻す
    /// </summary>
    public void SetStartPos()
    {
        SetPosition(StartPos);
        // Facing (0,1,0) is applied and the idle pose is shown in that direction. Clearing the
        // counters stops a lost state or encounter progress from carrying over.
        PlayerDirection = new Vector3Int(0, 1, 0);
        StopAnime(PlayerDirection);
        countMove = 0;
        countMoveBattle = 0;
        countMayoke = 0;
    }

    /// <summary>
    /// 下側にいるか
    /// </summary>
    public bool LowerPlayer
    {
        get
        {
            // Within each 16-row band the result is true for the upper half. For example, y=8
            // gives 16%16=0, which is true; y=7 gives 15, which is false; y=15 gives 23%16=7,
            // which is true.
            if ((Pos.y + 8) % 16 < 8)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 強制移動させる
    /// </summary>
    /// <param name="pos"></param>
    public void MovePlayer(Vector3Int pos)
    {
        // Starts MoveCo without waiting for it; MovePlayerCo is the waitable form of the same
        // call.
        StartCoroutine(MoveCo(pos));
    }

    /// <summary>
    /// 強制移動
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public IEnumerator MovePlayerCo(Vector3Int dir)
    {
        yield return MoveCo(dir);
    }

    /// <summary>
    /// イベント無しで強制移動
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public IEnumerator MovePlayerNoEventCo(Vector3Int dir)
    {
        // Sets facing and the direction buffer, starts the walk animation and notifies map
        // characters through MovingEvent. It then slides PosFloat one tile. This method itself
        // never calls MoveEvent, so no tile, poison or encounter logic runs.
        PlayerDirection = dir;
        directionBuf = dir;
        MoveAnime(PlayerDirection);

        MovingEvent(PlayerDirection);

        targetPos = PosFloat + dir;

        while (true)
        {
            // Snaps to the target once the remaining distance is less than one frame's step. At
            // speed 7 and 1/60 s per frame a step is about 0.117, so a one-tile move takes 8 full
            // steps and a snap on the 9th frame. Copying TargetPosInt into TargetPosIntOld marks
            // the move as finished.
            if ((targetPos - PosFloat).magnitude < speed * Time.deltaTime)
            {
                PosFloat = targetPos;
                TargetPosIntOld = TargetPosInt;
                SetCamera();
                break;
            }

            else
            {
                PosFloat += (Vector3)dir * speed * Time.deltaTime;
                SetCamera();
                yield return null;
            }
        }
    }

    /// <summary>
    /// 迷いの状態にする
    /// </summary>
    /// <param name="count"></param>
    public void Mayoke(int count)
    {
        // Overwrites any remaining count. Passing 0 ends the state silently, without the end
        // message.
        countMayoke = count;
    }

    /// <summary>
    /// プレイヤーが移動中のイベント
    /// </summary>
    /// <param name="dir"></param>
    protected override void MovingEvent(Vector3Int dir)
    {
        // After the base handling, every character on the active map receives the same direction
        // through PlayerMovingEvent.
        base.MovingEvent(dir);

        for (int i = 0; i < RPGSceneManager.ActiveMap.Characters.Count; i++)
        {
            RPGSceneManager.ActiveMap.Characters[i].PlayerMovingEvent(dir);
        }
    }

    /// <summary>
    /// 移動のプレイヤーのイベント
    /// </summary>
    /// <returns></returns>
    public override IEnumerator MoveEvent()
    {
        if (RPGSceneManager.ActiveMap.IsLoop)
        {
            // Wraps coordinates on a 20-tile loop. For example, x=-1 becomes 19 and x=20 becomes
            // 0.
            SetPosition(new Vector3Int((Pos.x + 20) % 20, (Pos.y + 20) % 20, Pos.z));
        }

        countMove++;
        // The tile data is read after the wrap, so it describes the wrapped position.
        massDataCurrent = RPGSceneManager.ActiveMap.GetMassData(Pos);
        massDataFront = RPGSceneManager.ActiveMap.GetMassData(Pos + PlayerDirection);

        countMoveBattle++;

        // Animation is frozen while the step's events run; it is set back to 1 further down.
        animator.speed = 0;

        //部屋かどうかの判定
        yield return RPGSceneManager.ActiveMap.InRoomTile.SetIsInRoom(Pos);

        // Runs after the room check has finished.
        RPGSceneManager.MapManager.MoveEvent(Pos);

        //移動イベント本体
        yield return MoveEventMain();

        //もし迷いの状態ならばカウントを減らす
        if (countMayoke > 0)
        {
            // The decrement happens after MoveEventMain, so this step's encounter roll still used
            // the lost-state bound. When the count reaches 0, an end message is shown with the
            // player stopped.
            countMayoke--;
            if (countMayoke == 0)
            {

                StopAnime(PlayerDirection);
                yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE14", Local.OTHER), playSE: true);
            }
        }

        animator.speed = 1;//アニメーション再生


        // Runs at the end of every step, including the trap path that set isMoving to true.
        RPGSceneManager.ActiveMap.IsDeffence = false;
        isMoving = false;

        // Writes MapManager.Floor back into z. Floor reads z, so it stays correct after an event
        // changes the floor.
        this.transform.position = new Vector3(
            this.transform.position.x,
            this.transform.position.y,
            RPGSceneManager.MapManager.Floor);
    }

    /// <summary>
    /// 移動のプレイヤーのイベント本体
    /// </summary>
    /// <returns></returns>
    IEnumerator MoveEventMain()
    {
        // An event tile takes priority; nothing else on this list runs for the step.
        if (massDataCurrent.mapEventTile != null)
        {
            //マップタイルが設定されている場合はそれを起動して終了
            yield return massDataCurrent.mapEventTile.OnTile(this);
            yield break;
        }

        // isMoving stays true for the trap's duration, which MoveEvent resets afterwards. The trap
        // is told whether the map loops.
        if (massDataCurrent.trapFlagTile != null)
        {
            //isMovingをtrue
            isMoving = true;
            StopAnime(PlayerDirection);
            yield return RPGSceneManager.ActiveMap.TrapTile.OnTile(Pos, RPGSceneManager.ActiveMap.IsLoop);
            animator.speed = 1;
            yield break;
        }

        //毎ターンのイベント(毒や回復など)
        bool isDokusha = false;

        List<string> messageList = new List<string>();
        //全員に毎ターンのイベントを起こす
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            // Every non-null poisoned member loses 1 HP per step. Condition is read again after
            // the decrement, so a member whose condition has become し gets a death message.
            if (RPGSceneManager.BattleManager.Party[i] != null && RPGSceneManager.BattleManager.Party[i].BattleParameter.Condition == Condition.どく)
            {
                isDokusha = true;
                RPGSceneManager.BattleManager.Party[i].BattleParameter.HP--;
                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.Condition == Condition.し)
                {
                    messageList.Add(Localize.Get("ENENT_MESSAGE60", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[i].charaName));
                }
            }
        }

        //毒によるフラッシュ
        if (isDokusha)
        {
            // The flash runs without being waited on.
            StartCoroutine(RPGSceneManager.Flash.FlashPoison(this));
            RPGSceneManager.SubMenu.UpdateSubMenu();

            //メッセージが存在する場合はそれを表示
            if (messageList.Count != 0)
            {
                // If the party is wiped and has more than one member, a final line with the main
                // character's name is added. The step then ends, skipping healing and encounters;
                // poison without any death continues on.
                if (RPGSceneManager.BattleManager.IsZenmetsu && RPGSceneManager.BattleManager.NumberPartyMember != 1)
                {
                    messageList.Add(Localize.Get("ENENT_MESSAGE61", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.MainCharacterName));
                }
                yield return new WaitForSeconds(0.5f);
                yield return RPGSceneManager.MessageWindow.ShowMessage("", messageList, playSE: true);
                if (RPGSceneManager.BattleManager.IsZenmetsu)
                {
                    RPGSceneManager.InDungeon = false;
                }
                yield break;
            }
        }

        //回復状態(回復の泉や誠の剣)の人を回復させる
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            // Each living member in the healing state gains 1 HP per step.
            if (RPGSceneManager.BattleManager.Party[i] != null && !RPGSceneManager.BattleManager.Party[i].BattleParameter.Dead)
            {
                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.IsHealing)
                {
                    RPGSceneManager.BattleManager.Party[i].BattleParameter.HP++;
                    RPGSceneManager.SubMenu.UpdateSubMenu();
                }
            }
        }

        // Random.Range(3, value) returns 3 to value-1. On floor 10 the value is 110-10=100, so
        // countMoveBattle must exceed a roll of 3..99. In the lost state it is 350-10=340.
        int value = 110;
        if (countMayoke > 0)//迷いの状態の場合は出やすくなる
        {
            value = 350;
        }
        //階層ごとに出やすく
        value -= RPGSceneManager.MapManager.Floor;


        // A battle tile always calls Encount in its non-random form and resets the counter.
        if (massDataCurrent.battleTile != null)
        {
            RPGSceneManager.ActiveMap.OnBattleTile(Pos);
            yield return Encount();
            countMoveBattle = 0;
        }
        else if (countMoveBattle > Random.Range(3, value) && !isNotEncount)
        {
            //ランダムエンカウント
            if (!GameManager.IsEasyMode || Random.Range(0, 3) != 0)
            {
                yield return Encount(isRandomEncount: true);
                countMoveBattle = 0;
            }
        }
    }

    /// <summary>
    /// エンカウント
    /// </summary>
    /// <returns></returns>
    public IEnumerator EncountForce()
    {
        // Only the tile's isNotEncount flag is checked here, not the field. There is no
        // level-based avoidance, and isSenseiMustNo is always passed as false.
        massDataCurrent = RPGSceneManager.ActiveMap.GetMassData(Pos);
        if (massDataCurrent.isNotEncount)
        {
            yield break;
        }

        StopAnime(PlayerDirection);
        EncounterEnemies encounterEnemies = RPGSceneManager.MapManager.ActiveMap.GetEncounter();

        bool isSenseiRandom = false;
        // 1 in 16 chance.
        if (Random.Range(0, 16) == 0)
        {
            isSenseiRandom = true;
        }

        yield return RPGSceneManager.BattleSystem.EncountEnemy(encounterEnemies, isSenseiRandom, false, null, null, "");
        
        // The same aftermath as Encount: a wipeout clears InDungeon, and a win restores the
        // submenu and music.
        if (RPGSceneManager.BattleManager.IsZenmetsu)
        {
            RPGSceneManager.InDungeon = false;
        }
        else
        {
            RPGSceneManager.SubMenu.ResetSubMenu();
            //音楽再開
            RPGSceneManager.MapManager.ActiveMap.PlayBGM();
        }
        yield return new WaitForSeconds(0.5f);
        animator.speed = 1;
    }

    /// <summary>
    /// エンカウント
    /// </summary>
    /// <returns></returns>
    IEnumerator Encount(bool isRandomEncount = false)
    {
        // Either the player-level flag or the tile flag cancels the battle before any enemies are
        // picked.
        if (isNotEncount)
        {
            yield break;
        }

        massDataCurrent = RPGSceneManager.ActiveMap.GetMassData(Pos);
        if (massDataCurrent.isNotEncount)
        {
            yield break;
        }

        StopAnime(PlayerDirection);

        //敵をセット
        EncounterEnemies encounterEnemies = RPGSceneManager.MapManager.ActiveMap.GetEncounter();

        if (isRandomEncount)
        {
            //ランダムエンカウントの場合は、敵が弱い時は一定の確率で戦闘を回避する
            if ((RPGSceneManager.BattleManager.LevelParty > encounterEnemies.LevelEnemies) && RPGSceneManager.ActiveMap.IsNinjutsu)
            {
                yield break;
            }
            // Random.Range(0,8) returns 0..7. A level difference of 3 avoids the battle on rolls
            // 0..2, so 3 in 8. A difference capped at 5 gives 5 in 8. A difference of 0 or less
            // never avoids it.
            if (Mathf.Min(RPGSceneManager.BattleManager.LevelParty - encounterEnemies.LevelEnemies, 5) > Random.Range(0, 8))
            {
                yield break;
            }
        }

        bool isSenseiRandom;
        bool isSenseiMustNo;

        // Roll 0 (1 in 16) sets isSenseiRandom. Roll 1 sets isSenseiMustNo, but when IsNotSensei
        // holds for the party it keeps only a 1-in-4 chance. The other 14 rolls set neither.
        int r = Random.Range(0, 16);
        if (r == 0)
        {
            isSenseiRandom = true;
            isSenseiMustNo = false;
        }
        else if (r == 1)
        {
            isSenseiRandom = false;
            isSenseiMustNo = true;
            if (RPGSceneManager.SkillManager.IsNotSensei(RPGSceneManager.BattleManager.Party))
            {
                isSenseiMustNo = Random.Range(0, 4) == 0;
            }
        }
        else
        {
            isSenseiRandom = false;
            isSenseiMustNo = false;
        }

        yield return RPGSceneManager.BattleSystem.EncountEnemy(encounterEnemies, isSenseiRandom, isSenseiMustNo, null, null, "");

        if (RPGSceneManager.BattleManager.IsZenmetsu)
        {
            RPGSceneManager.InDungeon = false;
        }
        else
        {
            RPGSceneManager.SubMenu.ResetSubMenu();
            //音楽再開
            RPGSceneManager.MapManager.ActiveMap.PlayBGM();
        }

        // A short pause, then the animation frozen by MoveEvent or StopAnime is resumed.
        yield return new WaitForSeconds(0.5f);
        animator.speed = 1;
    }

}
