/*
 * Runs an enemy's aimed single-target spell as a coroutine, with the usual announcement, cast
 * animation and ちんもく check. It first scans the party. If any living member has IsMamonoyobi set,
 * the victim comes from GetPartyTargetRandom; otherwise damage is rolled for every living member
 * and the victim is chosen by a score built from those rolls. The victim's damage is halved per
 * guard flag, then the effect, message and hit animation play before PlayerDamage is awaited.
 * TargetList, damageTable and effectiveDamageTable are parallel to Party by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵の行動：単体狙い攻撃魔法
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/MagicSingleAttackTarget")]
public class EnemyMagicSingleTarget : EnemyAction
{
    /// <summary>
    /// 使用する単体攻撃魔法データ
    /// </summary>
    [SerializeField]
    private SingleAttackMagic singleAttack;

    /// <summary>
    /// 行動
    /// </summary>
    /// <param name="RPGSceneManager">シーン全体を管理しているマネージャ</param>
    /// <param name="enemyNum">動いている敵の数</param>
    /// <returns></returns>
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        // party starts at 0, and the scoring loop uses it as the first candidate when no member
        // has IsMamonoyobi.
        int party = 0;

        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        yield return base.Action(RPGSceneManager, enemyNum);

        string s = Localize.Get("ENEMY_ACTION_MAGIC", Local.OTHER);
        s = s.Replace("{name}", enemy.Name)
            .Replace("{magic}", singleAttack.Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;

        // アクションのアニメーションを再生
        RPGSceneManager.BattleSystem.EnemyImageController.
            EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        // ちんもくの場合
        if (enemy.Data.Condition == Condition.ちんもく)
        {
            yield return new WaitForSeconds(0.5f / battleSpeed);

            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MAGIC_SILENCE", Local.OTHER);

            yield return new WaitForSeconds(0.8f / battleSpeed);
            yield break;
        }

        // 画面を光らせる
        yield return RPGSceneManager.BattleSystem.MagicFlash(singleAttack.Color, true);

        // マリリンをねらってくるかを見る
        bool isTargetMalilyn = false;
        List<bool> TargetList = new List<bool>();
        for (int i=0;i< RPGSceneManager.BattleManager.Party.Length;i++)
        {
            if (BattleManager.Party[i] !=null && !BattleManager.Party[i].BattleParameter.Dead)
            {
                // The |= makes the flag true as soon as one living member has IsMamonoyobi; dead
                // or empty slots never count.
                isTargetMalilyn |= BattleManager.Party[i].BattleParameter.IsMamonoyobi;
                TargetList.Add(true);
            }
            else
            {
                TargetList.Add(false);
            }
        }


        bool isResist = false;
        // ダメージ計算
        int damage;
        if (isTargetMalilyn)
        {
            // まりりんを狙う場合
            party = GetPartyTargetRandom(RPGSceneManager);
            // Only one roll is made in this branch, for the randomly picked member.
            damage = RPGSceneManager.BattleManager.RandomInt(singleAttack.MinDamage, singleAttack.MaxDamage);
            //最初からダメージ軽減
            if (RPGSceneManager.BattleManager.Party[party].BattleParameter.IsCutMagicDamage)
            {
                damage = (damage + 1) / 2;
                isResist = true;
            }
            if (RPGSceneManager.BattleManager.Party[party].BattleParameter.BreathGurad) // 息吹
            {
                damage = (damage + 1) / 2;
            }
            if (RPGSceneManager.BattleManager.Party[party].BattleParameter.IsDefense) // 防御
            {
                damage = (damage + 1) / 2;
            }
        }
        else
        {
            // 有効ダメージがもっとも大きいパーティを選ぶ
            List<int> damageTable = new List<int>();
            List<int> effectiveDamageTable = new List<int>();
            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                if (TargetList[i])
                {
                    // Each living member gets its own roll. The score is 999 minus the roll, minus
                    // 999 more if the roll would reach the member's current HP, so a member the
                    // roll would knock out scores below one it would not. Example: HP 20 with roll
                    // 12 scores 987, and HP 5 with roll 8 scores 991 - 999 = -8, so the first
                    // member is chosen.
                    int DamageTemp = RPGSceneManager.BattleManager.RandomInt(singleAttack.MinDamage, singleAttack.MaxDamage);
                    damageTable.Add(DamageTemp);

                    // 倒すとマイナス
                    int effective = 999 - DamageTemp;
                    if (DamageTemp >= RPGSceneManager.BattleManager.Party[i].BattleParameter.HP)
                    {
                        effective -= 999;
                    }
                    effectiveDamageTable.Add(effective);
                }
                else
                {
                    damageTable.Add(0);
                    // Dead or empty slots score -9999, so any living member whose roll is under
                    // 9999 outscores them.
                    effectiveDamageTable.Add(-9999);
                }
            }

            for(int i=0;i< BattleManager.Party.Length; i++)
            {
                // The strict comparison starting from party = 0 keeps the lowest index on ties; a
                // dead slot 0 at -9999 is replaced by the first living member.
                if (effectiveDamageTable[party] < effectiveDamageTable[i])
                {
                    party = i;
                }
            }
            

            // The chosen member's own roll is used, and the guard halvings below apply only after
            // selection, so the knockout check above used the unreduced roll.
            damage = damageTable[party];
            //最初からダメージ軽減
            if (RPGSceneManager.BattleManager.Party[party].BattleParameter.IsCutMagicDamage)
            {
                damage = (damage + 1) / 2;
                isResist = true;
            }
            if (RPGSceneManager.BattleManager.Party[party].BattleParameter.BreathGurad) // 息吹
            {
                damage = (damage + 1) / 2;
            }
            if (RPGSceneManager.BattleManager.Party[party].BattleParameter.IsDefense) // 防御
            {
                damage = (damage + 1) / 2;
            }
        }

        GameObject effect = Instantiate(singleAttack.BattleEffect, Vector3.zero, Quaternion.identity,
            RPGSceneManager.BattleSystem.BattleImageController.transform);
        // The effect sits on the victim's image and is mirrored by the -1 x scale; the message's
        // {name} then takes that member's CharaName.
        effect.gameObject.transform.localPosition =
            RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition;
        effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        s = Localize.Get(singleAttack.BattleMessageKey, Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[party].CharaName);
        RPGSceneManager.BattleSystem.SystemMessage = s;
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerHitMagic");

        // ダメージ
        yield return new WaitForSeconds(1.5f / battleSpeed);
        yield return RPGSceneManager.BattleSystem.PlayerDamage(party, damage,isResist);

        yield return null;
    }
}
