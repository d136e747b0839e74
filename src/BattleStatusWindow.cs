/*
 * Mirrors the battle party onto BattleStatusItem slots by index: slot i shows Party[i], or is
 * hidden when that member is null. InitializeStatus snaps names and HP bars, while UpdateStatus
 * animates HP changes. The command methods forward to a single slot.
 */
using UnityEngine;

public class BattleStatusWindow : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;
    [SerializeField] BattleStatusItem[] statusItem = new BattleStatusItem[5];

    /// <summary>
    /// Calls UpdateHP so that changes animate. Names are left untouched.
    /// </summary>
    public void UpdateStatus()
    {
        BattleManager bm = this.RPGSceneManager.BattleManager;
        for (int i = 0; i < bm.Party.Length; i++)
        {
            if(bm.Party[i] != null)
            {
                statusItem[i].gameObject.SetActive(true);
                statusItem[i].UpdateHP(bm.Party[i].BattleParameter.MaxHP, bm.Party[i].BattleParameter.HP, bm.Party[i].BattleParameter.Condition);
            }
            else
            {
                statusItem[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// ResetHP sets the bars instantly, using the battle system's speed.
    /// </summary>
    public void InitializeStatus()
    {
        BattleManager bm = this.RPGSceneManager.BattleManager;
        for (int i = 0; i < bm.Party.Length; i++)
        {
            if (bm.Party[i] == null)
            {
                statusItem[i].gameObject.SetActive(false);
            }
            else
            {
                statusItem[i].gameObject.SetActive(true);
                statusItem[i].PlayerName = bm.Party[i].charaName;
                statusItem[i].ResetHP(bm.Party[i].BattleParameter.MaxHP, bm.Party[i].BattleParameter.HP, bm.Party[i].BattleParameter.Condition, RPGSceneManager.BattleSystem.BattleSpeed);
            }

        }
    }

    /// <summary>
    /// Clears as many slots as Party has entries.
    /// </summary>
    public void CommandNameReset()
    {
        BattleManager bm = this.RPGSceneManager.BattleManager;
        for (int i = 0; i < bm.Party.Length; i++)
        {
            statusItem[i].SetCommand("");
        }
    }

    public void SetCommand(int party, string commandName)
    {
        statusItem[party].SetCommand(commandName);
    }
    public void SetCommandOpen(int party)
    {
        statusItem[party].SetCommandOpen();
    }
}
