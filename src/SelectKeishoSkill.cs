/*
 * Lists the class-change character's skills whose IsInheritable flag is false, shows the
 * highlighted skill's description and stores the decided skill in ClassChange.SkillKeisho. The
 * visible items are a window into that list, offset by Scroll times column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Defines.Map;
using Localization;
using UniRx;
using TMPro;

public class SelectKeishoSkill : MenuRoot
{
    [SerializeField] private ClassChange classChange = default;
    [SerializeField] private TextMeshProUGUI description = default;
    private List<Skill> skills = new List<Skill>();

    private BattlePlayer BattlePlayer { get { return classChange.BattlePlayer; } }
    protected override int MaxScroll
    {
        get
        {
            // Counts the scroll steps past the first screen; e.g. 10 skills, 4 visible items and 2
            // columns give (10 - 4 - 1) / 2 + 1 = 3, and a list that fits on one screen gives 0.
            if (skills.Count > ActiveItemCount)
            {
                return (skills.Count - ActiveItemCount - 1) / column + 1;
            }
            else
            {
                return 0;
            }
        }
    }

    public override void ChangeMenuRoot()
    {
        // The list is rebuilt before the base switch runs, so the switch works from the current
        // character's skills.
        InitList();
        base.ChangeMenuRoot();
    }
    protected override void IndexSetting()
    {
        base.IndexSetting();
        UpdateMenuList();
        // With no player, no listed skills (no row is shown, so Index is -1) or a remembered scroll
        // past a shorter list, the cursor is outside the list and the description is cleared.
        int skillIndex = Index + Scroll * column;
        description.text = skillIndex >= 0 && skillIndex < skills.Count ? skills[skillIndex].Description : string.Empty;
    }

    /// <summary>
    /// リスト初期化
    /// </summary>
    private void InitList()
    {
        // Cleared first, so a missing player leaves an empty list and not the previous character's
        // skills.
        skills.Clear();
        if (BattlePlayer == null)
        {
            return;
        }

        for (int i = 0; i < BattlePlayer.BattleParameter.Skills.Count; i++)
        {
            if (!BattlePlayer.BattleParameter.Skills[i].IsInheritable)
            {
                skills.Add(BattlePlayer.BattleParameter.Skills[i]);
            }
        }
    }

    public virtual void UpdateMenuList()
    {
        InitList();
        // リスト更新
        if (BattlePlayer == null)
        {
            // With no player, the items keep the text and visibility they already had.
            return;
        }

        // テキスト反映
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItem menuItem = MenuItems[i];
            menuItem.gameObject.SetActive(true);
            // Items past the end of the list are hidden; e.g. with 5 skills, column 2 and Scroll
            // 1, item i shows skill i + 2, so items from index 3 on are hidden.
            if (skills.Count > (i + Scroll * column))
            {
                menuItem.Text = skills[i + Scroll * column].SkillName;
            }
            else
            {
                menuItem.gameObject.SetActive(false);
            }
        }
    }

    // 決定ボタンを押したらnextを開く
    public void SetNextMenu(MenuRoot next)
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItems[i].CurrentKind = MenuItem.Kind.NextMenu;
            MenuItems[i].MoveTargetObj = next;
        }
    }
    // 決定ボタンを押したらイベントを実行してからnextを開く
    public void SetEventAndNext(MenuRoot next)
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItems[i].CurrentKind = MenuItem.Kind.EventAndNext;
            MenuItems[i].MoveTargetObj = next;
        }
    }

    public override void DecideItem()
    {
        if(BattlePlayer != null)
        {
            // Takes the skill under the cursor with the same Index + Scroll * column offset that
            // the displayed text uses.
            classChange.SkillKeisho = skills[Index + Scroll * column];
        }

        base.DecideItem();
    }
}
