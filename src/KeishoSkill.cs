/*
 * Shows the inheritable skills of the member held by ClassChange, one per text slot, and refreshes
 * them before the base ChangeMenuRoot runs. SetNextMenu and SetEventAndNext point every item at
 * the same next menu. They differ only in the item kind they set.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class KeishoSkill : MenuRoot
{
    [SerializeField]
    ClassChange classChange;
    BattlePlayer BattlePlayer => classChange.BattlePlayer;

    [SerializeField]
    List<TextMeshProUGUI> skillNames = new List<TextMeshProUGUI>();


    public override void ChangeMenuRoot()
    {
        UpdateText();
        base.ChangeMenuRoot();
    }

    public void UpdateText()
    {
        // With no member held, the slots keep whatever they showed before.
        if(BattlePlayer == null)
        {
            return;
        }
        List<Skill> skills = new List<Skill>();
        skills.Clear();
        for (int i = 0; i < BattlePlayer.BattleParameter.Skills.Count; i++)
        {
            if(BattlePlayer.BattleParameter.Skills[i].IsInheritable)
            {
                skills.Add(BattlePlayer.BattleParameter.Skills[i]);
            }
        }
        // Slots beyond the skill count are blanked, and skills beyond the slot count are not
        // shown.
        for (int i = 0; i < skillNames.Count; i++)
        {
            if(i < skills.Count){
                skillNames[i].text = skills[i].SkillName;
            }else{
                skillNames[i].text = "";
            }
        }
    }

    public void SetNextMenu(MenuRoot next)
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItems[i].CurrentKind = MenuItem.Kind.NextMenu;
            MenuItems[i].MoveTargetObj = next;
        }
    }

    public void SetEventAndNext(MenuRoot next)
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItems[i].CurrentKind = MenuItem.Kind.EventAndNext;
            MenuItems[i].MoveTargetObj = next;
        }
    }
}
