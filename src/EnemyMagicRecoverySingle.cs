/*
 * Runs an enemy's single-target heal spell as a coroutine, starting with the same announcement,
 * cast animation and ちんもく check as the other spell actions. It picks the living enemy missing the
 * most HP and rolls one heal from singleRecoveryMagic's range. It then shows the effect and a
 * message naming the target, and waits for EnemyRecover to finish before ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 敵の行動：単体回復魔法
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/MagicSingleRecovery")]
public class EnemyMagicRecoverySingle : EnemyAction
{
    /// <summary>
    /// 使用する単体回復魔法データ
    /// </summary>
    [SerializeField]
    private SingleRecoveryMagic singleRecoveryMagic;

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
            .Replace("{magic}", singleRecoveryMagic.Name);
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
        yield return RPGSceneManager.BattleSystem.MagicFlash(singleRecoveryMagic.Color, true);

        // 対象探索
        int target = 0;
        // The search keeps the current pick n and compares each candidate m against it. A dead
        // pick is always replaced, and a living pick is replaced only by a living enemy missing
        // strictly more HP, so ties keep the earlier index. Example with missing HP [dead, 10,
        // 30]: index 0 is dead so the pick moves to 1, then 30 > 10 moves it to 2.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            Enemy n = RPGSceneManager.BattleSystem.Encounter.Enemies[target];
            Enemy m = RPGSceneManager.BattleSystem.Encounter.Enemies[i];

            if (n.Data.Dead)
            {
                // 死亡エネミーは回復しない
                target = i;
            }
            else if (!m.Data.Dead && n.Data.MaxHP - n.Data.HP < m.Data.MaxHP - m.Data.HP)
            {
                // 最も減っているエネミーから回復
                target = i;
            }
        }

        int recover = RPGSceneManager.BattleManager.RandomInt(singleRecoveryMagic.MinRecover, singleRecoveryMagic.MaxRecover);

        // エフェクトを表示
        GameObject effect = Instantiate(singleRecoveryMagic.BattleEffect, Vector3.zero, Quaternion.identity,
            RPGSceneManager.BattleSystem.BattleImageController.transform);
        // The effect is parented to the battle image controller, placed at the target enemy's
        // stored position and mirrored by the -1 x scale.
        effect.gameObject.transform.localPosition =
            RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[target];
        effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        s = Localize.Get("BATTLE_MAGIC_MESSAGE_RECOVER_SINGLE", Local.OTHER);
        // {enemy} in the template takes the chosen target's name.
        s = s.Replace("{enemy}", RPGSceneManager.BattleSystem.Encounter.Enemies[target].Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;

        // The heal itself is awaited below, after a 1.2 s scaled pause for the effect and message.
        yield return new WaitForSeconds(1.2f / battleSpeed);

        // 回復実行
        yield return RPGSceneManager.BattleSystem.EnemyRecover(target, recover);

        yield return null;
    }
}
