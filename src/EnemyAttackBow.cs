/*
 * Ranged enemy attack that picks its target with GetPartyTargetRandom, so members with Back set
 * get no second draw. It also passes true as Damage's last argument. On a hit it plays one
 * projectile effect and one sound per hit before showing the hit and the damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/AttackBow")]
public class EnemyAttackBow : EnemyAction
{
    #region フィールド

    [SerializeField] private AudioClip se;

    #endregion

    #region メソッド
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        var enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        yield return base.Action(RPGSceneManager, enemyNum);
        string message = Localize.Get("ENEMY_ACTION_ATTACK_BOW", Local.OTHER);
        message = message.Replace("{name}", enemy.Name);

        RPGSceneManager.BattleSystem.SystemMessage = message;
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        int party = GetPartyTargetRandom(RPGSceneManager);
        var targetPlayer =RPGSceneManager.BattleManager.Party[party];

        var damage = 0;

        int hit = RPGSceneManager.BattleManager.HitToEnemy(enemy.Data, targetPlayer.BattleParameter);
        damage = RPGSceneManager.BattleManager.Damage(enemy.Data, targetPlayer.BattleParameter, hit, true);

        if (hit != 0)
        {
            yield return new WaitForSeconds(0.2f / battleSpeed);
            // One volley per hit. For example, 3 hits at speed 1 give three effects 0.09 s apart
            // between two 0.2 s pauses, about 0.67 s before PlayerHit.
            for (int i = 0; i < hit; i++)
            {
                RPGSceneManager.BattleSystem.ToutekiController.EnemyToutekiEffectOpen(party, enemyNum);
                yield return new WaitForSeconds(0.09f / battleSpeed);
                // The sound follows each wait, so it trails its effect by 0.09 s at speed 1.
                AudioManager.PlaySE(se);
            }
            yield return new WaitForSeconds(0.2f / battleSpeed);
            

            yield return RPGSceneManager.BattleSystem.PlayerHit(party, hit);
            yield return RPGSceneManager.BattleSystem.PlayerDamage(party, damage, false);
        }
        else
        {
            yield return RPGSceneManager.BattleSystem.PlayerMiss(party, false);
        }

        yield return null;
    }
    #endregion メソッド
}
