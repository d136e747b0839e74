/*
 * Field-only magic that raises one stat of a chosen ally by 1, capped at 99. It then shows a
 * message and yields true if the stat rose and false otherwise, with statusNum picking the stat
 * and its localized label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/StatusUp")]
public class StatusUp : Magic
{
    /// <summary>
    /// The values map as 0 STR, 1 VIT, 2 AGI, 3 IQ, 4 PIE and 5 LUC, and each case reads and raises
    /// the matching BattleParameter field.
    /// </summary>
    [SerializeField] private int statusNum;
    /// <summary>
    /// Usable only from the field menu; BattleAction just yields null.
    /// </summary>
    public override bool Field => true;
    public override bool Battle => false;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        var player = RPGSceneManager.BattleManager.Party[target];
        string statusKey = "";
        bool flg = false;
        // Any statusNum outside 0 to 5 changes nothing and leaves statusKey empty, so the "no
        // change" message is shown. A dead ally goes through as -1, so nothing is raised.
        switch (player.BattleParameter.Dead ? -1 : statusNum)
        {
            case 0: statusKey = Localize.Get("STR", Local.OTHER);
                // A stat of 98 rises to 99 and succeeds, while at 99 the cap is hit and flg stays
                // false. The other five cases follow the same rule.
                if (player.BattleParameter.str < 99)
                {
                    flg = true;
                    player.BattleParameter.str++;
                }
                else
                {
                    flg = false;
                }
                break;

            case 1:
                statusKey = Localize.Get("VIT", Local.OTHER);
                if (player.BattleParameter.vit < 99)
                {
                    flg = true;
                    player.BattleParameter.vit++;
                }
                else
                {
                    flg = false;
                }
                break;

            case 2:
                statusKey = Localize.Get("AGI", Local.OTHER);
                if (player.BattleParameter.agi < 99)
                {
                    flg = true;
                    player.BattleParameter.agi++;
                }
                else
                {
                    flg = false;
                }
                break;

            case 3:
                statusKey = Localize.Get("IQ", Local.OTHER);
                if (player.BattleParameter.iq < 99)
                {
                    flg = true;
                    player.BattleParameter.iq++;
                }
                else
                {
                    flg = false;
                }
                break;

            case 4:
                statusKey = Localize.Get("PIE", Local.OTHER);
                if (player.BattleParameter.pie < 99)
                {
                    flg = true;
                    player.BattleParameter.pie++;
                }
                else
                {
                    flg = false;
                }
                break;

            case 5:
                statusKey = Localize.Get("LUC", Local.OTHER);
                if (player.BattleParameter.luc < 99)
                {
                    flg = true;
                    player.BattleParameter.luc++;
                }
                else
                {
                    flg = false;
                }
                break;
        }
        // For a dead ally the result is false and no message is shown.
        if (player.BattleParameter.Dead)
        {
            yield return false;
        }
        else if (flg)
        {
            // The success text plays the larger decide sound and names the ally and the stat
            // label.
            string message = Localize.Get("MESSAGE_STATUS_UP", Local.OTHER);
            message = message.Replace("{name}",player.CharaName).Replace("{status}",statusKey);
            AudioManager.PlayDecideLargeSE();
            // The message box coroutine runs to its end before the result is yielded, so the
            // caller gets true only after it finishes.
            yield return RPGSceneManager.MessageBox.Open(message);
            yield return true;
        }
        else
        {
            // Failure plays the normal decide sound and yields false after its message.
            string message = Localize.Get("MESSAGE_STATUS_UP_NO", Local.OTHER);
            message = message.Replace("{name}", player.CharaName).Replace("{status}", statusKey);
            AudioManager.PlayDecideSE();
            yield return RPGSceneManager.MessageBox.Open(message);
            yield return false;
        }
    }
}
