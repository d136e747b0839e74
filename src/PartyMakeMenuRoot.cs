using UnityEngine;
using UnityEngine.UI;

public class PartyMakeMenuRoot : MenuRoot
{
    [SerializeField] private PartyMake partyMake;
    [SerializeField] private MenuRoot NextMenu;
    public MenuRoot PartyMenu;
    [SerializeField] private MenuItem errorItem;
    [SerializeField] private string lastMenuItemKey = "MAINMENU_BACKMENU";
    /// <summary>
    /// The key is localized on every read, so the back item follows the current language.
    /// </summary>
    private string LastMenuItem { get { return Localize.Get(lastMenuItemKey, Local.OTHER); } }

    /// <summary>
    /// Scroll steps needed to reach the last entry, counting the back item. For example, with 10
    /// characters, 8 active rows and 2 columns: (11 − 8 − 1) / 2 + 1 = 2. It is 0 when every entry
    /// fits.
    /// </summary>
    protected override int MaxScroll
    {
        get
        {
            if (RPGSceneManager.BattleManager.PlayableChara.Count + 1 > ActiveItemCount)
            {
                return ((RPGSceneManager.BattleManager.PlayableChara.Count + 1 - ActiveItemCount - 1) / column) + 1;
            }
            return 0;
        }
    }

    protected override void IndexSetting()
    {
        base.IndexSetting();
        UpdateMenuList();
        // Converts the visible row into a PlayableChara position; the back item's position gives
        // null.
        int index = Index + Scroll * column;
        if (index < RPGSceneManager.BattleManager.PlayableChara.Count)
        {
            partyMake.BattlePlayer = RPGSceneManager.BattleManager.PlayableChara[index];
        }
        else
        {
            partyMake.BattlePlayer = null;
        }
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
    }

    /// <summary>
    /// Rows with a character lead to NextMenu, the row right after the last character becomes the
    /// back item, and any rows past that are hidden.
    /// </summary>
    public void UpdateMenuList()
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItemPlayer MIPlayer = (MenuItemPlayer)MenuItems[i];
            MIPlayer.gameObject.SetActive(true);
            if (RPGSceneManager.BattleManager.PlayableChara.Count > i + Scroll * column)
            {
                MIPlayer.IsActiveIcon(true);
                BattlePlayer battlePlayer = RPGSceneManager.BattleManager.PlayableChara[i + Scroll * column];
                MIPlayer.UpdateText(battlePlayer);
                MIPlayer.CurrentKind = MenuItem.Kind.NextMenu;
                MIPlayer.MoveTargetObj = NextMenu;
            }
            else if (RPGSceneManager.BattleManager.PlayableChara.Count == i + Scroll * column)
            {
                MIPlayer.IsActiveIcon(false);
                MIPlayer.Text = LastMenuItem;
                MIPlayer.CurrentKind = MenuItem.Kind.BackMenu;
            }
            else
            {
                MIPlayer.gameObject.SetActive(false);
            }
        }
    }

    public override void DecideItem()
    {
        // The back item is skipped here and left to the base behavior.
        if (RPGSceneManager.BattleManager.PlayableChara.Count != Index + Scroll * column)
        {
            NextMenu.MenuItems[0].Text = Localize.Get("GUILD_MESSAGE42", Local.OTHER);
            // A full party sends the item on toward the error message; otherwise it becomes an
            // event that does the adding.
            if (RPGSceneManager.BattleManager.NumberPartyMember == RPGSceneManager.BattleManager.Party.Length)
            {
                NextMenu.MenuItems[0].CurrentKind = MenuItem.Kind.NextMenu;
                errorItem.Text = Localize.Get("GUILD_MESSAGE43", Local.OTHER);
            }
            else
            {
                NextMenu.MenuItems[0].CurrentKind = MenuItem.Kind.Event;
            }
        }
    }

    private void SwithMenuRoot()
    {
        int Index = this.Index;

        // The current row briefly targets PartyMenu as a NextMenu item, and a simulated decide
        // through MenuParent switches to PartyMenu. The row's target and kind are then restored so
        // later decides here behave as before. After that, this menu is hidden and PartyMenu's
        // cursor is put on the same row.
        MenuItem.Kind kind = CurrentItem.CurrentKind;
        MenuItems[Index].MoveTargetObj = PartyMenu;
        MenuItems[Index].CurrentKind = MenuItem.Kind.NextMenu;
        MenuParent.InputDecideKey();
        MenuItems[Index].MoveTargetObj = NextMenu;
        MenuItems[Index].CurrentKind = kind;

        StartAnime("Hidden");
        PartyMenu.Index = Index;
    }
    public override void InputLeft()
    {
        base.InputLeft();
        SwithMenuRoot();
    }

    public override void InputL()
    {
        base.InputL();
        SwithMenuRoot();
    }

}
