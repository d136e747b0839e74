/*
 * Character-selection menu whose cursor walks party slots, optionally skipping empty ones. When
 * nullPlayerIndex is false, the Index setter steps over null slots in the direction of travel and
 * ChangeMenuRoot hides trailing empty rows.
 */
using UnityEngine;

public class PlayersMenuRoot : MenuRoot
{
    [SerializeField] bool nullPlayerIndex = true;

    /// <summary>
    /// Holds the first non-null party slot, or 0 when empty slots are selectable; it is set in
    /// ChangeMenuRoot.
    /// </summary>
    int partyTopNum = 0;
    
    public override int Index
    {
        get { return base.Index; }
        set
        {
            int old = _index;
            int value2 = value;
            bool top = old <= value2;
            if (value2 < 0)
            {
                value2 = RPGSceneManager.BattleManager.Party.Length - 1;
            }
            else if (value2 > RPGSceneManager.BattleManager.Party.Length - 1)
            {
                value2 = 0;
            }
            // A jump of more than one slot is read as a wrap and reverses the direction: with 6
            // slots, going from old 5 to new 0 gives top = false at first, but 0 - 5 < -1 turns it
            // into forward.
            if (value2 - old > 1) top = false;
            if (value2 - old < -1) top = true;
            while (!nullPlayerIndex)
            {
                if (RPGSceneManager.BattleManager.Party[value2] != null)
                {
                    break;
                }

                if(top)
                {
                    value2++;
                }
                else
                {
                    // During a long press while moving backward, the cursor stops at the first
                    // occupied slot instead of wrapping to the end.
                    if(MenuParent.IsLongTap && value2 <= partyTopNum)
                    {
                        _index = partyTopNum;
                        return;
                    }

                    value2--;
                }

                if (value2 < 0)
                {
                    value2 = RPGSceneManager.BattleManager.Party.Length - 1;
                }
                else if (value2 > RPGSceneManager.BattleManager.Party.Length - 1)
                {
                    value2 = 0;
                }
            }
            _index = value2;
            _index = Mathf.Clamp(_index, 0, ActiveItemCount - 1);
            IndexSetting();
        }
    }

    /// <summary>
    /// メニューアイテムの設定
    /// </summary>
    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        bool non = false;
        // Walks the rows from last to first. Once one row is shown, every earlier row is shown
        // too, so only trailing empty slots are hidden. Party[i] is read for each row, so the
        // party needs at least as many slots as rows.
        for (int i = MenuItems.Length-1; i >= 0; i--)
        {
            if(non) MenuItems[i].gameObject.SetActive(non);
            else
            {
                non = nullPlayerIndex || RPGSceneManager.BattleManager.Party[i] != null;
                MenuItems[i].gameObject.SetActive(non);
            }
        }
        if (nullPlayerIndex)
        {
            partyTopNum = 0;
        }
        else
        {
            for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
            {
                if(RPGSceneManager.BattleManager.Party[i] != null)
                {
                    partyTopNum = i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Puts the cursor on the first non-null party slot, whatever nullPlayerIndex says, so the
    /// party needs at least one member.
    /// </summary>
    protected override void ResetIndex()
    {
        int index = 0;
        while(true)
        {
            if(RPGSceneManager.BattleManager.Party[index] != null)
            {
                break;
            }
            index++;
        }
        _index = index;
        IndexSetting();
    }
}
