/*
 * Builds the battle item list. Only items with battle-usable magic are kept, stock already claimed
 * by pending item commands is subtracted, and each row is linked to the enemy or party target menu
 * that the item's magic aims at. Row text is matched back to BattleManager.Items by name, both for
 * the description under the cursor and for the target lookup. With remembered commands on, opening
 * the menu pages through scroll positions to put the cursor on this member's last item.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BattleItemMenu : ItemInventoryMenuRoot
{
    [SerializeField] MenuRoot MenuEnemy = null;
    [SerializeField] MenuRoot MenuParty = null;
    [SerializeField] TextMeshProUGUI Description = null;

    /// <summary>
    /// An entry must be of kind Item and carry magic that is usable in battle. The GetType
    /// comparison is exact, so a class derived from BookItem still passes.
    /// </summary>
    protected override bool ItemJudge(Item item)
    {
        return item.ItemKind == ItemKind.Item &&
            item.GetType() != typeof(BookItem) &&
            item.Magic != null &&
            item.Magic.Battle;
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        int i = RPGSceneManager.BattleSystem.NowInputtingParty;

        // Each Scroll value is set before the inner search, so the remembered name is looked for
        // among the rows MenuItems holds at that position. With no match on any page, the cursor
        // returns to the top of the first page.
        if (GameManager.IsRememberCommand && RPGSceneManager.BattleManager.Party[i].PreInputCommand.Item != null)
        {
            bool hit = false;
            for (int s = 0; s < MaxScroll; s++)
            {
                Scroll = s;
                for (int index = 0; index < MenuItems.Length; index++)
                {
                    if (MenuItems[index].content == RPGSceneManager.BattleManager.Party[i].PreInputCommand.Item.NameItem)
                    {
                        hit = true;
                        Index = index;
                        break;
                    }
                }
                if (hit) { break; }
            }
            if (!hit) { Scroll = 0; Index = 0; }
        }
    }

    protected override void IndexSetting()
    {
        base.IndexSetting();
        // The closing back entry has no item behind it, so its description is cleared. If no item
        // carries the row's name, the previous text stays.
        if (MenuItems[_index].content == lastMenuItem) { Description.text = ""; return; }
        for (int i = 0; RPGSceneManager.BattleManager.Items.Count > i; i++)
        {
            if (RPGSceneManager.BattleManager.Items[i].NameItem == MenuItems[_index].content)
            {
                Description.text = RPGSceneManager.BattleManager.Items[i].Description;
                return;
            }
        }
    }

    protected override void UpdateItems()
    {
        base.UpdateItems();
        // Subtracts stock claimed by this turn's commands. For example, with 2 of an item and one
        // pending command using it, the list shows 1; with only 1, the entry disappears.
        for (int i = 0; i < RPGSceneManager.BattleSystem.InputCommands.Count; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null)
            {
                if (RPGSceneManager.BattleSystem.InputCommands[i].SelectedCommand == SelectedCommand.Item)
                {
                    if (RPGSceneManager.BattleSystem.InputCommands[i].Item != null)
                    {
                        foreach (ItemList itemList in ItemLists)
                        {
                            if (itemList.NameItem == RPGSceneManager.BattleSystem.InputCommands[i].Item.NameItem)
                            {
                                if (itemList.Num > 1) { itemList.Num--; }
                                else
                                {
                                    // The break right after Remove ends the foreach, so
                                    // enumeration never continues over the changed collection.
                                    ItemLists.Remove(itemList);
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    protected override void UpdateMenuList()
    {
        base.UpdateMenuList();
        int i; int count;
        Item item = null;
        for (count = 0; count < ActiveItemCount; count++)
        {
            i = 0;
            // The back entry returns to the previous menu; every other row leads on to a further
            // menu.
            if (MenuItems[count].content == lastMenuItem) { MenuItems[count].CurrentKind = MenuItem.Kind.BackMenu; continue; }
            MenuItems[count].CurrentKind = MenuItem.Kind.NextMenu;
            while (RPGSceneManager.BattleManager.Items.Count > i)
            {
                item = RPGSceneManager.BattleManager.Items[i];
                if (item.NameItem == MenuItems[count].content)
                {
                    break;
                }
                i++;
            }
            // A None target, or an item without magic, attaches no target menu.
            if (item.Magic != null)
            {
                switch (item.Magic.MagicBattleTarget)
                {
                    case BattleTarget.Enemy:
                        MenuItems[count].MoveTargetObj = MenuEnemy;
                        break;
                    case BattleTarget.Party:
                        MenuItems[count].MoveTargetObj = MenuParty;
                        break;
                    case BattleTarget.None:
                        MenuItems[count].MoveTargetObj = null;
                        break;
                }
            }
            else
            {
                MenuItems[count].MoveTargetObj = null;
            }
        }
    }
}
