/*
 * Base for enemy battle actions kept as ScriptableObject assets: subclasses override Action and
 * use the shared helpers to pick a party index to hit and to decide whether a status condition
 * lands. The default Action waits one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class EnemyAction : ScriptableObject
{
    public virtual IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        yield return null;
    }

    /// <summary>
    /// Draws a target and, if that member has Back set, draws once more. The second pick is kept
    /// even if it is also Back, so such members are hit less often but can still be hit.
    /// </summary>
    protected int GetPartyTarget(RPGSceneManager RPGSceneManager)
    {
        var party = RPGSceneManager.BattleManager.Party;
        var target = GetPartyTargetRandom(RPGSceneManager);

        if (party[target].BattleParameter.Back) { target = GetPartyTargetRandom(RPGSceneManager); }

        return target;
    }

    /// <summary>
    /// Living members with IsMamonoyobi set come first: if any exist, one of them is picked
    /// uniformly. Only when there are none is the whole party drawn from.
    /// </summary>
    protected int GetPartyTargetRandom(RPGSceneManager RPGSceneManager)
    {
        var party = RPGSceneManager.BattleManager.Party;
        var list = new List<int>();

        for (int i = 0; i < party.Length; i++)
        {
            if (party[i] == null) continue;
            if (party[i].BattleParameter.IsMamonoyobi && !party[i].BattleParameter.Dead) list.Add(i);
        }

        int targetInt = 0;

        if (list.Count != 0)
        {
            int cnt = Random.Range(0, list.Count);
            targetInt = list[cnt];
        }
        else
        {
            // Redraws until the index lands on a non-null member that is not Dead.
            do
            {
                targetInt = Random.Range(0, party.Length);
            }
            while (party[targetInt] == null || party[targetInt].BattleParameter.Dead);
        }
        
        return targetInt;
    }

    /// <summary>
    /// Checks run in order. A target already in a condition other than ふつう can only receive し or
    /// せきか. A guarded condition never lands. せきか never lands on the main character when
    /// NumberPartyMember is 1. Otherwise StatusAttack rolls the result.
    /// </summary>
    protected bool IsHitCondition(RPGSceneManager RPGSceneManager, BattlePlayer targetPlayer,Enemy enemy ,Condition condition)
    {
        bool isHitCondition;

        if (targetPlayer.BattleParameter.Condition != Condition.ふつう 
            && condition != Condition.し 
            && condition != Condition.せきか)
        {
            isHitCondition = false;
        }
        else if (targetPlayer.BattleParameter.IsGuardCondition(condition))
        {
            isHitCondition = false;
        }
        else if (condition == Condition.せきか && targetPlayer.IsMainCharacter && RPGSceneManager.BattleManager.NumberPartyMember == 1)
        {
            isHitCondition = false;
        }
        else
        {
            isHitCondition = RPGSceneManager.BattleManager.StatusAttack(enemy.Data, targetPlayer.BattleParameter, condition);
        }

        return isHitCondition;
    }
}
