/*
 * Puts every living enemy into the configured Condition. Living enemies are recorded first. Each
 * one then gets an effect spawned at its position and its condition set, with a 0.2 second gap
 * between enemies. After the message and a 1.5 second wait, conditions are redrawn and EnemyDead
 * runs.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/MiracleList/StatusDamageAll")]
public class StatusDamageAllMagic : Magic
{
    /// <summary>
    /// Copied onto each target's Data.Condition.
    /// </summary>
    [SerializeField]
    private Condition Condition;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        yield return base.BattleAction(RPGSceneManager, party, target);
        List<bool> TargetList = new List<bool>();

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
            }
        }

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i])
            {
                // localPosition is set again below because Instantiate with a parent treats this
                // position as world space.
                GameObject go = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
                go.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i];
                go.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Condition = Condition;
                // The gap staggers the effects, so three targets at speed 1 take 0.6 seconds.
                yield return new WaitForSeconds(0.2f / battleSpeed);
            }
        }

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        yield return new WaitForSeconds(1.5f / battleSpeed);

        // Redrawn only after all conditions are set, so every target updates at once.
        RPGSceneManager.BattleSystem.RefleshCondition();

        yield return RPGSceneManager.BattleSystem.EnemyDead();
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
