/*
 * Lowers one battle buff counter by buffRank, but only on the enemies that
 * BattleSystem.TargetCheck selects for the given target. Each enemy's change is applied in the
 * first loop and recorded in the parallel TargetList and HitList. Effects then play on the changed
 * enemies one by one, and miss coroutines start for targets that were not changed. The closing
 * message names the first targeted enemy. Bosses, and counters already at or below -2, are left
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/DebuffGroup")]

public class DebuffGroupMagic : Magic
{
    /// <summary>
    /// Picks the counter to lower; only Attack, Defense, Agi and Luc are handled by the switch.
    /// </summary>
    [SerializeField]
    StatusType statusType; 
    [SerializeField]
    int buffRank;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager,int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;


        yield return base.BattleAction(RPGSceneManager,party,target);
        // Name of the first targeted enemy in index order, used for {name} in the hit message.
        string targetName = "";
        // Set once a second enemy passes TargetCheck. It counts targeted enemies, not changed
        // ones, so a boss beside one normal enemy still makes it true.
        bool targetMulti = false;

        List<bool> TargetList = new();
        List<bool> HitList = new();
        bool isHit = false;
        string messageMiss = "";

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            // Dead enemies are not checked in this loop; selection depends only on what
            // TargetCheck returns for this target and index.
            if (RPGSceneManager.BattleSystem.TargetCheck(target, i))
            {
                TargetList.Add(true);

                if (targetName == "")
                {
                    targetName = RPGSceneManager.BattleSystem.Encounter.Enemies[i].Name;
                }
                else
                {
                    targetMulti = true;
                }

                // The name and the plural flag are set before the boss test, so a boss can supply
                // {name} even though its counters are never changed.
                if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.EnemyType == EnemyType.ボス)
                {
                    HitList.Add(false);
                    messageMiss = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
                    continue;
                }

                switch (statusType)
                {
                    case StatusType.Attack:
                        // The threshold is tested before subtracting: a counter at -1 with
                        // buffRank 1 drops to -2, after which further casts on that enemy miss
                        // with the no-down message.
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
            else
            {
                TargetList.Add(false);
                HitList.Add(false);
            }
        }

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && HitList[i])
            {

                GameObject effectIns = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
                effectIns.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i];
                effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                // Each effect waits 0.2 s divided by BattleSpeed before the next enemy's effect is
                // created.
                yield return new WaitForSeconds(0.20f / battleSpeed);
            }
        }

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && !HitList[i])
            {
                // Run on BattleSystem without waiting, so all misses animate together.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(i, false));
            }

        }

        if (isHit)
        {
            // {name} is filled first. Then {plural} becomes the localized PLURAL text when more
            // than one enemy was targeted, or is removed when only one was targeted.
            string messageHit = Localize.Get(BattleMessageKey, Local.OTHER).Replace("{name}", targetName);
            if (targetMulti)
            {
                RPGSceneManager.BattleSystem.SystemMessage = messageHit.Replace("{plural}", Localize.Get("PLURAL", Local.OTHER));
            }
            else
            {
                RPGSceneManager.BattleSystem.SystemMessage = messageHit.Replace("{plural}", "");
            }

        }
        else
        {
            // Shown only when nothing changed. It holds the reason from the last unchanged enemy,
            // or stays empty if no enemy passed TargetCheck.
            RPGSceneManager.BattleSystem.SystemMessage = messageMiss;
        }



        yield return new WaitForSeconds(1.5f / battleSpeed);
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }


}
