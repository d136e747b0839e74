/*
 * Drives the class step of character creation. As the cursor moves, it fills the description and
 * skill texts and the first error-menu item, and it previews the new character's sprite for the
 * highlighted class. On decide, it passes the chosen class and the character's race to the color
 * menu. Row i stands for ClassJob value i + 1, so every ClassParameters lookup uses Index + 1. The
 * isEnableChangeClass flags filled by the base class must exist for every row before the cursor
 * moves, because IndexSetting indexes them by Index.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class CharaClassMenuRoot : ClassJobMenuRoot
{
    [SerializeField]
    InitParameterManager InitParameterManager;
    [SerializeField]
    ClassStatusMenuRoot ClassStatusMenuRoot;
    [SerializeField]
    BonusPointMenuRoot BonusPointMenuRoot;
    [SerializeField]
    CharaColorMenuRoot charaColorMenuRoot;
    /// <summary>
    /// Set only by DecideItem, to the class of the decided row.
    /// </summary>
    public ClassJob TempClass;
    [SerializeField]
    TextMeshProUGUI description;
    [SerializeField]
    TextMeshProUGUI skill;
    protected override void IndexSetting()
    {
        base.IndexSetting();
        BonusPointMenuRoot.ResetBonusPointColor();
        Race race = RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.Race;
        int RaceNumber = (int)race;
        int ClassNumber;
        // A selectable class previews its own sprite and class command. For example, Index 2 shows
        // ClassJob 3 with that command's battle and field lines.
        if (isEnableChangeClass[Index])
        {
            ClassNumber = Index + 1;
            description.text = InitParameterManager.ClassParameters[(Index + 1)].Description;
            SpecialCommand specialCommand = InitParameterManager.ClassParameters[(Index + 1)].ClassCommand;
            skill.text = Localize.Get("KEY_SKILL", Local.OTHER) + " " + Localize.Get("KAKKO1_S", Local.OTHER) +
                        specialCommand.CommandName + Localize.Get("KAKKO1_E", Local.OTHER) + "\r\n";
            skill.text = skill.text + "<indent=5>" + Localize.Get("IN_BATTLE", Local.OTHER) + "<indent=68>" + specialCommand.DescriptionBattle + "</indent>\r\n";
            skill.text = skill.text + "<indent=5>" + Localize.Get("IN_FIELD", Local.OTHER) + "<indent=68>" + specialCommand.DescriptionField + "</indent>\r\n";
        }
        else{
            // A locked class previews the last entry of the class image array, taken from race 0's
            // array length. Its skill name is shown as ？？？, but the bonus point colors still
            // follow the class's six initial stats.
            ClassNumber = RPGSceneManager.PlayerImageManager.RaceImage[0].classImage.Length - 1;
            description.text = Localize.Get("GUILD_MESSAGE33", Local.OTHER);
            skill.text = Localize.Get("KEY_SKILL", Local.OTHER) + " " + Localize.Get("KAKKO1_S", Local.OTHER) + "？？？" +
                        Localize.Get("KAKKO1_E", Local.OTHER);
            BonusPointMenuRoot.UpdateBonusPointColor(InitParameterManager.ClassParameters[(Index + 1)].StrInit, InitParameterManager.ClassParameters[(Index + 1)].VitInit, InitParameterManager.ClassParameters[(Index + 1)].AgiInit,
                                    InitParameterManager.ClassParameters[(Index + 1)].IqInit, InitParameterManager.ClassParameters[(Index + 1)].PieInit, InitParameterManager.ClassParameters[(Index + 1)].LucInit);
        }
        // RaceNumber picks the race and ClassNumber picks the class image within it, so the
        // preview combines the new character's race with the row's class or the locked image.
        RPGSceneManager.CharaMake.BattlePlayerImage.SetImages(RPGSceneManager.PlayerImageManager.RaceImage[RaceNumber].classImage[ClassNumber]);
        // This item is rebuilt on every move, so deciding a locked row shows a message, a heading
        // and six lines pairing each parameter name with the class's initial value.
        MoveTargetError.MenuItems[0].Text = Localize.Get("GUILD_MESSAGE33", Local.OTHER) + "\r\n\r\n";
        MoveTargetError.MenuItems[0].Text = MoveTargetError.MenuItems[0].Text + Localize.Get("GUILD_MESSAGE34", Local.OTHER) + "\r\n";
        // Parameter indices 0 to 5 give one line each.
        for (int i = 0; i < 6; i++)
        {
            MoveTargetError.MenuItems[0].Text = MoveTargetError.MenuItems[0].Text + "<indent=15>" +
                    RPGSceneManager.BattleManager.ParameterName(i) + ":<indent=85>" +InitParameterManager.ClassParameters[(Index + 1)].InitParameterString(i) + "\r\n";
        }
    }
    public override void DecideItem()
    {
        base.DecideItem();
        // Converts the row back to the enum with the same +1 offset used everywhere else in this
        // menu.
        TempClass = (ClassJob)(Index + 1);
        charaColorMenuRoot.ClassJob = TempClass;
        charaColorMenuRoot.Race = RPGSceneManager.CharaMake.newBattlePlayer.BattleParameter.Race;
    }
    public override void InputLook()
    {
        base.InputLook();
        // Rows 0 to 4 open the status panel even when locked, and other rows open it only when
        // enabled. Any other row just plays the cancel sound.
        if (isEnableChangeClass[Index] || Index < 5)
        {
            ClassStatusMenuRoot.SetDescription((ClassJob)(Index + 1));
            MenuParent.NextMenuRoot(this, ClassStatusMenuRoot);
            AudioManager.PlayDecideSE();
        }else{
            AudioManager.PlayCancelSE();
        }
    }
}
