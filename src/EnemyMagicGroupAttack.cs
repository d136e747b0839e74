/*
 * Runs an enemy's group attack spell as a coroutine. It announces the spell and plays the cast
 * animation, then stops with a silence message if the caster is under ちんもく. Otherwise it flashes
 * the screen and marks each non-null living party slot as a target. For each target it rolls
 * damage from groupAttackMagic's MinDamage..MaxDamage range and halves it for each guard flag. It
 * then shows hit animations and effects, starts a PlayerDamage coroutine for every target in
 * parallel, waits for them all and ends with PlayerDead; TargetList, damageList and resistList are
 * parallel to Party by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵の行動：全体攻撃魔法
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/MagicGroupAttack")]
public class EnemyMagicGroupAttack : EnemyAction
{
    /// <summary>
    /// 使用する全体攻撃魔法データ
    /// </summary>
    [SerializeField]
    private GroupAttackMagic groupAttackMagic;

    /// <summary>
    /// 行動
    /// </summary>
    /// <param name="RPGSceneManager">シーン全体を管理しているマネージャ</param>
    /// <param name="enemyNum">動いている敵の数</param>
    /// <returns></returns>
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        // battleSpeed is read once here and every wait below divides by it, so a 0.4 s wait at
        // speed 2 lasts 0.2 s.
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.Action(RPGSceneManager, enemyNum);

        // In the localized template, {name} takes the caster's name and {magic} takes the spell's
        // name.
        string s = Localize.Get("ENEMY_ACTION_MAGIC", Local.OTHER);
        s = s.Replace("{name}", enemy.Name)
            .Replace("{magic}", groupAttackMagic.Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;

        // 魔法を使うアニメーション
        RPGSceneManager.BattleSystem.EnemyImageController.
            EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        // ちんもくの場合
        if (enemy.Data.Condition == Condition.ちんもく)
        {
            // A caster under ちんもく spends its turn: the cast animation still plays, then the
            // silence message shows and the coroutine ends before any flash, targeting or damage.
            yield return new WaitForSeconds(0.5f / battleSpeed);

            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MAGIC_SILENCE", Local.OTHER);

            yield return new WaitForSeconds(0.8f / battleSpeed);
            yield break;
        }

        // 画面を光らせる
        yield return RPGSceneManager.BattleSystem.MagicFlash(groupAttackMagic.Color, true);

        //対象選定
        List<bool> TargetList = new List<bool>();
        // A slot is a target only if it holds a member who is not dead; empty or dead slots get
        // false, so every list below keeps one entry per party index.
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

        // ダメージ計算
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // ダメージ計算
                int damage = RPGSceneManager.BattleManager.RandomInt(
                    groupAttackMagic.MinDamage, groupAttackMagic.MaxDamage);

                bool isResist = false;
                //最初からダメージ軽減
                if (BattleManager.Party[i].BattleParameter.IsCutMagicDamage)
                {
                    // Each halving rounds up, so a positive roll never reaches zero: 7 becomes 4
                    // with the magic cut, 2 with breath guard as well, and 1 with defense too.
                    damage = (damage + 1) / 2;
                    // isResist records only the IsCutMagicDamage reduction and is passed on to
                    // PlayerDamage; BreathGurad and IsDefense halve the damage without setting it.
                    isResist = true;
                }

                //ダメージ軽減
                if (BattleManager.Party[i].BattleParameter.BreathGurad) // 息吹
                {
                    damage = (damage + 1) / 2;
                }
                if (BattleManager.Party[i].BattleParameter.IsDefense) // 防御
                {
                    damage = (damage + 1) / 2;
                }

                damageList.Add(damage);
                resistList.Add(isResist);
            }
            else
            {
                // Non-targets get 0 and false placeholders to keep both lists aligned with Party.
                damageList.Add(0);
                resistList.Add(false);
            }
        }

        // プレイヤーがダメージを受けている画面を表示
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(i, "PlayerHitMagic");
            }
        }

        // 効果画面を表示
        if (groupAttackMagic.IsEffectAll)
        {
            //エネミー群を全て包むエフェクト
            GameObject effect = Instantiate(groupAttackMagic.BattleEffect,
                RPGSceneManager.BattleSystem.EnemyImageController.transform);
            // A single effect is parented to the enemy image controller at a fixed local position;
            // its Animator speed follows battleSpeed and the message holds for 1 s scaled.
            effect.gameObject.transform.localPosition = new Vector3(8.5f, 2.25f);
            effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(groupAttackMagic.BattleMessageKey, Local.OTHER);
            yield return new WaitForSeconds(1f / battleSpeed);
        }
        else
        {
            bool flag = false;
            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                //当たる場合エフェクトを表示する
                if (TargetList[i])
                {
                    // Each target gets its own effect placed on that member's image and flipped
                    // horizontally by the -1 x scale. The next effect starts 0.2 s (scaled) later,
                    // so effects appear in party order.
                    GameObject effect = Instantiate(groupAttackMagic.BattleEffect, Vector3.zero, Quaternion.identity,
                        RPGSceneManager.BattleSystem.BattleImageController.transform);
                    effect.gameObject.transform.localPosition =
                        RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                    effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
                    effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

                    yield return new WaitForSeconds(0.2f / battleSpeed);
                    flag = true;
                }
            }

            //誰かにヒットした時
            if (flag)
            {
                // The battle message appears only if at least one effect was spawned; with no
                // living targets this step adds no wait.
                RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(groupAttackMagic.BattleMessageKey, Local.OTHER);
                yield return new WaitForSeconds(1f / battleSpeed);
            }
        }

        // All damage coroutines are started together on RPGSceneManager so every target takes
        // damage at once; non-targets keep a null entry.
        Coroutine[] damageCo = new Coroutine[5];
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            // 範囲外の番号でなければ
            if (TargetList[i])
            {
                damageCo[i] = RPGSceneManager.StartCoroutine(RPGSceneManager.BattleSystem.PlayerDamage(i, damageList[i], resistList[i]));
            }
            else
            {
                damageCo[i] = null;
            }
        }

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            // Yielding a Coroutine waits for it to finish and yielding null waits one frame, so
            // the loop moves on only after every damage coroutine has ended.
            yield return damageCo[i];
        }

        // Death handling runs once, after all damage has been applied.
        yield return RPGSceneManager.BattleSystem.PlayerDead();

    }
}
