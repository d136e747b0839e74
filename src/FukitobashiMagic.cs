/*
 * Removes enemies from battle outright. Each enemy that TargetCheck selects is tested with
 * BattleManager.StatusAttack, using the caster's parameters and the ふつう condition. On success the
 * enemy gets an effect, the EnemyFukitobashi animation and HP set to 0. Missed targets get a miss
 * animation, and EnemyHide is awaited to finish the action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/SingleFukitobashi")]

public class FukitobashiMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager,int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;


        yield return base.BattleAction(RPGSceneManager,party,target);

        List<bool> TargetList = new();
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.TargetCheck(target, i))
            {
                TargetList.Add(true);
            }
            else
            {
                TargetList.Add(false);
            }
        }

        List<bool> HitList = new();

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i])
            {
                // Party[party] is the caster, so its BattleParameter is the attacking side of
                // every roll; enemies that were not targeted are never rolled.
                HitList.Add(BattleManager.StatusAttack(BattleManager.Party[party].BattleParameter,RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data,Condition.ふつう));
            }
            else
            {
                HitList.Add(false);
            }
        }

        bool isHit = false;

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && HitList[i])
            {

                GameObject effectIns = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
                effectIns.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i];
                effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                // Each enemy that is hit waits 0.3 s (scaled by speed) between its effect and its
                // knock-away animation, so several hits play in sequence.
                yield return new WaitForSeconds(0.30f / battleSpeed);
                RPGSceneManager.BattleSystem.EnemyImageController.PlayAnime(i, "EnemyFukitobashi");
                // HP is set to 0 directly, with no EnemyDamage call as in the other attack spells.
                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.HP = 0;
                isHit = true;
            }
        }

        if (isHit)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        }
        else
        {
            // When nothing hit, a 0.5 s pause replaces the effect time before the miss message
            // appears.
            yield return new WaitForSeconds(0.50f / battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
        }

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && !HitList[i])
            {
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(i,false));
            }

        }
       
        yield return new WaitForSeconds(1.0f / battleSpeed);
        // Awaited, unlike the miss coroutines, so the action ends only after EnemyHide completes.
        yield return RPGSceneManager.BattleSystem.EnemyHide();
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
