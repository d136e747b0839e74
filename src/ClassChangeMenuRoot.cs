/*
 * Party list for class change. Each cursor move shows the member's status, hands the member to
 * ClassChange and to the class menu, and picks the text the error menu will show. UpdateMenuList
 * routes the main character and any member not in Condition.ふつう to ErrorMenu, and everyone else to
 * NextMenu. IndexSetting's message choice follows the same rules. SetParameterText builds the
 * column of after-change values, and ChangeMenuRoot blanks that column when this menu takes over.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Lists every member for a class change. The main character and anyone whose condition is not
/// ふつう are sent to the error menu.
/// </summary>
public class ClassChangeMenuRoot : AllPlayersMenuRoot
{
    [SerializeField] private ClassChange classChange;
    [SerializeField] private StatusMenu statusMenu;
    [SerializeField] private ClassJobMenuRoot classJobMenuRoot;
    [SerializeField] private TextMeshProUGUI newClassParamText;

    protected override void IndexSetting(){
        base.IndexSetting();
        // An empty slot hides the status panel. classChange and the class menu still receive null,
        // and CharaClassUpdate then leaves every class at its locked default.
        statusMenu.gameObject.SetActive(((MenuItemPlayer)MenuItems[_index]).BattlePlayer != null);
        statusMenu.UpdateText(((MenuItemPlayer)MenuItems[_index]).BattlePlayer, null);
        classChange.BattlePlayer = ((MenuItemPlayer)MenuItems[_index]).BattlePlayer;
        classJobMenuRoot.CharaClassUpdate(((MenuItemPlayer)MenuItems[_index]).BattlePlayer);
        BattlePlayer battlePlayer = ((MenuItemPlayer)MenuItems[_index]).BattlePlayer;
        if(battlePlayer != null){
            // The main character is tested before any condition, so that message wins even when
            // the main character also has a bad condition.
            if(battlePlayer.IsMainCharacter){
                errorItem.Text = Localize.Get("GUILD_MESSAGE46", Local.OTHER).Replace("{name}",battlePlayer.CharaName);
            }else if(battlePlayer.BattleParameter.Condition == Condition.し){
                errorItem.Text = Localize.Get("GUILD_MESSAGE47", Local.OTHER).Replace("{name}",battlePlayer.CharaName);
            }else if(battlePlayer.BattleParameter.Condition == Condition.どく){
                errorItem.Text = Localize.Get("GUILD_MESSAGE48", Local.OTHER).Replace("{name}",battlePlayer.CharaName);
            }else if(battlePlayer.BattleParameter.Condition == Condition.せきか){
                errorItem.Text = Localize.Get("GUILD_MESSAGE49", Local.OTHER).Replace("{name}",battlePlayer.CharaName);
            }else if(battlePlayer.BattleParameter.Condition == Condition.のろい){
                errorItem.Text = Localize.Get("GUILD_MESSAGE50", Local.OTHER).Replace("{name}",battlePlayer.CharaName);
            }else{
                // Any other non-ふつう condition falls back to the main-character message.
                errorItem.Text = Localize.Get("GUILD_MESSAGE46", Local.OTHER).Replace("{name}",battlePlayer.CharaName);
            }
        }
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        // Passing false clears the preview text. An empty slot under the cursor passes the
        // default class, which is never read.
        BattlePlayer battlePlayer = ((MenuItemPlayer)MenuItems[_index]).BattlePlayer;
        SetParameterText(battlePlayer, battlePlayer != null ? battlePlayer.BattleParameter.ClassJob : default(ClassJob), false);
    }

    public override void UpdateMenuList()
    {
        base.UpdateMenuList();
        for (int i = 0; i < MenuItems.Length; i++)
        {
            BattlePlayer battlePlayer = ((MenuItemPlayer)MenuItems[i]).BattlePlayer;
            if(battlePlayer != null && battlePlayer.IsMainCharacter)
            {
                MenuItems[i].MoveTargetObj = ErrorMenu;
            }else if(battlePlayer != null && battlePlayer.BattleParameter.Condition != Condition.ふつう){
                MenuItems[i].MoveTargetObj = ErrorMenu;
            }else{
                MenuItems[i].MoveTargetObj = NextMenu;
            }
        }

    }

    /// <summary>
    /// With isActive false, the text is blanked and the method returns before battlePlayer is
    /// touched, so null is only usable on that path. Otherwise, three blank lines align the column
    /// with the status rows, followed by one "→ value" line per ParameterList entry. Each value
    /// comes from ClassChangeParameter for the target class.
    /// </summary>
    public void SetParameterText(BattlePlayer battlePlayer, ClassJob classJob, bool isActive)
    {
        if(!isActive)
        {
            newClassParamText.text = "";
            return;
        }
        newClassParamText.text = "\r\n\r\n\r\n";
        for (int i = 0; i < battlePlayer.BattleParameter.ParameterList.Length; i++)
        {
            newClassParamText.text = newClassParamText.text + "→ ";
            newClassParamText.text = newClassParamText.text + battlePlayer.ClassChangeParameter(classJob, i).ToString();
            newClassParamText.text = newClassParamText.text + "\r\n";
        }
    }

    public override void DecideItem()
    {
        base.DecideItem();
        // Assigned again on decide so ClassChange works on the confirmed member when SetNextMenu
        // picks the following step.
        classChange.BattlePlayer = ((MenuItemPlayer)MenuItems[_index]).BattlePlayer;
        classChange.SetNextMenu();
    }
}
