/*
 * Runs an enemy's defend action. After announcing it and playing the wind-up, it shows an effect
 * at the enemy's own slot. It then raises that enemy's battle defense buff by one step and reports
 * the buff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "Enemy/EnemyAction/Defense")]
public class EnemyDefense : EnemyAction
{
    [SerializeField]
    GameObject BattleEffect;

    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        yield return base.Action(RPGSceneManager, enemyNum);
        var message = Localize.Get("ENEMY_ACTION_DEFENSE", Local.OTHER);
        message = message.Replace("{name}", RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Name);
        RPGSceneManager.BattleSystem.SystemMessage = message;

        //攻撃予告アニメーション
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.6f / battleSpeed);

        var effect = Instantiate(BattleEffect,
            RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[enemyNum],
            Quaternion.identity,
            RPGSceneManager.BattleSystem.EnemyImageController.transform);
        // Instantiate places the effect in world space; overwriting localPosition puts it at the
        // enemy's position relative to the enemy image controller.
        effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[enemyNum];
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        yield return new WaitForSeconds(0.4f / battleSpeed);

        // Each use adds one level, so using it twice leaves defBuffBattle two higher; no cap is
        // applied here.
        RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Data.defBuffBattle++;
        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_BUFF_DEF", Local.OTHER).Replace("{name}", RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Name);

        yield return new WaitForSeconds(0.6f / battleSpeed);

        yield return null;
    }
    
}
