/*
 * Melee attack that may also inflict one configured status condition. IsHitCondition rolls the
 * condition before any damage is shown. Damage sums one AttackToEnemy call per hit. The condition
 * is applied only after PlayerDamage has run, and only if the target's Condition is still 0. When
 * it lands, an effect plays over the target, the messageKey text names the target and conditions
 * are refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/AttackCondition")]
public class EnemyAttackCondition : EnemyAction
{
    #region フィールド

    /// <summary>
    /// Effect prefab, condition to inflict, and key of the text shown when it lands; {name} in that
    /// text becomes the target's CharaName.
    /// </summary>
    [SerializeField] private GameObject BattleEffect;
	[SerializeField] private Condition condition;
    [SerializeField] private string messageKey;

    #endregion フィールド

    #region メソッド
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        var enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        yield return base.Action(RPGSceneManager, enemyNum);
        string message = Localize.Get("ENEMY_ACTION_ATTACK", Local.OTHER);
        message = message.Replace("{name}", RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Name);

        RPGSceneManager.BattleSystem.SystemMessage = message;
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        int party = GetPartyTarget(RPGSceneManager);
        var targetPlayer = RPGSceneManager.BattleManager.Party[party];

        var damage = 0;

        int hit = RPGSceneManager.BattleManager.HitToEnemy(enemy.Data, targetPlayer.BattleParameter);
        bool isHitCondition = IsHitCondition(RPGSceneManager, targetPlayer,enemy,condition);
        // Each hit adds its own AttackToEnemy result, so 3 hits rolling 4, 5 and 6 total 15.
        for (int i = 0; i < hit; i++)
        {
            damage += ((RPGSceneManager.BattleManager.AttackToEnemy(enemy.Data, targetPlayer.BattleParameter, false)));
        }

        if (hit != 0)
        {
            yield return RPGSceneManager.BattleSystem.PlayerHit(party, hit);
            yield return RPGSceneManager.BattleSystem.PlayerDamage(party, damage, false);
            // Condition is read after PlayerDamage has run, so any value other than 0 at that
            // point keeps the new condition from being set.
            if (isHitCondition && targetPlayer.BattleParameter.Condition == 0)
            {
                targetPlayer.BattleParameter.Condition = condition;
                var e
                    = GameObject.Instantiate(BattleEffect, Vector3.zero, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                e.gameObject.transform.localPosition
                    = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition;
                // A negative x scale mirrors the effect horizontally.
                e.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
                e.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                yield return new WaitForSeconds(1f / battleSpeed);
                message = Localize.Get(messageKey, Local.OTHER);
                message = message.Replace("{name}", targetPlayer.CharaName);
                RPGSceneManager.BattleSystem.SystemMessage = message;
                RPGSceneManager.BattleSystem.RefleshCondition();
                yield return new WaitForSeconds(1f / battleSpeed);
            }
            else if (targetPlayer.BattleParameter.IsGuardCondition(condition)
                && targetPlayer.BattleParameter.Condition == 0)
            {
                yield return RPGSceneManager.BattleSystem.PlayerMiss(party, true);
            }
        }
        else
        {
            yield return RPGSceneManager.BattleSystem.PlayerMiss(party, false);
        }

        yield return null;
    }
    #endregion メソッド
}
