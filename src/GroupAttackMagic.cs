/*
 * Deals magic damage to the enemies selected by TargetCheck, scaled by each enemy's
 * MagicResistance for this spell's MagicType. Resistance is read once per enemy to roll a hit and
 * to classify the enemy as guard (0) or weak (above 1). The visuals then play either as one
 * centred effect or as one effect per enemy that was hit. Damage or miss coroutines start for
 * every target together, and EnemyDead is awaited at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/GroupAttack")]

public class GroupAttackMagic : Magic
{
    /// <summary>
    /// Upper bound, paired with minDamage, passed to BattleManager.RandomInt for the base damage of
    /// each hit.
    /// </summary>
    [SerializeField]
    int maxDamage;
    public int MaxDamage {
        get { return maxDamage; }
    }
    [SerializeField]
    int minDamage;
    public int MinDamage {
        get { return minDamage; }
    }

    /// <summary>
    /// When true, one effect is drawn across the group instead of one per enemy that was hit.
    /// </summary>
    [SerializeField]
    bool effectAll;
    public bool IsEffectAll {
        get { return effectAll; }
    }

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager,int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;


        yield return base.BattleAction(RPGSceneManager,party,target);
        List<bool> TargetList = new();
        int targetCount = 0;
        float xPlus =0;
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.TargetCheck(target, i))
            {
                TargetList.Add(true);
                targetCount++;
                // Sums the x positions of the targeted enemies; dividing by targetCount below
                // gives their mean, e.g. positions -2 and 4 give 1.
                xPlus +=RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i].x;
            }
            else
            {
                TargetList.Add(false);
            }
        }

        xPlus /= targetCount;

        List<bool> HitList = new();
        List<bool> WeakList = new();
        List<bool> GuardList = new();

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            var resistance = RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.MagicResistance(MagicType);
            // Rolled for every enemy, targeted or not, with resistance passed straight to
            // RandomFloat; only targeted entries are used later.
            HitList.Add(BattleManager.RandomFloat(resistance));

            if(resistance == 0)
            {
                WeakList.Add(false);
                GuardList.Add(true);

            }
            else if(resistance > 1)
            {
                WeakList.Add(true);
                GuardList.Add(false);

            }
            else
            {
                WeakList.Add(false);
                GuardList.Add(false);

            }
        }

        // flash and waitTime come from Magic; the flash animation plays on the enemies that were
        // hit before any effect is spawned.
        if (flash)
        {

            for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
            {
                if (TargetList[i] && HitList[i])
                {
                    RPGSceneManager.BattleSystem.EnemyImageController.PlayAnime(i, "EnemyHitMagic");
                }
            }
        }

        if (effectAll)
        {

            GameObject effectIns = Instantiate(BattleEffect,RPGSceneManager.BattleSystem.EnemyImageController.transform);
            // Centre of the group at the mean x, at a fixed height of 2.25 in the enemy image
            // controller's local space.
            effectIns.gameObject.transform.localPosition = new Vector3(xPlus,2.25f,0f);
            effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);

            // With effectAll, the message and the wait happen even if no enemy was hit.
            yield return new WaitForSeconds(waitTime / battleSpeed);
        }
        else
        {
            bool message = false;
            for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
            {
                if (TargetList[i] && HitList[i])
                {


                    GameObject effectIns = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
                    effectIns.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i];
                    effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                    message = true;
                    yield return new WaitForSeconds(0.2f / battleSpeed);
                }
            }

            // Without effectAll, the message and its wait are skipped when every roll missed.
            if (message)
            {
                RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);

                yield return new WaitForSeconds(waitTime / battleSpeed);
            }

        }

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && HitList[i])
            {
                int damage;
                var hit = RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.MagicResistance(MagicType);
                // Only a resistance of 1 or more scales the damage, truncated to int: a roll of 20
                // at 1.5 gives 30, while below 1 the roll is used unchanged.
                if (hit >= 1)
                {
                    damage = (int)(BattleManager.RandomInt(minDamage, maxDamage)*hit);
                }
                else
                {
                    damage = BattleManager.RandomInt(minDamage, maxDamage);
                }

                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyDamage(i, damage, WeakList[i]));
            }
            else if(TargetList[i])
            {
                // Targeted enemies that failed the roll get a miss, with the guard flag set when
                // resistance is exactly 0.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(i,GuardList[i]));
            }
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);

        // The 1.5 s wait gives the concurrent damage coroutines time to play before EnemyDead
        // runs.
        yield return RPGSceneManager.BattleSystem.EnemyDead();
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

}
