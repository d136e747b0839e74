using UnityEngine;
public class BattlePartyTargetMenuRoot : MenuRoot
{
    protected override void ResetIndex()
    {
        base.ResetIndex();
        if (GameManager.IsRememberCommand)
        {
            int party = RPGSceneManager.BattleSystem.NowInputtingParty;
            // The remembered TargetParty is used directly as the row, so it has to be a valid
            // member index.
            Index = RPGSceneManager.BattleManager.Party[party].PreInputCommand.TargetParty;
        }
    }
}
