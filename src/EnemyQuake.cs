/*
 * Runs an enemy's quake attack as a coroutine that hits every living party member. Each target's
 * damage reuses BattleManager's hit and attack damage calculation against that member, with a
 * floor of 1. After hit animations, a screen quake and the se clip, it waits 1.5 s scaled. It then
 * starts all PlayerDamage coroutines together, waits for each, and runs PlayerDead. Unlike the
 * spell actions, there is no ちんもく check and no resist flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵の行動：地震攻撃
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/Quake")]
public class EnemyQuake : EnemyAction
{
    /// <summary>
    /// 少し前に鳴らす効果音
    /// </summary>
    [SerializeField]
    private AudioClip se;

    /// <summary>
    /// 行動
    /// </summary>
    /// <param name="RPGSceneManager">シーン全体を管理しているマネージャ</param>
    /// <param name="enemyNum">動いている敵の数</param>
    /// <returns></returns>
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.Action(RPGSceneManager, enemyNum);

        string s = Localize.Get("BATTLE_EMENY_ACTION5", Local.OTHER);
        s = s.Replace("{name}", enemy.Name).Replace("{name}", enemy.Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;

        // アクションのアニメーションを再生
        RPGSceneManager.BattleSystem.EnemyImageController.
            EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        //対象選定
        List<bool> TargetList = new List<bool>();
        // Empty and dead slots get false, so the lists below keep one entry per party index.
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

        // ダメージ計算
        List<int> damageList = new List<int>();
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            // 対象かどうか
            if (TargetList[i])
            {
                int damage = 0;
                // 命中判定
                int hit = RPGSceneManager.BattleManager.HitToEnemy(enemy.Data, BattleManager.Party[i].BattleParameter);

                // 攻撃時のダメージ計算を流用
                damage = RPGSceneManager.BattleManager.Damage(enemy.Data, BattleManager.Party[i].BattleParameter, hit, true);
                // HitToEnemy supplies the hit value that Damage then uses; Mathf.Max makes every
                // target take at least 1, so a result of 0 or below becomes 1.
                damageList.Add(Mathf.Max(1, damage));
            }
            else
            {
                damageList.Add(0);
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

        // The quake and the sound effect start together, and the 1.5 s wait below lets them play
        // before damage is applied.
        RPGSceneManager.BattleSystem.Quake();
        AudioManager.PlaySE(se);

        yield return new WaitForSeconds(1.5f / battleSpeed);

        Coroutine[] damageCo = new Coroutine[5];
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            // 範囲外の番号でなければ
            if (TargetList[i])
            {
                // All targets' damage starts at once with resist set to false. The next loop
                // yields each Coroutine, so the action resumes only when all have finished, and
                // PlayerDead runs once after that.
                damageCo[i] = RPGSceneManager.StartCoroutine(RPGSceneManager.BattleSystem.PlayerDamage(i, damageList[i],false));
            }
            else
            {
                damageCo[i] = null;
            }
        }

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            yield return damageCo[i];
        }

        yield return RPGSceneManager.BattleSystem.PlayerDead();
    }
}
