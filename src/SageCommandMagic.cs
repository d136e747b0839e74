/*
 * A spell against enemies of EnemyType.アンデッド or あくま. Like the priest command, it builds the target
 * and hit lists before showing the effect. A hit roll is only made for a target whose Condition is
 * ふつう. A hit is delivered through a 999-damage EnemyDamage coroutine instead of setting HP to
 * zero. After a fixed scaled wait of 1.2 seconds it runs EnemyDead.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/Command/SageCommand")]
public class SageCommandMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        //魔法が使用できるか否か
        var TargetList = new System.Collections.Generic.List<bool>();
        for (var j = 0; j < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; j++)
        {
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data.Dead)
            {
                TargetList.Add(false);
            }
            else
            {
                //エネミーがアンデットあくまか否か
                if (RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data.EnemyType == EnemyType.アンデッド
                || RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data.EnemyType == EnemyType.あくま)
                {
                    TargetList.Add(true);
                }
                else
                {
                    TargetList.Add(false);
                }
            }
        }

        //魔法チェック
        var HitList = new System.Collections.Generic.List<bool>();
        for (var j = 0; j < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; j++)
        {
            // A target in any other Condition gets false here, so it still flashes but is then
            // shown as a miss.
            if (TargetList[j] == true && RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data.Condition == Condition.ふつう)
            {
                HitList.Add(BattleManager.PriestSkill(BattleManager.Party[party].BattleParameter, RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data));
            }
            else
            {
                HitList.Add(false);
            }
        }

        // 点滅
        if (flash)
        {
            for (var j = 0; j < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; j++)
            {
                if (TargetList[j])
                {
                    //魔法でダメージ
                    RPGSceneManager.BattleSystem.EnemyImageController.PlayAnime(j, "EnemyHitMagic");
                }
            }
        }

        // Same fixed local offset under the enemy image controller as the priest spell.
        GameObject MagicEffect = GameObject.Instantiate(BattleEffect, RPGSceneManager.BattleSystem.EnemyImageController.transform);
        MagicEffect.gameObject.transform.localPosition = new Vector3(-8.5f, 2.25f, 0f);
        MagicEffect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);

        yield return new WaitForSeconds(1.5f / battleSpeed);

        //攻撃結果
        for (var j = 0; j < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; j++)
        {
            if (TargetList[j] && HitList[j])
            {
                // Damage is a flat 999 passed to EnemyDamage, started on BattleSystem and not
                // awaited.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyDamage(j, 999, false));
            }
            else if (TargetList[j])
            {
                RPGSceneManager.BattleSystem.StartCoroutine(
                    RPGSceneManager.BattleSystem.EnemyMiss(j, false));
            }
        }

        // Unlike the priest spell, this wait is the same length whether or not anything was hit.
        yield return new WaitForSeconds(1.2f / battleSpeed);

        yield return RPGSceneManager.BattleSystem.EnemyDead(); // 敵が死亡チェック
        yield return null;
    }

    /// <summary>
    /// Does nothing in the field beyond yielding one frame.
    /// </summary>
    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
