/*
 * Lists the inherited skills (SkillsKeisho) of the character chosen in MenuRootSkill, whose Party
 * property it reads and writes, so both panels share one selection. ChangeMenuRoot refreshes that
 * sibling first. The sibling's UpdateItems in turn calls back into this panel's UpdateItems.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuRootSkillKeisho : MenuRoot
{
    List<SkillMenuItem> skills = new List<SkillMenuItem>();
    
    [SerializeField] TextMeshProUGUI description;

    [SerializeField] MenuRootSkill menuRootSkill;

    int Party
    {
        set
        {
            menuRootSkill.Party = value;
        }
        get
        {
            return menuRootSkill.Party;
        }
    }

    protected override int MaxScroll
    {
        get
        {
            return Mathf.Max(skills.Count - (ActiveItemCount), 0);
        }
    }

    public override void ChangeMenuRoot()
    {
        menuRootSkill.UpdateItems();
        menuRootSkill.ScrollBarUpdate();
        base.ChangeMenuRoot();
        // This goes through MenuRootSkill's setter, which refreshes the portrait and plays the
        // decide sound.
        Party = Party;
    }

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

    void SetSkill()
    {
        skills.Clear();
        for (int i = 0; i < RPGSceneManager.BattleManager.Party[Party].BattleParameter.SkillsKeisho.Count; i++)
        {
            SkillMenuItem s = default(SkillMenuItem);
            s.Level = 0;
            s.SkillName = RPGSceneManager.BattleManager.Party[Party].BattleParameter.SkillsKeisho[i].SkillName;
            s.SkillDescription = RPGSceneManager.BattleManager.Party[Party].BattleParameter.SkillsKeisho[i].Description;
            skills.Add(s);
        }

        // With no inherited skills, a single "-" placeholder is added, so IndexSetting still finds
        // an entry at index 0.
        if(skills.Count == 0)
        {
            SkillMenuItem s = default(SkillMenuItem);
            s.Level = 0;
            s.SkillName = "-";
            s.SkillDescription = Localize.Get("MAINMENU_SKILL_DESC2" , Local.OTHER);
            skills.Add(s);
        }
    }

    /// <summary>
    /// Unlike MenuRootSkill, rows are not recolored. When a scroll bar is assigned, it is reopened
    /// with the new MaxScroll.
    /// </summary>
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
            }
            else
            {
                MenuItems[i].gameObject.SetActive(false);
            }
        }

        if(scrollBar != null)
        {
            scrollBar.Open(MaxScroll, ActiveItemCount);
        }
    }

    public override void InputR()
    {
        base.InputR();
        // The cursor is reset before the character changes, for the same reason as in
        // MenuRootSkill. The Party change is forwarded to MenuRootSkill.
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
