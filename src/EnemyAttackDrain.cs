/*
 * Melee attack that may also drain experience. Damage sums one AttackToEnemy call per hit. The
 * drain roll is StatusAttack with Condition.ふつう, and it is skipped for level 1 targets and those
 * with IsGuardDrain. If the roll landed and the target survived, Exp drops to one below TotalExp
 * for its current Level. The slot's IsDisableGetEXP flag is then set and the lost amount is added
 * to ExpDrain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/AttackDrain")]
public class EnemyAttackDrain : EnemyAction
{
    #region フィールド

    [SerializeField] private GameObject BattleEffect;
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
        bool isHitCondition;
        if (targetPlayer.BattleParameter.Level == 1)
        {
            isHitCondition = false;
        }
        else if (targetPlayer.BattleParameter.IsGuardDrain)
        {
            isHitCondition = false;
        }
        else
        {
            isHitCondition = RPGSceneManager.BattleManager.StatusAttack(enemy.Data, targetPlayer.BattleParameter, Condition.ふつう);
        }
        for (int i = 0; i < hit; i++)
        {
            damage += ((RPGSceneManager.BattleManager.AttackToEnemy(enemy.Data, targetPlayer.BattleParameter, false)));
        }
        if (hit != 0)
        {
            yield return RPGSceneManager.BattleSystem.PlayerHit(party, hit);
            yield return RPGSceneManager.BattleSystem.PlayerDamage(party, damage, false);
            // This check comes after PlayerDamage, so a target killed by the hits keeps its
            // experience.
            if (isHitCondition && !targetPlayer.BattleParameter.Dead)
            {
                // drain keeps the old Exp so the amount removed can be recorded. For example, with
                // Exp 250 and TotalExp(Level) 200, Exp becomes 199 and ExpDrain grows by 51.
                int drain = targetPlayer.BattleParameter.Exp;
                targetPlayer.BattleParameter.Exp = targetPlayer.BattleParameter.TotalExp(targetPlayer.BattleParameter.Level) - 1;
                // The flag is indexed by party slot, the same index used to pick the target.
                RPGSceneManager.BattleSystem.IsDisableGetEXP[party] = true;
                targetPlayer.BattleParameter.ExpDrain += drain - targetPlayer.BattleParameter.Exp;
                var e
                    = GameObject.Instantiate(BattleEffect, Vector3.zero, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                e.gameObject.transform.localPosition
                    = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition;
                e.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
                e.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                yield return new WaitForSeconds(1f / battleSpeed);
                message = Localize.Get(messageKey, Local.OTHER);
                message = message.Replace("{name}", targetPlayer.CharaName);
                RPGSceneManager.BattleSystem.SystemMessage = message;
                RPGSceneManager.BattleSystem.RefleshCondition();
                yield return new WaitForSeconds(1f / battleSpeed);
            }
            else if (targetPlayer.BattleParameter.IsGuardDrain)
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
