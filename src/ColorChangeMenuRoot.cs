/*
 * Party list for changing a member's color variant. Cursor moves feed the member's race and class
 * into the color preview menu. OnClickColor copies the chosen variant to the member, refreshes
 * their images and status, and closes the color menu. The main character's row is greyed and
 * turned into an event item.
 */
using UnityEngine;

public class ColorChangeMenuRoot : AllPlayersMenuRoot
{
    [SerializeField] private StatusMenu statusMenu;
    [SerializeField] private CharaColorMenuRoot charaColorMenuRoot;

    /// <summary>
    /// Re-read on every access from the item under the cursor; it is null on an empty slot.
    /// </summary>
    private BattlePlayer SelectedBattlePlayer=>((MenuItemPlayer)MenuItems[_index]).BattlePlayer;

    protected override void IndexSetting()
    {
        base.IndexSetting();
        statusMenu.gameObject.SetActive(SelectedBattlePlayer != null);
        statusMenu.UpdateText(SelectedBattlePlayer, null);
        // On an empty slot, the preview keeps the race and class of the last member shown.
        if(SelectedBattlePlayer != null){
            charaColorMenuRoot.Race = SelectedBattlePlayer.BattleParameter.Race;
            charaColorMenuRoot.ClassJob = SelectedBattlePlayer.BattleParameter.ClassJob;
        }
    }

    public void OnClickColor()
    {
        // With no member, nothing is changed, but the decide sound still plays and the menu still
        // closes.
        if(SelectedBattlePlayer != null){
            SelectedBattlePlayer.ImageNumber = charaColorMenuRoot.ImageNumber;
            SelectedBattlePlayer.RefleshPlayerImages();
            statusMenu.UpdateText(SelectedBattlePlayer, null);
        }
        AudioManager.PlayDecideLargeSE();
        MenuParent.CancelForce();
    }
    public void OnClickMainCharacter()
    {
        AudioManager.PlayCancelSE();
    }

    public override void UpdateMenuList()
    {
        base.UpdateMenuList();
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItemPlayer MIPlayer = (MenuItemPlayer)MenuItems[i];
            // Every row is reset to white first, so a grey tint does not stay on a row after
            // scrolling.
            MIPlayer.SetColor(Color.white);
            // The list position is i + Scroll * column, the row shifted by the scrolled lines. The
            // count test keeps rows past the end from indexing players.
            if (players.Count > i + Scroll * column && players[i + Scroll * column].IsMainCharacter)
            {
                MIPlayer.CurrentKind = MenuItem.Kind.Event;
                MIPlayer.SetColor(new Color(0x75 / 255f, 0x75 / 255f, 0x75 / 255f));
            }
        }
    }
}
