/*
 * Party list for deleting a character. Each cursor move shows the member's status and hands the
 * member, or null on an empty slot, to DeleteCharacter. Only the main character is routed to
 * ErrorMenu, whose message is set when this menu takes over.
 */
using UnityEngine;

public class DeleteCharacterMenuRoot : AllPlayersMenuRoot
{
    [SerializeField] private StatusMenu statusMenu;
    [SerializeField] private DeleteCharacter DeleteCharacter;

    protected override void IndexSetting()
    {
        base.IndexSetting();
        statusMenu.gameObject.SetActive(((MenuItemPlayer)MenuItems[_index]).BattlePlayer != null);
        statusMenu.UpdateText(((MenuItemPlayer)MenuItems[_index]).BattlePlayer, null);
        DeleteCharacter.DeleteBattlePlayer = ((MenuItemPlayer)MenuItems[_index]).BattlePlayer;
    }

    public override void ChangeMenuRoot(){
        base.ChangeMenuRoot();
        errorItem.Text = Localize.Get("GUILD_MESSAGE51", Local.OTHER);
    }


    public override void UpdateMenuList()
    {
        base.UpdateMenuList();
        for (int i = 0; i < MenuItems.Length; i++)
        {
            BattlePlayer battlePlayer = ((MenuItemPlayer)MenuItems[i]).BattlePlayer;
            // Unlike class change, a member's condition does not block deletion; only the main
            // character does.
            if(battlePlayer != null && battlePlayer.IsMainCharacter)
            {
                MenuItems[i].MoveTargetObj = ErrorMenu;
            }else{
                MenuItems[i].MoveTargetObj = NextMenu;
            }
        }
    }
}
