/*
 * Plain enemy attack on one member chosen by GetPartyTarget. After the message and animation,
 * HitToEnemy gives a hit count and Damage turns it into damage. The result is shown through
 * PlayerHit and PlayerDamage, or through PlayerMiss when the count is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/Attack")]
public class EnemyAttack : EnemyAction
{
    #region メソッド
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        var enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        yield return base.Action(RPGSceneManager, enemyNum);
        string message = Localize.Get("ENEMY_ACTION_ATTACK", Local.OTHER);
        message = message.Replace("{name}", enemy.Name);

        RPGSceneManager.BattleSystem.SystemMessage = message;
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        int party = GetPartyTarget(RPGSceneManager);
        var targetPlayer = RPGSceneManager.BattleManager.Party[party];

        var damage = 0;

        int hit = RPGSceneManager.BattleManager.HitToEnemy(enemy.Data, targetPlayer.BattleParameter);
        // Damage is computed even when hit is 0 but only applied in the hit branch. Its last
        // argument is false here, where the bow action passes true.
        damage = RPGSceneManager.BattleManager.Damage(enemy.Data, targetPlayer.BattleParameter, hit, false);

        if (hit != 0)
        {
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
