/*
 * Status screen controller that keeps the shared MainMenu party selection. It pushes the chosen
 * character, together with the scene manager, into StatusMenu, so the spell and skill pages are
 * filled as well.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StatusMenuRoot : MenuRoot
{
    [SerializeField] StatusMenu StatusMenu;

    int party;
    public int Party
    {
        set
        {
            RPGSceneManager.MainMenu.Party = value;
            party = RPGSceneManager.MainMenu.Party;
            setParty(party);
        }
        get
        {
            party = RPGSceneManager.MainMenu.Party;
            return party;
        }
    }

    private void setParty(int party)
    {
        StatusMenu.UpdateText(RPGSceneManager.BattleManager.Party[party], RPGSceneManager);
        AudioManager.PlayDecideSE();
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        Party = Party;
    }

    /// <summary>
    /// Each switch reruns ChangeMenuRoot, whose Party = Party refreshes the sheet and plays the
    /// decide sound.
    /// </summary>
    public override void InputR()
    {
        base.InputR();
        Party++;
        ChangeMenuRoot();
    }
    public override void InputL()
    {
        base.InputL();
        Party--;
        ChangeMenuRoot();
    }

    /// <summary>
    /// Resets to page 0 so the next opening starts on the stats page.
    /// </summary>
    public override void Close()
    {
        base.Close();
        StatusMenu.Page = 0;
    }
}
