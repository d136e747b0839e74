/*
 * A recruitable NPC. If the recruitment flag is already set, InitNPC removes it. Talking only
 * works with a one-member party. On yes, the player enters a name, the character is added, the
 * flag is set, and a jingle plays with input locked. The NPC then slides away, is hidden and is
 * destroyed. On no it stays and can be asked again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecondPlayer : NPC
{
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

    /// <summary>
    /// Filled from NameSetting after the name input.
    /// </summary>
    string charaName;

    [SerializeField]
    AudioClip nakamaSE;

    #region 初期化

    public override void InitNPC()
    {
        base.InitNPC();

        if (RPGSceneManager.EventFlag.IsAddedSecondPlayer)
        {
            //生成直後に削除するとエラーが出るのでここで削除
            RPGSceneManager.ActiveMap.DestroyNPC(this);
        }
    }

    #endregion

    #region NPCのイベント

    protected override IEnumerator TalkNPC()
    {
        // Any party size other than 1 gets a refusal message and no question.
        if (RPGSceneManager.BattleManager.NumberPartyMember != 1)
        {
            //パーティーが複数いる場合に起こるイベント
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE85", Local.OTHER), playSE: true);
            yield break;
        }

        //1番目の設問
        yield return RPGSceneManager.MessageWindow.ShowMessageYesNo("", Messages);

        if (RPGSceneManager.MessageWindow.IsYes)
        {
            //はいを選んだ場合
            yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesYes, true);


            //名前入力画面
            yield return RPGSceneManager.NameSetting.Open(PlayerImages, Localize.Get(charaNameKey, Local.OTHER));

            charaName = RPGSceneManager.NameSetting.InputName;


            //仲間に追加
            RPGSceneManager.PresetCharacters.AddSecondCharacter(charaName);
            // The flag is set before the exit animation, so the NPC is removed on any later
            // InitNPC.
            RPGSceneManager.EventFlag.IsAddedSecondPlayer = true;

            // Started without waiting; the messages and the slide run while input is off.
            StartCoroutine(InputDisable());//一旦入力不可に

            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE73", Local.OTHER).Replace("{name}", charaName), playSE: false);

            yield return MoveNpcSurinukeCo(PlayerDirection);//すり抜けて下に

            RPGSceneManager.SubMenu.ResetSubMenu();
            // Deactivated before the last messages and destroyed after them.
            gameObject.SetActive(false);

            yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesAddParty, true);

            //生成直後に削除するとエラーが出るのでここで削除
            RPGSceneManager.ActiveMap.DestroyNPC(this);
        }
        else
        {
            //いいえを選んだ場合
            yield return RPGSceneManager.MessageWindow.ShowMessage("", MessagesNo, true);
        }
    }

    /// <summary>
    /// Input is disabled and BGM paused. After 0.8 s the jingle plays; after 7 s more the BGM
    /// resumes and input returns, for a total of 7.8 s.
    /// </summary>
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
}
