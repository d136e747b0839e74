/*
 * Party list for renaming. Cursor moves store the highlighted member in NameChange. Deciding opens
 * NameSetting with that member's images and current name, waits for it to finish, and then applies
 * the entered name.
 */
using UnityEngine;
using System.Collections;

public class NameChangeMenuRoot : AllPlayersMenuRoot
{
    [SerializeField] private NameChange NameChange;
    [SerializeField] private StatusMenu statusMenu;
    [SerializeField] private NameSetting NameSetting;

    protected override void IndexSetting(){
        base.IndexSetting();
        statusMenu.gameObject.SetActive(((MenuItemPlayer)MenuItems[_index]).BattlePlayer != null);
        statusMenu.UpdateText(((MenuItemPlayer)MenuItems[_index]).BattlePlayer, null);
        NameChange.NameChangePlayer = ((MenuItemPlayer)MenuItems[_index]).BattlePlayer;
    }

    public override IEnumerator InputDecideCo()
    {
        yield return NameSetting.Open(NameChange.NameChangePlayer.PlayerImages, NameChange.NameChangePlayer.CharaName);
        // An empty entry leaves the existing name unchanged.
        if(NameSetting.InputName != "")NameChange.NameChangePlayer.CharaName = NameSetting.InputName;
        Index = _index;
        yield return null;
    }
}
