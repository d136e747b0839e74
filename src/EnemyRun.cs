using System.Collections;
using UnityEngine;

/// <summary>
/// 敵の行動：逃走
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/Run")]
public class EnemyRun : EnemyAction
{
    /// <summary>
    /// 逃走時の効果音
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

        // The base action runs to completion before any message is shown.
        yield return base.Action(RPGSceneManager, enemyNum);

        string s = Localize.Get("BATTLE_EMENY_ACTION6", Local.OTHER);
        s = s.Replace("{name}", enemy.Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;

        // 効果音を鳴らす
        AudioManager.PlaySE(se);

        // 逃げていくアニメーションを再生
        RPGSceneManager.BattleSystem.EnemyImageController.
            EnemyImagesList[enemyNum].Animator.Play("EnemyRun", 0, 0f);
        // The enemy leaves by having its HP set to zero and its image marked inactive, so no later
        // death counts its EXP; the IsRunEnemy flag tells it apart from an enemy that was defeated.
        RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Data.HP = 0;
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].active = false;
        RPGSceneManager.BattleSystem.IsRunEnemy = true;
        yield return new WaitForSeconds(1.5f / battleSpeed);
    }
}
