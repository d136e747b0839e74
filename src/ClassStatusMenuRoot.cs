/*
 * Detail panel for one class. SetDescription fills the class name, description, class command
 * battle and field text, skills by level, equip icons and initial stats, all chosen by the enum
 * value. The texts come from the serialized InitParameterManager, while the stat values come from
 * RPGSceneManager.InitParameterManager. Any look input closes the panel through CancelForce.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ClassStatusMenuRoot : MenuRoot
{
    [SerializeField]
    InitParameterManager InitParameterManager;
    [SerializeField]
    TextMeshProUGUI className;
    [SerializeField]
    TextMeshProUGUI description;
    [SerializeField]
    TextMeshProUGUI commandDescription;
    [SerializeField]
    TextMeshProUGUI skillDescription;
    [SerializeField]
    List<SpriteRenderer> icons;
    [SerializeField]
    TextMeshProUGUI statusDescription;

    public void SetDescription(ClassJob classJob)
    {
        // Indexed directly by the enum value; callers have already applied the row +1 offset.
        ClassParameter classParameter = InitParameterManager.ClassParameters[(int)classJob];
        className.text = classParameter.ClassJobName;
        description.text = classParameter.Description;
        commandDescription.text = Localize.Get("CLASS_SKILL", Local.OTHER) + " ";
        commandDescription.text = commandDescription.text +
                        Localize.Get("KAKKO1_S", Local.OTHER) + classParameter.ClassCommand.CommandName + Localize.Get("KAKKO1_E", Local.OTHER);
        commandDescription.text = commandDescription.text + "\r\n<indent=5>" + Localize.Get("IN_BATTLE", Local.OTHER)
                                                          + "<indent=68>" + classParameter.ClassCommand.DescriptionBattle;
        commandDescription.text = commandDescription.text + "\r\n<indent=5>" + Localize.Get("IN_FIELD", Local.OTHER) + "<indent=68>" + classParameter.ClassCommand.DescriptionField;
        skillDescription.text = "";
        // A position in SkillList is the level, and null positions are skipped. For example, a
        // skill at position 3 alone yields a single "Lv3: name" line.
        for (int i = 0; i < classParameter.SkillList.Count; i++)
        {
            if(classParameter.SkillList[i] != null)
            {
                skillDescription.text = skillDescription.text + "<indent=5>Lv" + i + ":<indent=30>" + classParameter.SkillList[i].SkillName + "\r\n";
            }
        }
        // Icons beyond the weapon list are set to null so sprites from a previously shown class do
        // not linger.
        for (int i = 0; i < icons.Count; i++)
        {
            if (i < classParameter.EnableEquipWeapon.Count)
            {
                icons[i].sprite = classParameter.EnableEquipWeapon[i];
            }else{
                icons[i].sprite = null;
            }
        }
        statusDescription.text = Localize.Get("GUILD_MESSAGE34", Local.OTHER) + "\r\n";
        // The six stats form two columns. Even indices start a line at indents 15 and 85, odd ones
        // finish it at 110 and 180 and add the break, giving three lines.
        for (int i = 0; i < 6; i++)
        {
            if (i % 2 == 0)
            {
                statusDescription.text = statusDescription.text + "<indent=15>" +
                        RPGSceneManager.BattleManager.ParameterName(i) + ":<indent=85>" + RPGSceneManager.InitParameterManager.ClassParameters[(int)classJob].InitParameterString(i);
            }else{
                statusDescription.text = statusDescription.text + "<indent=110>" +
                        RPGSceneManager.BattleManager.ParameterName(i) + ":<indent=180>" + RPGSceneManager.InitParameterManager.ClassParameters[(int)classJob].InitParameterString(i) + "\r\n";
            }
        }
    }

    public override void InputLook()
    {
        base.InputLook();
        MenuParent.CancelForce();
    }
}
