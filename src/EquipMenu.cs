/*
 * Lets the player pick an item for one equipment slot (weapon, shield, armor or helmet, set by
 * EquipKind) from the shared inventory, and previews the stat change before it is committed. Each
 * IndexSetting call does three things. It copies the current member's parameters into a scratch
 * BattleParameter, puts the highlighted item into that slot there, and prints the resulting attack
 * or defense into StatusChange, colored against the current value. DecideItem then swaps the item
 * into the member's real parameters, returns the displaced item to BattleManager.Items and removes
 * the chosen one. Bows and non-isYubiwa shields exclude each other, and a cursed slot blocks the
 * swaps that would remove its item.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipMenu : ItemInventoryMenuRoot
{

    /// <summary>
    /// Slot this menu edits; it picks which BattleParameter field IndexSetting previews and which
    /// one EquipItem reads and writes.
    /// </summary>
    [SerializeField]
    private ItemKind EquipKind;

    [SerializeField]
    private TextMeshProUGUI StatusChange;

    [SerializeField]
    private EquipSetting equipSetting;
    /// <summary>
    /// Scratch parameters for previews only: IndexSetting fills its Data from the member's
    /// parameters with CopyTo before placing the highlighted item in it.
    /// </summary>
    [SerializeField]
    BattleParameter TempBattleBattleParameter;

    int party = 0;
    private int Party
    {
        get
        {
            party = RPGSceneManager.MainMenu.Party;
            return party;
        }
        set => party = value;
    }

    /// <summary>
    /// Rebuilds the preview for the row at _index, and also decides what confirming this row does
    /// by setting CurrentItem's kind.
    /// </summary>
    protected override void IndexSetting()
    {
        base.IndexSetting();

        // value1 holds the member's current attack or defense, and value2 holds the same stat
        // computed with the highlighted item in the slot.
        int value1 = 0;
        int value2 = 0;

        int i = 0;
        Item selectedItem = null;

        // IsAttack chooses attack or defense. IsDefBow marks a bow highlighted in the weapon menu.
        // IsAttackBow marks a non-isYubiwa shield highlighted while a bow is worn. In both flagged
        // cases, equipping drops the other slot's item.
        bool IsAttack = true;
        bool IsDefBow = false;
        bool IsAttackBow = false;

        if (equipSetting.BattlePlayerEquip != null)
        {
            // Resets the scratch parameters to the worn equipment first, so only the highlighted
            // slot differs in the preview.
            equipSetting.BattlePlayerEquip.BattleParameter.CopyTo(TempBattleBattleParameter.Data);
        }

        // The last row is the back entry and previews an empty slot. Other rows are matched to the
        // inventory by display name, so the first item with that name is used, and selectedItem
        // stays null if none matches.
        if (MenuItems[_index].content == lastMenuItem)
        {
            selectedItem = null;
        }
        else
        {
            while (RPGSceneManager.BattleManager.Items.Count > i)
            {
                if (RPGSceneManager.BattleManager.Items[i].NameItem == MenuItems[_index].content)
                {
                    selectedItem = RPGSceneManager.BattleManager.Items[i];
                    break;
                }
                i++;
            }
        }

        if (equipSetting.BattlePlayerEquip != null)
        {
            switch (EquipKind)
            {
                case ItemKind.Weapon:
                    value1 = equipSetting.BattlePlayerEquip.BattleParameter.Attack;
                    // The casts assume every item listed in this menu has the slot's type; a null
                    // selection previews the slot emptied.
                    TempBattleBattleParameter.Data.AttackWeapon = (Weapon)selectedItem;
                    IsAttack = true;

                    if (selectedItem == null)
                        IsDefBow = false;
                    else
                        IsDefBow = ((Weapon)selectedItem).WeaponKind == WeaponKind.Bow;
                    break;

                case ItemKind.Shield:
                    value1 = equipSetting.BattlePlayerEquip.BattleParameter.Defense;
                    TempBattleBattleParameter.Data.Shield = (Shield)selectedItem;
                    IsAttack = false;

                    // Flags that the preview must also show the attack lost when this shield
                    // forces the worn bow off.
                    if (equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon != null &&
                        equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon.WeaponKind == WeaponKind.Bow
                        && selectedItem != null && ((Shield)selectedItem).isYubiwa == false)
                    {
                        IsAttackBow = true;
                    }
                    break;

                case ItemKind.Armor:
                    value1 = equipSetting.BattlePlayerEquip.BattleParameter.Defense;
                    TempBattleBattleParameter.Data.Armor = (Armor)selectedItem;
                    IsAttack = false;
                    break;

                case ItemKind.Helmet:
                    value1 = equipSetting.BattlePlayerEquip.BattleParameter.Defense;
                    TempBattleBattleParameter.Data.Helmet = (Helmet)selectedItem;
                    IsAttack = false;
                    break;

            }
        }

        // Example: current attack 12 and the highlighted weapon gives 15, so value1 = 12, value2 =
        // 15, and the text gets the increase color.
        if (IsAttack)
        {
            value2 = TempBattleBattleParameter.Data.Attack;
        }
        else
        {
            value2 = TempBattleBattleParameter.Data.Defense;
        }

        string text;
        if (value2 < value1)
        {
            // 減少
            text = "<color=#FFBFB3>";
        }
        else if (value2 == value1)
        {
            // 変化してない
            text = "<color=#FFFFFF>";
        }
        else
        {// 上昇
            text = "<color=#ABF3BF>";
        }
        // StatusChange holds two lines, attack then defense. The branches below fill the previewed
        // stat and either leave the other line blank or show the loss from dropping the bow or
        // shield.
        StatusChange.text = null;

        if (IsAttack)
        {
            StatusChange.text += text;
            StatusChange.text += "→　";
            StatusChange.text += value2.ToString();

            if (IsDefBow && TempBattleBattleParameter.Data.Shield != null && TempBattleBattleParameter.Data.Shield.isYubiwa == false)
            {
                StatusChange.text += "\r\n";
                StatusChange.text += "<color=#FFBFB3>";
                StatusChange.text += "→　";
                // Defense minus the shield's Power, shown as the defense after the bow drops the
                // shield; for example 20 − 6 shows 14.
                StatusChange.text += (TempBattleBattleParameter.Data.Defense - TempBattleBattleParameter.Data.Shield.Power).ToString();
            }
            else
            {
                StatusChange.text += "\r\n ";
            }
        }
        else if (IsAttackBow)
        {
            StatusChange.text += "<color=#FFBFB3>";
            StatusChange.text += "→　";
            // The scratch weapon is still the worn bow here, because only the shield slot was
            // replaced, so this is the attack after the shield drops it.
            StatusChange.text += (TempBattleBattleParameter.Data.Attack
                - TempBattleBattleParameter.Data.AttackWeapon.Power).ToString();

            StatusChange.text += text;
            StatusChange.text += "\r\n";
            StatusChange.text += "→　";
            StatusChange.text += value2.ToString();
        }
        else
        {
            StatusChange.text += text;
            StatusChange.text += "\r\n";
            StatusChange.text += "→　";
            StatusChange.text += value2.ToString();
        }

        //アイテムの説明表示
        equipSetting.SetDescription(selectedItem);

        //盾と弓が同時に装備できない問題
        if (EquipKind == ItemKind.Weapon && selectedItem != null &&
          ((Weapon)selectedItem).WeaponKind == WeaponKind.Bow &&
          equipSetting.BattlePlayerEquip.BattleParameter.Shield != null &&
          equipSetting.BattlePlayerEquip.BattleParameter.Shield.isYubiwa == false &&
          equipSetting.BattlePlayerEquip.BattleParameter.CursedItem == ItemKind.Shield
          )
        {
            // A bow cannot be chosen while a cursed non-isYubiwa shield is worn, because the
            // shield would have to come off. The row is redirected to the error message naming
            // that shield instead of going back.
            equipSetting.ErrorMessage.MenuItems[0].Text = Localize.Get("MENU_MESSAGE01", Local.OTHER).Replace("{item}", equipSetting.BattlePlayerEquip.BattleParameter.Shield.NameItem);
            CurrentItem.CurrentKind = MenuItem.Kind.NextMenu;
            CurrentItem.MoveTargetObj = equipSetting.ErrorMessage;
        }
        else if (EquipKind == ItemKind.Shield && selectedItem != null &&
          ((Shield)selectedItem).isYubiwa == false &&
          equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon != null &&
          equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon.WeaponKind == WeaponKind.Bow &&
          equipSetting.BattlePlayerEquip.BattleParameter.CursedItem == ItemKind.Weapon
          )
        {
            // The same rule in reverse: a non-isYubiwa shield cannot replace a cursed bow, so the
            // message names the bow.
            equipSetting.ErrorMessage.MenuItems[0].Text = Localize.Get("MENU_MESSAGE01", Local.OTHER).Replace("{item}", equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon.NameItem);
            CurrentItem.CurrentKind = MenuItem.Kind.NextMenu;
            CurrentItem.MoveTargetObj = equipSetting.ErrorMessage;
        }
        else if (EquipKind == ItemKind.Armor && selectedItem != null)
        {
            // Armor that carries a class command, or failing that a race command, sends the row to
            // a message naming that command. Armor with neither goes back as usual.
            if (((Armor)selectedItem).ClassCommand != null)
            {
                equipSetting.ErrorMessage.MenuItems[0].Text = Localize.Get("MENU_MESSAGE03", Local.OTHER).Replace("{class_skill}", Localize.Get("CLASS_SKILL", Local.OTHER)).Replace("{skill}", Localize.Get("KAKKO1_S", Local.OTHER) + ((Armor)selectedItem).ClassCommand.CommandName + Localize.Get("KAKKO1_E", Local.OTHER));
                CurrentItem.CurrentKind = MenuItem.Kind.NextMenu;
                CurrentItem.MoveTargetObj = equipSetting.ErrorMessage;
            }
            else if (((Armor)selectedItem).RaceCommand != null)
            {
                equipSetting.ErrorMessage.MenuItems[0].Text = Localize.Get("MENU_MESSAGE04", Local.OTHER).Replace("{race_skill}", Localize.Get("RACE_SKILL", Local.OTHER)).Replace("{skill}", Localize.Get("KAKKO1_S", Local.OTHER) + ((Armor)selectedItem).RaceCommand.CommandName + Localize.Get("KAKKO1_E", Local.OTHER));
                CurrentItem.CurrentKind = MenuItem.Kind.NextMenu;
                CurrentItem.MoveTargetObj = equipSetting.ErrorMessage;
            }
            else
            {
                CurrentItem.CurrentKind = MenuItem.Kind.BackMenu;
            }
        }
        else
        {
            // Every other case resets the kind explicitly, because CurrentItem keeps whatever an
            // earlier cursor position set.
            CurrentItem.CurrentKind = MenuItem.Kind.BackMenu;
        }
    }

    /// <summary>
    /// Reads and writes the member's real slot chosen by EquipKind. Writes cast the value, so it
    /// must match the slot type or be null; other kinds read null and ignore writes.
    /// </summary>
    Item EquipItem
    {
        get
        {
            switch (EquipKind)
            {
                case ItemKind.Weapon:
                    return equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon;
                case ItemKind.Shield:
                    return equipSetting.BattlePlayerEquip.BattleParameter.Shield;
                case ItemKind.Armor:
                    return equipSetting.BattlePlayerEquip.BattleParameter.Armor;
                case ItemKind.Helmet:
                    return equipSetting.BattlePlayerEquip.BattleParameter.Helmet;
                default:
                    return null;
            }
        }
        set
        {
            switch (EquipKind)
            {
                case ItemKind.Weapon:
                    equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon = (Weapon)value;
                    break;
                case ItemKind.Shield:
                    equipSetting.BattlePlayerEquip.BattleParameter.Shield = (Shield)value;
                    break;
                case ItemKind.Armor:
                    equipSetting.BattlePlayerEquip.BattleParameter.Armor = (Armor)value;
                    break;
                case ItemKind.Helmet:
                    equipSetting.BattlePlayerEquip.BattleParameter.Helmet = (Helmet)value;
                    break;
            }
        }
    }

    /// <summary>
    /// 選択したアイテム
    /// </summary>
    private Item SelectedItem
    {
        get
        {
            int i = 0;
            Item selectedItem = null;

            if (MenuItems[Index].content == lastMenuItem)
            {
                selectedItem = null;
            }
            else
            {
                while (RPGSceneManager.BattleManager.Items.Count > i)
                {
                    if (RPGSceneManager.BattleManager.Items[i].NameItem == MenuItems[Index].content)
                    {
                        selectedItem = RPGSceneManager.BattleManager.Items[i];
                        break;
                    }
                    i++;
                }
            }

            return selectedItem;
        }
    }

    /// <summary>
    /// Commits the choice to the member's real parameters and the inventory, then redraws
    /// EquipSetting.
    /// </summary>
    public override void DecideItem()
    {
        base.DecideItem();

        // Taken by list position (index plus scroll offset), unlike the name lookup in
        // IndexSetting.
        Item selectedItem = CurrentSelectedItem;

        // The last row unequips: the worn item goes back to the inventory and the slot is emptied.
        if (MenuItems[Index].content == lastMenuItem)
        {
            AudioManager.PlayDecideLargeSE();
            if (EquipItem != null)
            {
                //最後のメニュー
                RPGSceneManager.BattleManager.Items.Add(EquipItem);
            }
            EquipItem = null;
        }
        else
        {
            // Blocked swaps (a bow against a cursed shield, or a shield against a cursed bow) only
            // play the curse sound and change no equipment.
            if (EquipKind == ItemKind.Weapon && ((Weapon)selectedItem).WeaponKind == WeaponKind.Bow &&
                equipSetting.BattlePlayerEquip.BattleParameter.Shield != null &&
                equipSetting.BattlePlayerEquip.BattleParameter.Shield.isYubiwa == false &&
                equipSetting.BattlePlayerEquip.BattleParameter.CursedItem == ItemKind.Shield
                )
            {
                // 呪われている場合の効果音
                equipSetting.CursedME();
            }
            else if (EquipKind == ItemKind.Shield && ((Shield)selectedItem).isYubiwa == false &&
                equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon != null &&
                equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon.WeaponKind == WeaponKind.Bow &&
                equipSetting.BattlePlayerEquip.BattleParameter.CursedItem == ItemKind.Weapon
                )
            {
                // 呪われている場合の効果音
                equipSetting.CursedME();
            }
            else
            {
                // For an ordinary swap, the worn item returns to the inventory before the new one
                // takes the slot.
                if (EquipItem != null)
                {
                    RPGSceneManager.BattleManager.Items.Add(EquipItem);
                }
                EquipItem = selectedItem;

                // Keeps bows and non-isYubiwa shields apart by returning the conflicting item to
                // the inventory and emptying its slot.
                if (EquipKind == ItemKind.Weapon && ((Weapon)EquipItem).WeaponKind == WeaponKind.Bow)
                {
                    //盾装備解除
                    if (equipSetting.BattlePlayerEquip.BattleParameter.Shield != null &&
                        equipSetting.BattlePlayerEquip.BattleParameter.Shield.isYubiwa == false)
                    {
                        RPGSceneManager.BattleManager.Items.Add(equipSetting.BattlePlayerEquip.BattleParameter.Shield);
                        equipSetting.BattlePlayerEquip.BattleParameter.Shield = null;
                    }
                }
                else if (EquipKind == ItemKind.Shield
                    && equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon != null &&
                    equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon.WeaponKind == WeaponKind.Bow &&
                    ((Shield)EquipItem).isYubiwa == false)
                {
                    // 弓装備解除
                    RPGSceneManager.BattleManager.Items.Add(equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon);
                    equipSetting.BattlePlayerEquip.BattleParameter.AttackWeapon = null;
                }


                // An item listed in CursedItems curses the member only when their condition is
                // ふつう. It records the cursed slot and flags EquipSetting to show the curse message
                // on its next ChangeMenuRoot. It also leaves CursedItems, so the same item does
                // not curse again.
                if (RPGSceneManager.BattleManager.CursedItems.Contains(EquipItem) && equipSetting.BattlePlayerEquip.BattleParameter.Condition == Condition.ふつう)
                {
                    //呪われたアイテムの場合
                    equipSetting.BattlePlayerEquip.BattleParameter.Condition = Condition.のろい;
                    equipSetting.BattlePlayerEquip.BattleParameter.CursedItem = EquipKind;
                    equipSetting.IsOpenCursed = true;

                    RPGSceneManager.BattleManager.CursedItems.Remove(EquipItem);

                    if (equipSetting.IsInMainMenu)
                    {
                        ((MainMenu)MenuParent).UpdateParameters();
                    }
                }
                else
                {
                    AudioManager.PlayDecideLargeSE();
                }
                // Removes the first occurrence of the chosen item from the inventory; blocked
                // swaps and the last row never reach this line.
                RPGSceneManager.BattleManager.Items.Remove(selectedItem);
            }
        }
        // Runs on every path, blocked or not, so the slot rows and stats always redraw.
        equipSetting.UpdateStatus();
    }

    /// <summary>
    /// Example: inventory A, B, C gives A, B, C, Back from the base method. Dropping Back gives A,
    /// B, C, reversing gives C, B, A, and appending a new back entry gives C, B, A, Back.
    /// </summary>
    protected override void UpdateItems()
    {
        base.UpdateItems();
        ItemLists.RemoveAt(ItemLists.Count - 1);
        ItemLists.Reverse();
        var item2 = new ItemList(0, null, lastMenuItem);
        ItemLists.Add(item2);
    }

    /// <summary>
    /// Admits an item only if its kind is in ItemKindList and the current member can equip it; with
    /// no member, nothing is listed.
    /// </summary>
    protected override bool ItemJudge(Item item)
    {
        bool IsItem = ItemKindList.Contains(item.ItemKind);
        if (!IsItem)
            return false;

        bool IsCanEquip = false;

        //装備できるかどうか
        if (equipSetting.BattlePlayerEquip != null)
        {
            IsCanEquip = equipSetting.BattlePlayerEquip.IsEnableEquip(item);
        }

        return IsItem && IsCanEquip;
    }
}
