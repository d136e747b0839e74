/*
 * Defines a battle spell asset that strikes every living enemy at once. BattleAction runs the base
 * Magic action first. It then builds lists that share the enemy index: who is alive, who is hit
 * (rolled against magic resistance), and whether a hit shows as a weakness or a miss shows as a
 * guard. It plays hit flashes, spawns one effect over the living enemies, shows the message and
 * waits. Then it starts damage or miss coroutines and lets the battle system handle deaths.
 * FieldAction does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;

[CreateAssetMenu(menuName = "Magic/AllAttack")]
public class AllAttackMagic : Magic
{
    /// <summary>
    /// Lower and upper bounds for the damage roll, passed to BattleManager.RandomInt as (min, max).
    /// </summary>
    [SerializeField] private int maxDamage = 0;
    [SerializeField] private int minDamage = 0;

    public int MaxDamage { get { return maxDamage; } }
    public int MinDamage { get { return minDamage; } }

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        // Every wait below is divided by this value, and it also drives the effect animator; at
        // speed 2 the 1.5 s pause becomes 0.75 s.
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        // TargetList[i] is true only for living enemies, so later loops can check entry i for any
        // enemy.
        List<bool> TargetList = new List<bool>();
        
        int aliveEnemy = 0;
        float centerXPosition = 0;
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
                aliveEnemy++;
                centerXPosition += RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i].x;
            }
        }

        // Average x of the living enemies, used to centre the effect; living enemies at x = -2 and
        // 4 give 1.
        centerXPosition /= aliveEnemy;

        List<bool> HitList = new List<bool>();
        // ダメージ予測をしておく
        List<bool> WeakList = new List<bool>();
        List<bool> GuardList = new List<bool>();

        // Hit, weak and guard results are rolled for every enemy, dead ones included, before any
        // effect shows; later loops use them only where TargetList is true.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            float magicResistance = RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.MagicResistance(MagicType);

            // Missかを判定
            // magicResistanceより大きくなったらMiss
            HitList.Add(BattleManager.RandomFloat(magicResistance));

            // Damageはかける前に予測しておく
            // =0 ダメージ軽減
            if (magicResistance == 0)
            {
                WeakList.Add(false);
                GuardList.Add(true);
            }
            // ＞1 弱点
            else if (magicResistance > 1)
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

        // When flash is set, each living enemy that will be hit plays EnemyHitMagic before the
        // effect appears.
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

        // The effect is parented to the enemy image controller, so the local position below is in
        // that controller's space: the averaged x at a fixed height.
        GameObject BattleEffectObject = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.EnemyImageController.transform);
        BattleEffectObject.gameObject.transform.localPosition = new Vector3(centerXPosition, 2.25f, 0);
        Animator animator = BattleEffectObject.GetComponent<Animator>();
        animator.SetFloat("speed", battleSpeed);

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);

        yield return new WaitForSeconds(waitTime / battleSpeed);

        // Resistance of 1 or more multiplies the roll and truncates it, so a roll of 20 at 1.5
        // gives 30; below 1 the raw roll is used.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && HitList[i])
            {
                int damage;
                float magicResistance = RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.MagicResistance(MagicType);

                if (magicResistance >= 1)
                {

                    damage = (int)(BattleManager.RandomInt(minDamage, maxDamage) * magicResistance);
                }
                else
                {
                    damage = BattleManager.RandomInt(minDamage, maxDamage);
                }

                // Damage and miss displays run as separate coroutines on BattleSystem, so all
                // enemies react together rather than one after another.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyDamage(i, damage, WeakList[i]));
            }
            else if (TargetList[i])
            {
                // Living enemies that were not hit show a miss, marked as guarded when their
                // resistance is exactly 0.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(i, GuardList[i]));
            }
        }

        // Gives the concurrent damage coroutines time to play before EnemyDead checks for defeated
        // enemies.
        yield return new WaitForSeconds(1.5f / battleSpeed);

        yield return RPGSceneManager.BattleSystem.EnemyDead();

        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
