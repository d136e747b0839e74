/*
 * Drives the equipment screen for one party member. Rows 0 to 3 show the worn weapon, shield,
 * armor and helmet, Status shows attack and defense, and the description panes show the
 * highlighted item. The member comes from the main menu's party index whenever the main menu is
 * open or none was assigned, and InputL/InputR step that index and rebuild the screen. Slots
 * holding a cursed item become Event rows that open errorMessage, while Cursed plays the curse
 * sound with input and music paused. EquipMenu calls UpdateStatus, SetDescription and CursedME
 * after changing equipment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipSetting : MenuRoot
{
    [SerializeField]
    private BattlePlayerImage battlePlayerImage;

    [SerializeField]
    private CharacterMenu characterMenu;

    [SerializeField]
    private TextMeshProUGUI Status;
    [SerializeField]
    private TextMeshProUGUI StatusChange;

    [SerializeField]
    private TextMeshProUGUI description1;
    [SerializeField]
    private TextMeshProUGUI description2;

    /// <summary>
    /// Shared message menu; the text of its first item is rewritten before each showing, both here
    /// and by EquipMenu.
    /// </summary>
    [SerializeField]
    private MenuRoot errorMessage;
    public MenuRoot ErrorMessage
    {
        get => errorMessage;
    }

    [SerializeField]
    Sprite cursedSprite;
    [SerializeField]
    AudioClip cursedSE;

    /// <summary>
    /// Set by EquipMenu when equipping curses the member; ChangeMenuRoot consumes it to show the
    /// curse message once.
    /// </summary>
    public bool IsOpenCursed = false;

    public bool IsInMainMenu
    {
        get
        {
            return RPGSceneManager.MainMenu.IsOpen;
        }
    }

    public BattlePlayer battlePlayerEquip;
    /// <summary>
    /// An assigned member is used only outside the main menu. Otherwise the getter falls back to
    /// the party member at the main menu's index.
    /// </summary>
    public BattlePlayer BattlePlayerEquip
    {
        get
        {
            if (IsInMainMenu || battlePlayerEquip == null)
            {
                return RPGSceneManager.BattleManager.Party[Party];
            }

            return battlePlayerEquip;
        }
        set => battlePlayerEquip = value;
    }

    int party = 0;
    private int Party
    {
        get
        {
            party = RPGSceneManager.MainMenu.Party;
            return party;
        }
        // Writes through to the main menu and reads the value back, so the cached index is
        // whatever the main menu keeps after assignment.
        set
        {
            RPGSceneManager.MainMenu.Party = value;
            party = RPGSceneManager.MainMenu.Party;
        }
    }

    protected override void IndexSetting()
    {
        base.IndexSetting();

        StatusChange.text = null;

        SetDescription(GetItem(_index));
    }

    public void SetDescription(Item item)
    {
        if (item == null)
        {
            description1.text = "";
            description2.text = "";
            return;
        }

        description1.text = item.Description;
        description2.text = item.DescriptionStatus;
    }

    /// <summary>
    /// Maps a row index to the worn item in the order weapon, shield, armor, helmet, matching
    /// GetItenKind; any other index yields null.
    /// </summary>
    private Item GetItem(int idx)
    {
        if (idx == 0)
        {
            return BattlePlayerEquip.BattleParameter.AttackWeapon;
        }
        else if (idx == 1)
        {
            return BattlePlayerEquip.BattleParameter.Shield;
        }
        else if (idx == 2)
        {
            return BattlePlayerEquip.BattleParameter.Armor;
        }
        else if (idx == 3)
        {
            return BattlePlayerEquip.BattleParameter.Helmet;
        }

        return null;
    }

    /// <summary>
    /// Maps a row index to a slot kind in the same order as GetItem; other indices fall back to
    /// ItemKind.Item.
    /// </summary>
    private ItemKind GetItenKind(int idx)
    {
        if (idx == 0)
        {
            return ItemKind.Weapon;
        }
        else if (idx == 1)
        {
            return ItemKind.Shield;
        }
        else if (idx == 2)
        {
            return ItemKind.Armor;
        }
        else if (idx == 3)
        {
            return ItemKind.Helmet;
        }

        return ItemKind.Item;
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();

        // Rebuilds the current row's slot submenu so its list reflects the current inventory and
        // member.
        CurrentItem.MoveTargetObj.Reflesh();
        CurrentItem.MoveTargetObj.ColorOff();

        UpdateStatus();
        // name carries across iterations, so the message ends up naming the last cursed slot that
        // holds an item.
        string name = "";
        for (int i = 0; i < MenuItems.Length; i++)
        {
            if (BattlePlayerEquip.IsCursed(GetItenKind(i)))
            {
                MenuItems[i].CurrentKind = MenuItem.Kind.Event;

                if (GetItem(i) != null)
                    name = GetItem(i).NameItem;

                errorMessage.MenuItems[0].Text = Localize.Get("MENU_MESSAGE01", Local.OTHER).Replace("{item}", name);
            }
            else
            {
                MenuItems[i].CurrentKind = MenuItem.Kind.NextMenu;
            }
        }

        // After a new curse, the message switches to MENU_MESSAGE02 with that name and opens at
        // once, and the flag is cleared so it shows only once.
        if (IsOpenCursed)
        {
            errorMessage.MenuItems[0].Text = Localize.Get("MENU_MESSAGE02", Local.OTHER).Replace("{item}", name);
            IsOpenCursed = false;
            MoveEventCursed();
        }

        SetDescription(GetItem(_index));
    }

    /// <summary>
    /// Handler for cursed rows: shows MENU_MESSAGE01 naming the item in the highlighted slot, or an
    /// empty name if that slot is empty.
    /// </summary>
    public void OnClickCursedItem()
    {
        string name = "";
        if (GetItem(_index) != null)
            name = GetItem(_index).NameItem;

        errorMessage.MenuItems[0].Text = Localize.Get("MENU_MESSAGE01", Local.OTHER).Replace("{item}", name);
        MoveEventCursed();
    }

    /// <summary>
    /// Starts the curse sequence and opens errorMessage as the next menu; the coroutine runs
    /// alongside the menu change.
    /// </summary>
    public void MoveEventCursed()
    {
        StartCoroutine(Cursed());

        MenuParent.NextMenuRoot(this, errorMessage);
    }

    public void CursedME()
    {
        StartCoroutine(Cursed());
    }

    /// <summary>
    /// Blocks player input and pauses the music while the curse sound plays for 2.5 seconds, then
    /// restores both.
    /// </summary>
    private System.Collections.IEnumerator Cursed()
    {
        PlayerInputManager.IsInputEnable = false;

        AudioManager.PauseBbm();
        AudioManager.PlaySE(cursedSE);  // 呪い効果音
        yield return new WaitForSeconds(2.5f);
        AudioManager.ResumeBgm();

        PlayerInputManager.IsInputEnable = true;
        yield break;

    }

    /// <summary>
    /// Redraws the portrait, character panel, stats and all rows from BattlePlayerEquip. Cursed
    /// slots show cursedSprite instead of the item icon, and empty slots show a dash with no icon.
    /// </summary>
    public void UpdateStatus()
    {
        battlePlayerImage.SetImages(BattlePlayerEquip.PlayerImages);
        characterMenu.UpdateText(BattlePlayerEquip);

        Status.text = null;
        Status.text += "：　";
        Status.text += BattlePlayerEquip.BattleParameter.Attack.ToString() + "\n";
        Status.text += "：　";
        Status.text += BattlePlayerEquip.BattleParameter.Defense.ToString() + "\n";

        StatusChange.text = null;

        for (int i = 0; i < MenuItems.Length; i++)
        {
            if (GetItem(i) == null)
            {
                MenuItems[i].Text = "　-";
                MenuItems[i].Icon.GetComponent<SpriteRenderer>().sprite = null;
            }
            else
            {
                MenuItems[i].Text = "　" + GetItem(i).NameItem;

                if (BattlePlayerEquip.IsCursed(GetItenKind(i)))
                {
                    MenuItems[i].Icon.GetComponent<SpriteRenderer>().sprite = cursedSprite;
                }
                else
                {
                    MenuItems[i].Icon.GetComponent<SpriteRenderer>().sprite = GetItem(i).Icon;
                }
            }
        }
    }

    public override void InputL()
    {
        base.InputL();

        // Index is saved around ChangeMenuRoot so the cursor stays on the same slot for the next
        // member.
        int indexTmp = Index;
        Party--;
        ChangeMenuRoot();
        Index = indexTmp;
        AudioManager.PlayDecideSE();
    }

    public override void InputR()
    {
        base.InputR();

        int indexTmp = Index;
        Party++;
        ChangeMenuRoot();
        Index = indexTmp;
        AudioManager.PlayDecideSE();
    }
}
