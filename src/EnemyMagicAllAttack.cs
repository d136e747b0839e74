/*
 * Runs an enemy spell that damages every living party member at once. After the announcement, a
 * silenced enemy loses the turn. Otherwise the spell's flash plays and damage is rolled and
 * reduced per member. Every target plays a hit animation under one shared effect, and the
 * per-member damage coroutines run together before BattleSystem.PlayerDead is checked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/MagicAllAttack")]
public class EnemyMagicAllAttack : EnemyAction
{
    [SerializeField]
    AllAttackMagic allAttackMagic;

    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.Action(RPGSceneManager, enemyNum);
        var message = Localize.Get("ENEMY_ACTION_MAGIC", Local.OTHER);
        message = message.Replace("{name}", enemy.Name).Replace("{magic}", allAttackMagic.Name);
        RPGSceneManager.BattleSystem.SystemMessage = message;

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

        yield return RPGSceneManager.BattleSystem.MagicFlash(allAttackMagic.Color, true);

        // TargetList, damageList and resistList stay aligned with Party indices, with placeholders
        // for empty or dead slots, so the later loops can index them by party slot.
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

        List<int> damageList = new List<int>();
        List<bool> resistList = new List<bool>();
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // Damage is rolled separately for each member, so targets can take different
                // amounts.
                var damage = RPGSceneManager.BattleManager.RandomInt(allAttackMagic.MinDamage, allAttackMagic.MaxDamage);

                var isResist = false;

                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.IsCutMagicDamage)
                {
                    // Rounding up in each halving keeps a roll of 1 at 1. A roll of 20 against a
                    // member with all three flags becomes 10, then 5, then 3.
                    damage = (damage + 1) / 2;
                    isResist = true;
                }

                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.BreathGurad)
                {
                    damage = (damage + 1) / 2;
                }

                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.IsDefense)
                {
                    damage = (damage + 1) / 2;
                }


                damageList.Add(damage);
                resistList.Add(isResist);
            }
            else
            {
                damageList.Add(0);
                resistList.Add(false);
            }
        }




        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if(TargetList[i])
            {
                RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(i, "PlayerHitMagic");
            }
        }

        // One effect covers the whole party, placed at a fixed local point under the enemy image
        // controller.
        var effect = Instantiate(allAttackMagic.BattleEffect, RPGSceneManager.BattleSystem.EnemyImageController.transform);
        effect.gameObject.transform.localPosition = new Vector3(8.5f, 2.25f, 0);
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(allAttackMagic.BattleMessageKey, Local.OTHER);


        yield return new WaitForSeconds(1.0f / battleSpeed);

        Coroutine[] damageCo = new Coroutine[5];
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // Starting every PlayerDamage on RPGSceneManager lets all members take damage at
                // the same time instead of one after another.
                damageCo[i] = RPGSceneManager.StartCoroutine(RPGSceneManager.BattleSystem.PlayerDamage(i, damageList[i], resistList[i]));
            }
            else
            {
                damageCo[i] = null;
            }
        }


        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            // Yielding each stored coroutine in turn waits until all have finished; an empty slot
            // yields null, which only waits a frame.
            yield return damageCo[i];
        }

        yield return RPGSceneManager.BattleSystem.PlayerDead();
    }
}
