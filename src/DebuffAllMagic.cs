/*
 * Lowers one battle buff counter by buffRank on every living enemy in the encounter; statusType
 * picks attack, defense, agility or luck. The first loop decides for each enemy and applies the
 * change at once, recording TargetList (living) and HitList (changed) in enemy order. The second
 * loop plays an effect on each changed enemy 0.2 s apart, and the third starts a miss coroutine
 * for each living enemy that was not changed. A single message then ends the action. Bosses are
 * always targeted but their counters are never changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/DebuffAll")]

public class DebuffAllMagic : Magic
{
    /// <summary>
    /// Selects which of the four buff counters is reduced; the switch below handles Attack,
    /// Defense, Agi and Luc.
    /// </summary>
    [SerializeField]
    StatusType statusType;
    /// <summary>
    /// Amount subtracted from the chosen counter on each enemy that accepts the debuff.
    /// </summary>
    [SerializeField]
    int buffRank;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager,int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;


        yield return base.BattleAction(RPGSceneManager,party,target);

        // Parallel lists indexed like Encounter.Enemies: dead enemies are false in both, while
        // bosses and enemies already at the floor are true then false.
        List<bool> TargetList = new();
        List<bool> HitList = new();
        bool isHit = false;
        // Holds the reason text of the last unchanged target in index order; it is shown only if
        // no enemy at all was changed.
        string messageMiss = "";

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
                if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
                {
                    TargetList.Add(false);
                    HitList.Add(false);
                }
                else
                {
                    // Bosses skip the switch entirely: they count as targets so a miss animation
                    // plays on them, but their counters stay as they are.
                    if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.EnemyType == EnemyType.ボス)
                    {
                        TargetList.Add(true);
                        HitList.Add(false);
                        messageMiss = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
                         continue;
                    }

                    TargetList.Add(true);

                    switch (statusType)
                    {
                        case StatusType.Attack:
                            // The check against -2 happens before subtracting: with buffRank 1, a
                            // counter at 0 goes to -1, then to -2, and the next cast misses with
                            // the no-down message.
                            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.atkBuffBattle > -2)
                            {
                                HitList.Add(true);
                                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.atkBuffBattle -= buffRank;
                                isHit = true;
                            }
                            else
                            {
                                HitList.Add(false);
                                messageMiss = Localize.Get("BATTLE_BUFF_ATK_NO_DOWN", Local.OTHER);
                            }
                            break;
                        case StatusType.Defense:
                            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.defBuffBattle > -2)
                            {
                                HitList.Add(true);
                                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.defBuffBattle -= buffRank;
                                isHit = true;
                            }
                            else
                            {
                                HitList.Add(false);
                                messageMiss = Localize.Get("BATTLE_BUFF_DEF_NO_DOWN", Local.OTHER);
                            }
                            break;
                        case StatusType.Agi:
                            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.agiBuffBattle > -2)
                            {
                                HitList.Add(true);
                                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.agiBuffBattle -= buffRank;
                                isHit = true;
                            }
                            else
                            {
                                HitList.Add(false);
                                messageMiss = Localize.Get("BATTLE_BUFF_AGI_NO_DOWN", Local.OTHER);
                            }
                            break;
                        case StatusType.Luc:
                            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.lucBuffBattle > -2)
                            {
                                HitList.Add(true);
                                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.lucBuffBattle -= buffRank;
                                isHit = true;
                            }
                            else
                            {
                                HitList.Add(false);
                                messageMiss = Localize.Get("BATTLE_BUFF_LUC_NO_DOWN", Local.OTHER);
                            }
                            break;
                    }


                }
        }

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && HitList[i])
            {

                GameObject effectIns = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
                effectIns.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i];
                effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                // Effects are staggered by 0.2 s scaled by speed, so three changed enemies at
                // speed 1 take 0.6 s before the misses start.
                yield return new WaitForSeconds(0.20f / battleSpeed);
            }
        }

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && !HitList[i])
            {
                // Started on BattleSystem rather than yielded, so every miss animation runs at the
                // same time while this coroutine continues.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(i,false));
            }

        }

        if (isHit)
        {
            // One changed enemy is enough for the spell's own message key to be used, even if
            // other enemies were unchanged.
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = messageMiss;
        }
        yield return new WaitForSeconds(1.5f / battleSpeed);
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
