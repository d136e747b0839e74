using UnityEngine;
public class BattlePartyTargetMenuRoot : MenuRoot
{
    protected override void ResetIndex()
    {
        base.ResetIndex();
        if (GameManager.IsRememberCommand)
        {
            int party = RPGSceneManager.BattleSystem.NowInputtingParty;
            // The remembered TargetParty is a party slot; its row counts the members before it.
            int target = RPGSceneManager.BattleManager.Party[party].PreInputCommand.TargetParty;
            int row = 0;
            for (int i = 0; i < target; i++)
            {
                if (RPGSceneManager.BattleManager.Party[i] != null)
                {
                    row++;
                }
            }
            Index = row;
        }
    }
}
