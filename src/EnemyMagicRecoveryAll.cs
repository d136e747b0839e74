/*
 * Runs an enemy's group heal spell as a coroutine, with the same announcement, cast animation and
 * ちんもく check as the other spell actions. After the flash it walks the encounter's enemy list and
 * marks each enemy that is not dead as a target. Each target gets a heal rolled from
 * allRecoveryMagic's MinRecover..MaxRecover range. It spawns one effect at each target's position
 * and starts an EnemyRecover coroutine per target without waiting for them, then shows the heal
 * message for 1.5 s scaled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵の行動：全体回復魔法
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/MagicRecoveryAll")]
public class EnemyMagicRecoveryAll : EnemyAction
{
    /// <summary>
    /// 使用する全体回復魔法データ
    /// </summary>
    [SerializeField]
    private AllRecoveryMagic allRecoveryMagic;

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

        yield return base.Action(RPGSceneManager, enemyNum);

        string s = Localize.Get("ENEMY_ACTION_MAGIC", Local.OTHER);
        s = s.Replace("{name}", enemy.Name)
            .Replace("{magic}", allRecoveryMagic.Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;

        // 魔法を使うアニメーション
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
        yield return RPGSceneManager.BattleSystem.MagicFlash(allRecoveryMagic.Color, true);

        // 対象と回復量を決定
        List<bool> TargetList = new List<bool>();
        List<int> RecoverList = new List<int>();
        // TargetList and RecoverList stay parallel to Encounter.Enemies. Dead enemies get false
        // and 0, and each living enemy gets its own roll, so two enemies can heal by different
        // amounts.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
            {
                TargetList.Add(false);
                RecoverList.Add(0);
            }
            else
            {
                TargetList.Add(true);
                RecoverList.Add(RPGSceneManager.BattleManager.RandomInt(allRecoveryMagic.MinRecover, allRecoveryMagic.MaxRecover));
            }
        }

        // エフェクトを表示
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i])
            {
                // The effect is parented to the enemy image controller, and its localPosition is
                // then set to the enemy's stored position in that controller's space.
                GameObject effect = Instantiate(allRecoveryMagic.BattleEffect
                    , RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i], Quaternion.identity,
                    RPGSceneManager.BattleSystem.EnemyImageController.transform);
                effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i];
                effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                // The flag is cleared right after the first effect is spawned, so only that first
                // effect is created while sound effects are enabled.
                AudioManager.IsEnablePlaySE = false;
            }
        }
        // Restoring the flag here leaves sound effects enabled afterwards, whether or not any
        // effect was spawned.
        AudioManager.IsEnablePlaySE = true;

        yield return new WaitForSeconds(0.5f / battleSpeed);

        // 回復実行
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i])
            {
                // Each heal runs on BattleSystem and is not waited on; the action ends after the
                // fixed 1.5 s wait below, however long the heals take.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyRecover(i, RecoverList[i]));
            }
        }

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MAGIC_MESSAGE_RECOVER_ALL", Local.OTHER);
        yield return new WaitForSeconds(1.5f / battleSpeed);
    }
}
