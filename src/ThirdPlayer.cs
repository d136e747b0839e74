/*
 * A recruitment event gated by a boss fight, with a companion NPC. Talking starts the battle with
 * isSensei false; tackling starts it with isSensei true. Both then run BeatBoss. A wipeout clears
 * InDungeon, and running away only restores the map. A win plays a blinking effect, moves the
 * companion, asks a yes/no question, takes a name, adds the character, sets the flag and destroys
 * both NPCs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThirdPlayer : NPC
{
    //仲間になる時の設問
    [TextArea(6, 8)]
    public List<string> MessagesYesNo = new List<string>();

    //仲間を認めてくれなかったときのメッセージ
    [TextArea(6, 8)]
    public List<string> MessagesNo = new List<string>();

    //仲間になる時のメッセージ
    [TextArea(6, 8)]
    public List<string> MessagesYes = new List<string>();

    //仲間になった時のメッセージ
    [TextArea(6, 8)]
    public List<string> MessagesAddParty = new List<string>();

    [SerializeField]
    string charaNameKey;

    string charaName;

    [SerializeField]
    AudioClip nakamaSE;

    /// <summary>
    /// Companion NPC; it is faced, moved, hidden and destroyed together with this one.
    /// </summary>
    [SerializeField]
    NPC npc;

    /// <summary>
    /// The boss encounter, with its own intro and loop clips passed to EncountEnemy.
    /// </summary>
    [SerializeField]
    EncounterEnemies encounter;

    [SerializeField]
    AudioClip intro;

    [SerializeField]
    AudioClip loop;


    #region 初期化

    public override void InitNPC()
    {
        base.InitNPC();
        // If already recruited, both NPCs are removed and facing is skipped.
        if (RPGSceneManager.EventFlag.IsAddedThirdPlayer)
        {
            //生成直後に削除するとエラーが出るのでここで削除
            RPGSceneManager.ActiveMap.DestroyNPC(npc);
            RPGSceneManager.ActiveMap.DestroyNPC(this);
            return;
        }

        // The two face each other.
        SetDirection(Vector3Int.left);
        npc.SetDirection(Vector3Int.right);
    }

    #endregion


    #region NPCとのイベント


    //ボス戦に入る
    IEnumerator BattleBossCo(bool isSensei)
    {
        // isSensei comes from the caller: false from TalkNPC, true from TackleCo.
        yield return RPGSceneManager.BattleSystem.EncountEnemy(encounter, isSensei, false, intro, loop, "");
    }

    //ボスを倒した時
    IEnumerator BeatBoss()
    {
        if (RPGSceneManager.BattleManager.IsZenmetsu)
        {
            RPGSceneManager.InDungeon = false;
        }
        else if (RPGSceneManager.BattleSystem.IsRun)
        {
            //先に逃げている場合は、ここで倒したとは言わない
            RPGSceneManager.SubMenu.ResetSubMenu();
            RPGSceneManager.MapManager.ActiveMap.PlayBGM();
        }

        else
        {
            RPGSceneManager.SubMenu.ResetSubMenu();
            RPGSceneManager.MapManager.ActiveMap.PlayBGM();

            yield return new WaitForSeconds(0.5f);

            // 3 slow blinks (0.05 s off, 0.2 s on), then 10 fast ones (0.05 s each), then hidden
            // for 1 s. That totals 0.75+1.0+1.0 = 2.75 s.
            for (int i = 0; i < 3; i++)
            {
                FieldFrontA.enabled = false;
                yield return new WaitForSeconds(0.05f);
                FieldFrontA.enabled = true;
                yield return new WaitForSeconds(0.2f);
            }

            for (int i = 0; i < 10; i++)
            {
                FieldFrontA.enabled = false;
                yield return new WaitForSeconds(0.05f);
                FieldFrontA.enabled = true;
                yield return new WaitForSeconds(0.05f);
            }

            FieldFrontA.enabled = false;
            yield return new WaitForSeconds(1.0f);

            yield return npc.MoveNpcSurinukeCo(Vector3Int.right);
            npc.SetDirection(Vector3Int.down);
            yield return new WaitForSeconds(0.5f);

            yield return RPGSceneManager.MessageWindow.ShowMessageYesNo("", MessagesYesNo);

            // The answer only changes the message; recruitment continues either way.
            if (RPGSceneManager.MessageWindow.IsYes)
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesYes, true);
            }
            else
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesNo, playSE: true);
            }

            //名前入力画面
            yield return RPGSceneManager.NameSetting.Open(npc.PlayerImages, Localize.Get(charaNameKey, Local.OTHER));

            charaName = RPGSceneManager.NameSetting.InputName;


            //仲間に追加
            RPGSceneManager.PresetCharacters.AddThirdCharacter(charaName);
            // Once set, InitNPC removes both NPCs on later loads.
            RPGSceneManager.EventFlag.IsAddedThirdPlayer = true;

            // Runs alongside the following message and move, keeping input off for 7.8 s.
            StartCoroutine(InputDisable());//一旦入力不可に

            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE73", Local.OTHER).Replace("{name}", charaName), playSE: false);

            yield return npc.MoveNpcSurinukeCo(Vector3Int.down);

            RPGSceneManager.SubMenu.ResetSubMenu();
            gameObject.SetActive(false);
            npc.gameObject.SetActive(false);

            yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesAddParty, true);

            //生成直後に削除するとエラーが出るのでここで削除
            RPGSceneManager.ActiveMap.DestroyNPC(npc);
            RPGSceneManager.ActiveMap.DestroyNPC(this);


            yield return new WaitForSeconds(0.5f);

            // Set after the recruitment finishes.
            RPGSceneManager.InDungeon = false;
        }
    }

    protected override IEnumerator TalkNPC()
    {
        //戦闘前のメッセージ
        yield return RPGSceneManager.MessageWindow.ShowMessage("", Messages, true, false);

        // The battle always follows the opening messages; there is no choice.
        yield return BattleBossCo(false);
        yield return BeatBoss();
    }

    IEnumerator InputDisable()
    {
        //一旦入力不可に
        PlayerInputManager.IsInputEnable = false;
        AudioManager.PauseBbm();
        yield return new WaitForSeconds(0.8f);

        AudioManager.PlaySE(nakamaSE);

        yield return new WaitForSeconds(7.0f);
        AudioManager.ResumeBgm();

        PlayerInputManager.IsInputEnable = true;
    }
    #endregion

    #region 勇者の剣で攻撃を受けた時

    public override IEnumerator TackleCo(string noEncountMessage = "")
    {
        // Plays the wall-hit at the player's position, turns to face the player and starts the
        // battle with isSensei true.
        yield return RPGSceneManager.MapManager.AttackWall(RPGSceneManager.Player.Pos);

        PlayerDirection = RPGSceneManager.Player.Pos - Pos;
        StopAnime(PlayerDirection);

        yield return BattleBossCo(true);

        yield return BeatBoss();
    }

    #endregion
}
