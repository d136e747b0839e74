/*
 * Shows the selected character's skills: a race-command entry, a class-command entry and one entry
 * per class skill level, with skills not yet learned drawn in gray. The selection lives in
 * RPGSceneManager.MainMenu.Party. UpdateItems ends by refreshing the paired MenuRootSkillKeisho
 * panel, so both lists follow the same character.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuRootSkill : MenuRoot
{
    List<SkillMenuItem> skills = new List<SkillMenuItem>();

    int party;
    /// <summary>
    /// The setter reads the value back from MainMenu after writing it, so what MainMenu stores, not
    /// the raw argument, is what gets shown.
    /// </summary>
    public int Party
    {
        set
        {
            RPGSceneManager.MainMenu.Party = value;
            party = RPGSceneManager.MainMenu.Party;
            setParty(party);
        }
        get
        {
            party = RPGSceneManager.MainMenu.Party;
            return party;
        }
    }

    /// <summary>
    /// Refreshes the portrait and character panel for the given party slot and plays the decide
    /// sound, so every assignment to Party does both, even an unchanged one.
    /// </summary>
    private void setParty(int party)
    {
        battlePlayerImage.SetImagesAndWeapon(RPGSceneManager.BattleManager.Party[party], false);
        characterMenu.UpdateText(RPGSceneManager.BattleManager.Party[party]);
        AudioManager.PlayDecideSE();
    }

    [SerializeField] TextMeshProUGUI description;
    
    public MenuRootSkillKeisho NextMenuRoot;

    [SerializeField] BattlePlayerImage battlePlayerImage;
    [SerializeField] CharacterMenu characterMenu;

    /// <summary>
    /// Highest scroll offset is the item count minus the visible rows, never below zero; for
    /// example, 12 items in 8 rows give 4, and 5 items give 0.
    /// </summary>
    protected override int MaxScroll
    {
        get
        {
            return Mathf.Max(skills.Count - (ActiveItemCount), 0);
        }
    }

    /// <summary>
    /// The list is rebuilt before the base call so that the base call sees the current character's
    /// item count.
    /// </summary>
    public override void ChangeMenuRoot()
    {
        UpdateItems();
        base.ChangeMenuRoot();
        // Reassigns the same slot only to refresh the portrait and panel through the setter.
        Party = Party;
        NextMenuRoot.ScrollBarUpdate();
    }

    /// <summary>
    /// Index is a row on screen, so the scroll offset is added to find the list entry whose
    /// description is shown.
    /// </summary>
    protected override void IndexSetting()
    {
        base.IndexSetting();
        description.text = skills[Index + Scroll].SkillDescription;
    }

    protected override void ScrollSet(int value)
    {
        base.ScrollSet(value);
        UpdateItems();
    }

    /// <summary>
    /// Rebuilds the list from scratch on each call. Level entries skip null slots and keep the slot
    /// number as their level, so a SkillList of [null, A, null, B] yields race, class, Lv1 A and
    /// Lv3 B.
    /// </summary>
    void SetSkill()
    {
        skills.Clear();
        SkillMenuItem s = default(SkillMenuItem);
        s.Level = 0;
        s.SkillName = RPGSceneManager.BattleManager.Party[Party].BattleParameter.RaceCommand.CommandName;
        s.SkillDescription = Localize.Get("RACE_SKILL" , Local.OTHER);
        s.SkillDescription += "\r\n" + Localize.Get("IN_BATTLE" , Local.OTHER) + "<indent=70>" + RPGSceneManager.BattleManager.Party[Party].BattleParameter.RaceCommand.DescriptionBattle + "</indent>";
        s.SkillDescription += "\r\n" + Localize.Get("IN_FIELD" , Local.OTHER) + "<indent=70>" + RPGSceneManager.BattleManager.Party[Party].BattleParameter.RaceCommand.DescriptionField + "</indent>";
        s.Contain = true;
        skills.Add(s);
        
        SkillMenuItem s2 = default(SkillMenuItem);
        s2.Level = 0;
        s2.SkillName = RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassCommand.CommandName;
        s2.SkillDescription = Localize.Get("CLASS_SKILL" , Local.OTHER);
        s2.SkillDescription += "\r\n" + Localize.Get("IN_BATTLE" , Local.OTHER) + "<indent=70>" + RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassCommand.DescriptionBattle + "</indent>";
        s2.SkillDescription += "\r\n" + Localize.Get("IN_FIELD" , Local.OTHER) + "<indent=70>" + RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassCommand.DescriptionField + "</indent>";
        s2.Contain = true;
        skills.Add(s2);

        for (int i = 0; i < RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassParameter.SkillList.Count; i++)
        {
            if(RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassParameter.SkillList[i] != null)
            {
                SkillMenuItem s3 = default(SkillMenuItem);
                s3.Level = i;
                s3.SkillName = Localize.Get("LV_KEY" , Local.OTHER) + i.ToString();
                s3.SkillName += ":\t";
                s3.SkillName += RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassParameter.SkillList[i].SkillName;
                s3.SkillDescription = RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassParameter.SkillList[i].Description;
                if(RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassParameter.SkillList[i].IsInheritable)
                {
                    s3.SkillDescription += "\r\n" + Localize.Get("MAINMENU_SKILL_DESC1" , Local.OTHER);
                }
                // An entry counts as owned when the character's learned Skills list contains this
                // class skill. Race and class entries above are always marked owned.
                s3.Contain = RPGSceneManager.BattleManager.Party[Party].BattleParameter.Skills.Contains(RPGSceneManager.BattleManager.Party[Party].BattleParameter.ClassParameter.SkillList[i]);
                skills.Add(s3);
            }
        }
    }

    public void UpdateItems()
    {
        SetSkill();
        for (int i = 0; i < MenuItems.Length; i++)
        {
            int index = i + Scroll;
            if (index < skills.Count)
            {
                MenuItems[i].gameObject.SetActive(true);
                MenuItems[i].Text = skills[index].SkillName;
                // Unowned skills get a gray of 117/255 on each channel. Owned ones are set back to
                // white because rows are reused as the list scrolls.
                if(!skills[index].Contain) MenuItems[i].TextObj.color = new Color(117f / 255f,117f / 255f ,117f / 255f);
                else MenuItems[i].TextObj.color = Color.white;
            }
            else
            {
                MenuItems[i].gameObject.SetActive(false);
            }
        }
        NextMenuRoot.UpdateItems();
    }

    public override void InputR()
    {
        base.InputR();
        // Scroll and Index go back to 0 before the character changes, so the next character's
        // list, which may be shorter, is read from its top.
        Scroll = 0;
        Index = 0;
        Party++;
        ChangeMenuRoot();
        StartAnime("Active");
    }
    public override void InputL()
    {
        base.InputL();
        Scroll = 0;
        Index = 0;
        Party--;
        ChangeMenuRoot();
        StartAnime("Active");
    }
}
