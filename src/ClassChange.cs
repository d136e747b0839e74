/*
 * Confirms a class change for BattlePlayer and decides which skill-inheritance menus come first.
 * SetNextMenu must run before ChangeClass: it clears SkillKeisho and wires confirmItem, while
 * ChangeClass passes whatever SkillKeisho then holds to BattlePlayer.ClassChange.
 */
using UnityEngine;

public class ClassChange : MonoBehaviour
{
    [SerializeField] private MenuItem confirmItem;
    [SerializeField] private SelectKeishoSkill selectKeishoSkill;
    [SerializeField] private KeishoSkill KeishoSkill;

    [SerializeField] private StatusMenu statusMenu;
    [SerializeField] private MenuRoot statusMenuRoot;

    public BattlePlayer BattlePlayer;

    public ClassJob ClassJob;
    public void ChangeClass()
    {
        if (this.BattlePlayer == null)
        {
            return;
        }
        AudioManager.PlayDecideLargeSE();
        this.BattlePlayer.ClassChange(this.ClassJob,SkillKeisho);
        statusMenu.UpdateText(this.BattlePlayer);
        AchievementManager.SetAchievement("ACHIEVEMENT_4");
    }
    /// <summary>
    /// Set to null by SetNextMenu before any skill is chosen, so ChangeClass passes null when no
    /// inheritance menu assigns it.
    /// </summary>
    public Skill SkillKeisho;

    public void SetNextMenu()
    {
        if (this.BattlePlayer == null)
        {
            return;
        }
        this.SkillKeisho = null;
        // スキルメニュー
        bool unFill = false;
        bool fill = false;

        // fill means at least one skill is inheritable; unFill means at least one is not.
        for (int i = 0; i < this.BattlePlayer.BattleParameter.Skills.Count; i++)
        {
            if (this.BattlePlayer.BattleParameter.Skills[i].IsInheritable)
            {
                fill = true;
                continue;
            }
            unFill = true;
        }
        // With both kinds of skill, the path goes to SelectKeishoSkill, then KeishoSkill, then
        // status. With only inheritable skills, it goes to KeishoSkill. With only non-inheritable
        // skills, it goes to SelectKeishoSkill. With no skills, it goes straight to status.
        if (unFill & fill)
        {
            confirmItem.CurrentKind = MenuItem.Kind.NextMenu;
            confirmItem.MoveTargetObj = selectKeishoSkill;
            selectKeishoSkill.SetNextMenu(KeishoSkill);
            KeishoSkill.SetEventAndNext(statusMenuRoot);
        }
        else if(!unFill & fill)
        {
            confirmItem.CurrentKind = MenuItem.Kind.NextMenu;
            confirmItem.MoveTargetObj = KeishoSkill;
            KeishoSkill.SetEventAndNext(statusMenuRoot);
        }
        else if (unFill && !fill)
        {
            confirmItem.CurrentKind = MenuItem.Kind.NextMenu;
            confirmItem.MoveTargetObj = selectKeishoSkill;
            selectKeishoSkill.SetEventAndNext(statusMenuRoot);
        }
        else
        {
            confirmItem.CurrentKind = MenuItem.Kind.EventAndNext;
            confirmItem.MoveTargetObj = statusMenuRoot;
        }
    }
}
