/*
 * Chooses one of three configured actions each turn and runs that action's coroutine to completion
 * in place of its own.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/Masa")]
public class EnemyActionMasa : EnemyAction
{
    #region フィールド

    [SerializeField] private EnemyAction EnemyAction;
    [SerializeField] private EnemyAction EnemyActionSummon;
    [SerializeField] private EnemyAction EnemyActionItem;

    #endregion フィールド

    #region メソッド

    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        // Checks are made in priority order. If the enemy at index 1 is Dead, the summon action
        // runs. Otherwise, if this enemy is どく, くらやみ or ちんもく, the item action runs. Otherwise the
        // default action runs. Encounter.Enemies must hold at least two entries for this index.
        if (RPGSceneManager.BattleSystem.Encounter.Enemies[1].Data.Dead)
        {
            yield return EnemyActionSummon.Action(RPGSceneManager, enemyNum);
        }
        else if (RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Data.Condition == Condition.どく
            || RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Data.Condition == Condition.くらやみ
            || RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Data.Condition == Condition.ちんもく)
        {
            yield return EnemyActionItem.Action(RPGSceneManager, enemyNum);
        }
        else
        {
            yield return this.EnemyAction.Action(RPGSceneManager, enemyNum);
        }
    }

    #endregion メソッド
}
