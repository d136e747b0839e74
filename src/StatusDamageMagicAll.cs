/*
 * Tries to inflict the configured Condition on every enemy that is not Dead; the target index is
 * only passed on to the shared Magic.BattleAction. FieldAction only yields null. BattleAction
 * builds per-enemy lists of targets, hits from BattleManager.StatusAttack and zero resistances. It
 * plays an effect and sets the Condition on each hit in turn, shows one message and shows misses
 * for the other targets. It refreshes conditions only if anything landed and finishes with the
 * EnemyDead check.
 */
using UnityEngine;
using System.Collections.Generic;

//状態異常魔法
[CreateAssetMenu(menuName = "Magic/StatusDamageAll")]
public class StatusDamageMagicAll : Magic
{
    /// <summary>
    /// The Condition applied to each enemy that is hit. Within the methods the bare name means this
    /// field, and Condition.ふつう and the like mean the enum.
    /// </summary>
    public Condition Condition;

    public override System.Collections.IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager,party,target);

        //対象リストを作る（全員）
        List<bool> TargetList = new List<bool>();
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            // Dead enemies stay in the lists as false, so every list keeps the same index as
            // Encounter.Enemies and EnemiesPosition.
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead == true)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
            }
        }

        //状態異常の効果抽選
        List<bool> HitList = new List<bool>();
        List<bool> GuardList = new List<bool>();
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if(TargetList[i] == true)//対象の場合のみ抽選（生存している敵全員）
            {
                // Enemies not in ふつう are skipped as already affected, except when this spell's
                // Condition is し or せきか.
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

            // Recorded for every enemy; a resistance of 0 makes EnemyMiss receive true as its
            // guard flag.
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

                // Effects start one after another, 0.2 / BattleSpeed seconds apart.
                yield return new WaitForSeconds(0.2f / battleSpeed);//エフェクト開始待機
            }
        }

        //バトルメッセージ（空欄判定が走るまで時間があるため、先に行う）
        if (message)//１人でも当たる場合は
        {
            // The message is set before the miss animations and the waitTime pause, so it is
            // already showing while they play.
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        }
        else//全員ミスの場合
        {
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
