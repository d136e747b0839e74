/*
 * Fills an enemy turn with no effect on the battle. It shows a message naming the enemy and plays
 * the action animation, waits 1 s scaled, then shows a second message naming the enemy and waits
 * again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 敵の行動：息吹をしなかった
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/NoBreath")]
public class EnemyNoBreath : EnemyAction
{
    /// <summary>
    /// 行動
    /// </summary>
    /// <param name="RPGSceneManager">シーン全体を管理しているマネージャ</param>
    /// <param name="enemyNum">動いている敵の数</param>
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];

        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.Action(RPGSceneManager, enemyNum);

        // Both templates use {name} for the acting enemy, and no party or enemy state is changed.
        string s = Localize.Get("BATTLE_EMENY_ACTION2", Local.OTHER);
        s = s.Replace("{name}", enemy.Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;

        // アクションのアニメーションを再生
        RPGSceneManager.BattleSystem.EnemyImageController.
            EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        // At speed 2 each of the two waits lasts 0.5 s.
        yield return new WaitForSeconds(1f / battleSpeed);

        s = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
        s = s.Replace("{name}", enemy.Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;
        yield return new WaitForSeconds(1f / battleSpeed);
    }
}
