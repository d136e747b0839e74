/*
 * Drives the bonus-point allocation screen of character creation. It reads the temporary character
 * held by CharaMake and pushes its six stats into CharaMakeParam and the class panel on each
 * cursor move. It also shows a localized description of the stat under the cursor. ChangeMenuRoot
 * resets text colours, writes the spaced name and race line, and picks the creation portrait.
 * MoveTarget and MoveTargetError are the two exits that CharaMake chooses between, depending on
 * whether any points remain.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class BonusPointMenuRoot : MenuRoot
{
    [SerializeField] private CharaClassMenuRoot CharaClassMenuRoot;

    [SerializeField] private TextMeshProUGUI charaName;

    /// <summary>
    /// Indexed by the cursor position, so there must be at least as many entries as menu items.
    /// paramDescriptionKey has the same rule.
    /// </summary>
    [SerializeField] private List<string> paramNameKey = new List<string>();

    [SerializeField] private List<string> paramDescriptionKey = new List<string>();

    [SerializeField] private TextMeshProUGUI race;

    [SerializeField] private CharaMakeParam CharaMakeParam;

    [SerializeField] private TextMeshProUGUI description;

    //外からリファレンスしてもらうために、nullで追加しておく
    public MenuRoot MoveTarget;
    /// <summary>
    /// CharaMake.DecideNext routes the confirm key to MoveTarget only when BonusPoint is 0;
    /// otherwise it routes to this menu.
    /// </summary>
    public MenuRoot MoveTargetError;


    protected override void Awake()
    {
        base.Awake();
        // Registers the class panel in the base list of objects tied to this menu.
        activeTogather.Add(CharaClassMenuRoot.gameObject);
    }

    public void ResetBonusPointColor()
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItems[i].TextObj.color = Color.white;
        }
    }
    /// <summary>
    /// Item order is fixed as str, vit, agi, iq, pie, luc, matching CharaMakeParam and
    /// CharaMake.InputRight. An item turns orange only when the argument is greater than the
    /// temporary character's current value.
    /// </summary>
    public void UpdateBonusPointColor(int str, int vit, int agi, int iq, int pie, int luc)
    {
        ResetBonusPointColor();

        // Components are given as 0 to 255 and divided by 255 to fit Color's 0 to 1 range.
        Color orange = new Color(255f / 255f, 119f / 255f, 99f / 255f);

        if (RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.str < str)
        {
            MenuItems[0].TextObj.color = orange;
        }
        if (RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.vit < vit)
        {
            MenuItems[1].TextObj.color = orange;
        }
        if (RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.agi < agi)
        {
            MenuItems[2].TextObj.color = orange;
        }
        if (RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.iq < iq)
        {
            MenuItems[3].TextObj.color = orange;
        }
        if (RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.pie < pie)
        {
            MenuItems[4].TextObj.color = orange;
        }
        if (RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.luc < luc)
        {
            MenuItems[5].TextObj.color = orange;
        }

    }

    private void UpdatePoint()
    {
        this.CharaMakeParam.UpdatePoint(this.RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter);
        this.CharaClassMenuRoot.CharaClassUpdate(this.RPGSceneManager.CharaMake.newBattlePlayer);

    }

    protected override void IndexSetting()
    {
        base.IndexSetting();
        // Refreshes the numbers and class panel first, so they reflect any change that just reset
        // the index.
        this.UpdatePoint();

        //ローカライズに対応
        description.text = Localize.Get("KAKKO1_S", Local.OTHER)
            + Localize.Get(paramNameKey[Index], Local.OTHER)
            + Localize.Get("KAKKO1_E", Local.OTHER)
            + "\r\n" + Localize.Get(paramDescriptionKey[Index], Local.OTHER);
    }


    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();

        this.ResetBonusPointColor();//色戻し

        this.charaName.text = this.RPGSceneManager.CharaMake.newBattlePlayer.CharaName;
        // The assigned name is discarded right away; the loop below rebuilds it with a space after
        // each character, so "ABC" becomes "A B C ".
        this.charaName.text = "";

        for (int i = 0; i < this.RPGSceneManager.CharaMake.newBattlePlayer.CharaName.Length; i++)
        {
            //文字間にスペースを入れる
            this.charaName.text += this.RPGSceneManager.CharaMake.newBattlePlayer.CharaName.Substring(i, 1) + " ";
        }
        this.race.text = Localize.Get("RACE_KEY", Local.OTHER) + "：";
        this.race.text += this.RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.RaceParameter.RaceName;

        // The race enum value is used directly as the index into RaceImage.
        int num = (int)this.RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.Race;
        // Takes the last class image index from race 0 and uses it for every race. Each race must
        // therefore have at least as many class images as race 0.
        int classNum = this.RPGSceneManager.PlayerImageManager.RaceImage[0].classImage.Length - 1;


        //キャラ作成画像の変更
        this.RPGSceneManager.CharaMake.BattlePlayerImage.SetImages(this.RPGSceneManager.PlayerImageManager.RaceImage[num].classImage[classNum]);

        MoveTargetError.MenuItems[0].Text = Localize.Get("GUILD_MESSAGE32", Local.OTHER);// "おわり";

    }

}
