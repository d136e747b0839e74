/*
 * Chains two other enemy actions in one turn. The first runs to completion, and the second runs
 * only if BattleManager.IsZenmetsu is still false afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



[CreateAssetMenu(menuName = "Enemy/EnemyAction/Double")]
public class EnemyDouble : EnemyAction
{
    [SerializeField]
    EnemyAction enemyAction1;
    [SerializeField]
    EnemyAction enemyAction2;

    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        yield return enemyAction1.Action(RPGSceneManager, enemyNum);

        if (RPGSceneManager.BattleManager.IsZenmetsu)
        {
            yield break;
        }

        yield return enemyAction2.Action(RPGSceneManager, enemyNum);
    }
}
