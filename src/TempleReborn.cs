/*
 * Lists the characters in Temple.PlayerList for selection. Moving the index shows the highlighted
 * character in the status panel and makes that character the Temple's TargetPlayer.
 */
using UnityEngine;

public class TempleReborn : AllPlayersMenuRoot {
    [SerializeField] private Temple Temple;
    [SerializeField] private StatusMenu statusMenu;

    /// <summary>
    /// E.g. 9 listed plus 1 is 10 entries; with 6 visible and 2 columns, (10 - 6 - 1) / 2 + 1 = 2
    /// scroll steps.
    /// </summary>
    protected override int MaxScroll => Temple.PlayerList.Count + 1 > ActiveItemCount ? (Temple.PlayerList.Count + 1 - ActiveItemCount - 1) / column + 1 : 0;

    protected override void IndexSetting() {
        base.IndexSetting();

        // The panel is hidden on an empty entry, and its null player still becomes TargetPlayer.
        statusMenu.gameObject.SetActive(((MenuItemPlayer)MenuItems[_index]).BattlePlayer != null);
        statusMenu.UpdateText(((MenuItemPlayer)MenuItems[_index]).BattlePlayer, null);
        Temple.TargetPlayer = ((MenuItemPlayer)MenuItems[_index]).BattlePlayer;
    }

    protected override bool JudgeListItem(BattlePlayer battlePlayer) {
        return Temple.PlayerList.Contains(battlePlayer);
    }
}
