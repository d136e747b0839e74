/*
 * Runs an enemy action that wipes battle buffs and turn buffs and returns every living combatant
 * on both sides to Condition.ふつう. The coroutine shows an announcement, plays the enemy wind-up and
 * an effect, then changes the message. It applies the reset through BattleSystem and holds for 1.5
 * s, scaled by battle speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "Enemy/EnemyAction/BuffReset")]
public class EnemyBuffReset : EnemyAction
{
    [SerializeField]
    GameObject BattleEffect;


    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;

        yield return base.Action(RPGSceneManager, enemyNum);
        var message = Localize.Get("BATTLE_EMENY_ACTION9", Local.OTHER);
        message = message.Replace("{name}", enemy.Name);
        RPGSceneManager.BattleSystem.SystemMessage = message;

        //攻撃予告アニメーション
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        // The effect is parented to the enemy image controller and placed at a fixed local point,
        // not at the acting enemy.
        var effect = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.EnemyImageController.transform);
        effect.gameObject.transform.localPosition = new Vector3(0, 2.25f, 0);
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
        yield return new WaitForSeconds(0.5f / battleSpeed);

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_EMENY_ACTION10", Local.OTHER);

        RPGSceneManager.BattleSystem.ResetBuffBattle();
        RPGSceneManager.BattleSystem.ResetBuffTurn();


        // Dead enemies keep their condition, and so do dead or empty party slots; only the living
        // are reset. Party slots can be null and are checked, while enemy entries are used as
        // found.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (!RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
            {
                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Condition = Condition.ふつう;
            }
        }

        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null && !RPGSceneManager.BattleManager.Party[i].BattleParameter.Dead)
            {
                RPGSceneManager.BattleManager.Party[i].BattleParameter.Condition = Condition.ふつう;
            }
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);



    }
}
