/*
 * A spell against EnemyType.アンデッド. After the base Magic action, every living enemy of that type
 * becomes a target and gets one PriestSkill roll. All rolls are made before any visuals. The
 * effect, the optional flash and the message play first. After the wait, each successful target
 * has its HP set to 0 and each failed one gets a miss coroutine. The death check then runs through
 * EnemyDeadNoExp.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/Command/PriestCommand")]
public class PriestCommandMagic : Magic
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
                //エネミーがアンデットか否か
                if (RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data.EnemyType ==
                EnemyType.アンデッド)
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
        // One roll per target is made up front; non-targets are stored as false so that HitList
        // stays in step with the enemy index.
        for (var j = 0; j < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; j++)
        {
            if (TargetList[j] == true)
            {
                HitList.Add(BattleManager.PriestSkill(BattleManager.Party[party].BattleParameter,
                    RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data));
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

        GameObject MagicEffect = GameObject.Instantiate(BattleEffect,
            RPGSceneManager.BattleSystem.EnemyImageController.transform);
        // The effect sits at a fixed local offset under the enemy image controller, not over any
        // single enemy.
        MagicEffect.gameObject.transform.localPosition = new Vector3(-8.5f, 2.25f, 0f);
        MagicEffect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);

        yield return new WaitForSeconds(1.5f / battleSpeed);

        bool WaitFlag = true;
        //攻撃結果
        for (var j = 0; j < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; j++)
        {
            if (TargetList[j] && HitList[j])
            {
                // A hit skips EnemyDamage: HP is set to 0 directly with no damage display, and
                // removal is left to the death check below.
                RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data.HP = 0;
                WaitFlag = false;
            }
            else if (TargetList[j])
            {
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(j, false));
            }
        }

        // When no target was hit, including when there were no targets, an extra scaled second is
        // added; a single hit skips it.
        if (WaitFlag)
            yield return new WaitForSeconds(1f / battleSpeed);
        yield return new WaitForSeconds(0.5f / battleSpeed);
        yield return RPGSceneManager.BattleSystem.EnemyDeadNoExp(); // 経験値なしで敵が死亡チェック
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
