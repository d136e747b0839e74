/*
 * Current-party list used in party editing. Rows mirror BattleManager.Party slot by slot: empty
 * slots become event items with no target, and filled ones lead to NextMenu. The highlighted slot
 * is handed to partyMake both when this menu takes over and on each cursor move. DecideItem
 * prepares NextMenu's first item, and Right or R switch back to the other list on the same row.
 */
using UnityEngine;

public class NowPartyCharaMake : MenuRoot
{
    [SerializeField] private PartyMake partyMake;
    [SerializeField] private MenuRoot NextMenu;
    [SerializeField] private MenuItem errorItem;
    public override void Reflesh()
    {
        // The rows are rebuilt from the party before the base refresh runs.
        UpdateMenuList();
        base.Reflesh();
    }
    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        // An empty slot hands null to partyMake.
        partyMake.BattlePlayer = RPGSceneManager.BattleManager.Party[_index];
    }
    protected override void IndexSetting()
    {
        base.IndexSetting();
        partyMake.BattlePlayer = RPGSceneManager.BattleManager.Party[_index];
    }
    public void UpdateMenuList()
    {
        // Row i reads Party[i], so Party needs at least as many slots as there are rows.
        for (int i = 0; i < MenuItems.Length; i++)
        {
            ((MenuItemPlayer)MenuItems[i]).IsActiveIcon(true);
            ((MenuItemPlayer)MenuItems[i]).UpdateText(RPGSceneManager.BattleManager.Party[i]);
            if (RPGSceneManager.BattleManager.Party[i] == null)
            {
                MenuItems[i].CurrentKind = MenuItem.Kind.Event;
                MenuItems[i].MoveTargetObj = null;
            }
            else
            {
                MenuItems[i].CurrentKind = MenuItem.Kind.NextMenu;
                MenuItems[i].MoveTargetObj = NextMenu;
            }
        }
    }

    public void SelectNull()
    {
        AudioManager.PlayCancelSE();
    }

    public override void DecideItem()
    {
        if (RPGSceneManager.BattleManager.Party[Index] != null)
        {
            NextMenu.MenuItems[0].Text = Localize.Get("GUILD_MESSAGE39", Local.OTHER);
            // A last remaining member cannot be removed. This is checked before the main-character
            // test, so a lone main character gets this message.
            if (RPGSceneManager.BattleManager.NumberPartyMember <= 1)
            {
                NextMenu.MenuItems[0].CurrentKind = MenuItem.Kind.NextMenu;
                errorItem.Text = Localize.Get("GUILD_MESSAGE44", Local.OTHER);
            }
            else if (RPGSceneManager.BattleManager.Party[Index].IsMainCharacter)
            {
                NextMenu.MenuItems[0].CurrentKind = MenuItem.Kind.NextMenu;
                errorItem.Text = Localize.Get("GUILD_MESSAGE45", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.MainCharacterName);
            }
            else
            {
                // Only here is removal allowed; the other two branches send the item on toward the
                // error menu.
                NextMenu.MenuItems[0].CurrentKind = MenuItem.Kind.Event;
            }
        }
    }

    private void SwithMenuRoot()
    {
        // Index is copied before CancelForce. The copy is then set on whatever menu MenuParent
        // reports as current, so the cursor row carries over.
        int Index = this.Index;
        MenuParent.CancelForce();
        AudioManager.PlayDecideSE();
        MenuParent.CurrentMenuObj.Index = Index;
    }
    public override void InputRight()
    {
        base.InputRight();
        SwithMenuRoot();
    }
    public override void InputR()
    {
        base.InputR();
        SwithMenuRoot();
    }
}
