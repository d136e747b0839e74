/*
 * Runs an enemy skill that tries to inflict the serialized condition on every living party member.
 * The coroutine builds three lists indexed by party slot, recording who is a target, who was hit
 * and who guards. It applies the condition to each hit with its own effect, reports success or a
 * miss, and shows miss displays for the rest. It ends with BattleSystem.PlayerDead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "Enemy/EnemyAction/ConditionDamage")]
public class EnemyConditionDamage : EnemyAction
{
    [SerializeField]
    string messageKey1;
    [SerializeField]
    string messageKey2;
    [SerializeField]
    Condition condition;
    [SerializeField]
    GameObject BattleEffect;


    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        var battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        yield return base.Action(RPGSceneManager, enemyNum);

        var messageText = Localize.Get(messageKey1, Local.OTHER);
        messageText = messageText.Replace("{name}", enemy.Name);
        RPGSceneManager.BattleSystem.SystemMessage = messageText;

        //攻撃予告アニメーション
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.6f / battleSpeed);

        // A slot is a target only if it holds a member who is not dead. Every later loop reads
        // this list first, so null slots are never touched.
        List<bool> TargetList = new List<bool>();

        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] != null && !BattleManager.Party[i].BattleParameter.Dead)
            {
                TargetList.Add(true);
            }
            else
            {
                TargetList.Add(false);
            }
        }

        List<bool> HitList = new List<bool>();
        List<bool> GuardList = new List<bool>();
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                HitList.Add(IsHitCondition(RPGSceneManager,BattleManager.Party[i], enemy, condition));
                // Guard status is recorded for every target but is only used when that target is
                // missed, to choose the miss display.
                GuardList.Add(BattleManager.Party[i].BattleParameter.IsGuardCondition(condition));
            }
            else
            {
                HitList.Add(false);
                GuardList.Add(false);
            }
        }

        bool message = false;
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            // Hits are applied one after another with a scaled 0.2 s pause each, so with three
            // hits the effects start 0.2 s apart at speed 1.
            if(TargetList[i] && HitList[i])
            {
                var effect = Instantiate(BattleEffect, Vector3.zero, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
                effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                BattleManager.Party[i].BattleParameter.Condition = condition;
                message = true;
                yield return new WaitForSeconds(0.2f / battleSpeed);
            }
        }

        if (message)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(messageKey2, Local.OTHER); ;
        }
        else
        {
            // When nothing hit, an extra scaled 0.5 s pause comes before the miss message.
            yield return new WaitForSeconds(0.5f / battleSpeed);

            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
        }

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i] && (!HitList[i]))
            {
                // Miss displays run as separate coroutines on BattleSystem and are not awaited.
                // The 1.5 s wait after this loop is the only time they get before the action moves
                // on.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerMiss(i, GuardList[i]));
            }
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);

        // Conditions are refreshed only when at least one member was hit.
        if(message)
        {
            RPGSceneManager.BattleSystem.RefleshCondition();
        }    

        yield return RPGSceneManager.BattleSystem.PlayerDead();
    }

}
