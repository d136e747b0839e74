/*
 * Battle spell that a caster can use only while IsUsedOnsoku is unset; a second cast shows a miss
 * message and waits 2 s divided by battle speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName ="Magic/StopMagic")]
public class StopMagic : Magic
{
    [SerializeField] private Condition Condition;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        var BattleSystem = RPGSceneManager.BattleSystem;
        float battleSpeed = BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        yield return base.BattleAction(RPGSceneManager, party, target);
        // The check is on the caster's slot, party, not on target.
        if (BattleManager.Party[party].BattleParameter.IsUsedOnsoku)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
            yield return new WaitForSeconds(2f / battleSpeed);
        }
        else
        {
            // Marks the caster as used and active in the stop, sets TimeStop to 4 and pauses the
            // background music.
            BattleManager.Party[party].BattleParameter.IsUsedOnsoku = true;
            BattleManager.Party[party].BattleParameter.IsActiveInTimeStop = true;
            RPGSceneManager.BattleSystem.TimeStop = 4;
            BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
            AudioManager.PauseBbm();
            yield return new WaitForSeconds(1f / battleSpeed);
            yield return null;
        }
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        // Yields null with no effect outside battle.
        yield return null;
    }
}
