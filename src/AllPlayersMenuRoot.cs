/*
 * Builds a scrollable list of battle players for a menu: party members first, then the roster,
 * each filtered by JudgeListItem. ChangeMenuRoot rebuilds the list before the base menu logic
 * runs. IndexSetting then maps the visible item slots onto that list at the current scroll offset,
 * so the list must be built before the slots are refreshed. The slot just after the last player
 * becomes a back entry, and slots beyond it are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllPlayersMenuRoot : MenuRoot
{
    protected string lastMenuItem = "MAINMENU_BACKMENU";

    protected List<BattlePlayer> players = new List<BattlePlayer>();

    [SerializeField] protected MenuRoot NextMenu;

    [SerializeField] protected MenuRoot ErrorMenu;
    [SerializeField] protected MenuItem errorItem;


    /// <summary>
    /// Counts every party member and roster character plus the back entry, whatever JudgeListItem
    /// accepts. Example: 10 roster, 3 party, 8 active items, column 2: total is 14, and
    /// (14-8-1)/2+1 gives 3.
    /// </summary>
    protected override int MaxScroll
    {
        get
        {
            if (RPGSceneManager.BattleManager.PlayableChara.Count + RPGSceneManager.BattleManager.NumberPartyMember + 1 > base.ActiveItemCount)
            {
                //最後のメニューの「戻る」もカウントしているので＋１しました
                return (RPGSceneManager.BattleManager.PlayableChara.Count + RPGSceneManager.BattleManager.NumberPartyMember + 1 - base.ActiveItemCount- 1) / this.column + 1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Kind given to every slot that shows a player.
    /// </summary>
    [SerializeField] private MenuItem.Kind menuItemKindDefault;

    /// <summary>
    /// 開幕にカーソル位置調整
    /// </summary>
    public override void ChangeMenuRoot()
    {
        this.InitList();
        base.ChangeMenuRoot();
    }

    /// <summary>
    /// カーソル位置調整終わり！
    /// </summary>
    protected override void IndexSetting()
    {
        // The base step runs first so that Scroll is current before the slots are filled.
        base.IndexSetting();
        this.UpdateMenuList();
    }

    /// <summary>
    /// Party slots can hold null; those are skipped. The players list is cleared first, so calling
    /// this again does not duplicate entries.
    /// </summary>
    protected virtual void InitList()
    {
        this.players.Clear();

        for (int i = 0; i < this.RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (this.RPGSceneManager.BattleManager.Party[i] != null && this.JudgeListItem(this.RPGSceneManager.BattleManager.Party[i]))
            {
                this.players.Add(this.RPGSceneManager.BattleManager.Party[i]);
            }
        }
        
        for (int i = 0; i < this.RPGSceneManager.BattleManager.PlayableChara.Count; i++)
        {
            if (this.JudgeListItem(this.RPGSceneManager.BattleManager.PlayableChara[i]))
            {
                this.players.Add(this.RPGSceneManager.BattleManager.PlayableChara[i]);
            }
        }
    }

    /// <summary>
    /// Filter hook for subclasses; the default keeps every player.
    /// </summary>
    protected virtual bool JudgeListItem(BattlePlayer battlePlayer)
    {
        return true;
    }

    public virtual void UpdateMenuList()
    {
        for (int i = 0; i < this.MenuItems.Length; i++)
        {
            // The cast throws if any item is not a MenuItemPlayer.
            MenuItemPlayer menuItemChara = (MenuItemPlayer)MenuItems[i];
            menuItemChara.gameObject.SetActive(true);

            // Slot i shows list entry i + Scroll*column. With column 2 and Scroll 1, slot 0 shows
            // player 2.
            if (players.Count > i + this.Scroll * this.column)
            {
                menuItemChara.IsActiveIcon(true);
                BattlePlayer battlePlayer = this.players[i + this.Scroll * this.column];
                menuItemChara.UpdateText(battlePlayer);
                menuItemChara.CurrentKind = menuItemKindDefault;
                menuItemChara.MoveTargetObj = NextMenu;
            }
            else if (players.Count == i + this.Scroll * this.column)
            {
                menuItemChara.IsActiveIcon(false);
                menuItemChara.UpdateText(null);
                // The icon is hidden and the text cleared before the back label is written, so no
                // player data is left on this slot.
                menuItemChara.Text = Localize.Get(lastMenuItem, Local.OTHER);// "もどる";
                menuItemChara.CurrentKind = MenuItem.Kind.BackMenu;
            }
            else
            {
                menuItemChara.gameObject.SetActive(false);
            }
        }
    }
}
