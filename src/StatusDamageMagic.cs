/*
 * Tries to inflict the configured Condition on the enemy or enemies that BattleSystem.TargetCheck
 * accepts for the chosen target; FieldAction only yields null. BattleAction builds three lists
 * indexed like Encounter.Enemies: enemies targeted, enemies hit by the BattleManager.StatusAttack
 * roll, and enemies with zero resistance to the Condition. It applies the effect and the new
 * Condition to each hit in turn, then shows one message and miss animations for the rest. It
 * refreshes conditions only if anything landed and finishes with the EnemyDead check.
 */
using UnityEngine;
using System.Collections.Generic;

//状態異常魔法
[CreateAssetMenu(menuName = "Magic/StatusDamage")]
public class StatusDamageMagic : Magic
{
    /// <summary>
    /// The Condition set on each enemy that is hit. Inside the methods the bare name means this
    /// field, while Condition.ふつう and the others mean the enum.
    /// </summary>
    public Condition Condition;

    public override System.Collections.IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager,party,target);

        //対象リストを作る（特定の対象or全員）
        List<bool> TargetList = new List<bool>();
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.TargetCheck(target, i) == true)
            {
                TargetList.Add(true);
            }
            else
            {
                TargetList.Add(false);
            }
        }

        //状態異常の効果抽選
        List<bool> HitList = new List<bool>();
        List<bool> GuardList = new List<bool>();
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if(TargetList[i] == true)//対象の場合のみ抽選（敵１体の場合は１体のみ、全体の場合は存在する全員）
            {
                // An enemy already in a Condition other than ふつう cannot be hit, unless this
                // spell's Condition is し or せきか, which are rolled for regardless.
                if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Condition == Condition.ふつう || Condition == Condition.し || Condition == Condition.せきか)
                {
                    HitList.Add(BattleManager.StatusAttack(BattleManager.Party[party].BattleParameter, RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data, Condition));//状態異常の抽選
                }
                else
                {
                    HitList.Add(false);//すでに状態異常のため失敗
                }
            }
            else
            {
                HitList.Add(false);//対象外
            }
            
            // Filled for every enemy, targeted or not, so GuardList stays aligned by index; the
            // value is passed to EnemyMiss as its guard flag.
            GuardList.Add(RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.ConditionResistance(Condition) == 0);
        }

        //効果に応じた状態異常エフェクトの発射
        var message = false;
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] == true && HitList[i] == true)//状態異常の抽選成功した敵の場合
            {
                var anime = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
                anime.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i];
                anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Condition = Condition;

                message = true;

                // Each hit starts its effect 0.2 / BattleSpeed seconds after the previous one, so
                // three hits at speed 1 add 0.6 seconds.
                yield return new WaitForSeconds(0.2f / battleSpeed);//エフェクト開始待機
            }
        }

        //バトルメッセージ（空欄判定が走るまで時間があるため、先に行う）
        if (message)//１人でも当たる場合は
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        }
        else//全員ミスの場合
        {
            // When nothing hits, this extra pause stands in for the effect time before the miss
            // message.
            yield return new WaitForSeconds(0.5f / battleSpeed);//攻撃中待機
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
        }

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] == true && HitList[i] == false)//状態異常の抽選失敗した敵の場合
            {
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(i, GuardList[i]));//攻撃失敗
            }
        }

        yield return new WaitForSeconds(waitTime / battleSpeed);//待機

        //敵ウィンドウで敵の状態を反映させる
        if (message)
        {
            RPGSceneManager.BattleSystem.RefleshCondition();
        }

        //死亡チェック
        yield return RPGSceneManager.BattleSystem.EnemyDead();

        yield return null;
    }

    public override System.Collections.IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
