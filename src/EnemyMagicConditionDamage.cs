/*
 * Runs an enemy spell that tries to inflict the spell's condition on every living party member. A
 * silenced caster fails after the announcement. Otherwise the flash plays and lists indexed by
 * party slot record targets, guards and hits. Each hit gets an effect and the condition, the
 * result message is shown, misses play their display, and the action ends with
 * BattleSystem.PlayerDead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/MagicConditionDamage")]
public class EnemyMagicConditionDamage : EnemyAction
{
    [SerializeField]
    StatusDamageMagic statusDamageMagic;


    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.Action(RPGSceneManager, enemyNum);
        var messageText = Localize.Get("ENEMY_ACTION_MAGIC", Local.OTHER);
        messageText = messageText.Replace("{name}", enemy.Name).Replace("{magic}", statusDamageMagic.Name);
        RPGSceneManager.BattleSystem.SystemMessage = messageText;

        //攻撃予告アニメーション
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        //silenceの場合
        if (enemy.Data.Condition == Condition.ちんもく)
        {
            yield return new WaitForSeconds(0.5f / battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MAGIC_SILENCE", Local.OTHER);
            yield return new WaitForSeconds(0.8f / battleSpeed);
            yield break;
        }

        yield return RPGSceneManager.BattleSystem.MagicFlash(statusDamageMagic.Color, true);

        List<bool> TargetList = new List<bool>();
        List<bool> GuardList = new List<bool>();
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] != null && !BattleManager.Party[i].BattleParameter.Dead)
            {
                TargetList.Add(true);
                // Guard status is taken for the spell's condition. It only matters for targets
                // that are missed, where it picks the miss display.
                GuardList.Add(BattleManager.Party[i].BattleParameter.IsGuardCondition(statusDamageMagic.Condition));
            }
            else
            {
                TargetList.Add(false);
                GuardList.Add(false);
            }
        }

        List<bool> HitList = new List<bool>();
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // IsHitCondition is asked once per living member, so each member's result is
                // decided separately.
                HitList.Add(IsHitCondition(RPGSceneManager,BattleManager.Party[i], enemy, statusDamageMagic.Condition));
            }
            else
            {
                HitList.Add(false);
            }
        }

        bool message = false;
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            // Hits are applied in slot order, 0.2 s apart at speed 1, and each overwrites that
            // member's current condition.
            if (TargetList[i] && HitList[i])
            {
                var effect = Instantiate(statusDamageMagic.BattleEffect, Vector3.zero, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
                effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                BattleManager.Party[i].BattleParameter.Condition = statusDamageMagic.Condition;
                message = true;
                yield return new WaitForSeconds(0.2f / battleSpeed);
            }
        }

        if (message)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(statusDamageMagic.BattleMessageKey, Local.OTHER);
        }
        else
        {
            // The extra scaled 0.5 s pause is taken only when no one was hit.
            yield return new WaitForSeconds(0.5f / battleSpeed);

            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
        }

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i] && (!HitList[i]))
            {
                // Miss displays are started on BattleSystem and not awaited, so they play during
                // the 1.5 s wait that follows.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerMiss(i, GuardList[i]));
            }
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);

        // RefleshCondition runs only when the condition landed on someone.
        if (message)
        {
            RPGSceneManager.BattleSystem.RefleshCondition();
        }

        // PlayerDead runs on both paths, once the spell's result is final.
        yield return RPGSceneManager.BattleSystem.PlayerDead();
    }


}
