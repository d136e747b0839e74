/*
 * Runs an enemy's call-for-help action as a coroutine that revives enemy slot 1. It announces both
 * the caster and the summoned enemy, then slides in from the left a temporary EnemyPrefab image
 * showing slot 1's sprite. It then restores slot 1's HP to MaxHP, sets its condition to ふつう,
 * resets its image in the controller and destroys the temporary image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵の行動：仲間を呼ぶ
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/Summon")]
public class EnemySummon : EnemyAction
{
    /// <summary>
    /// 召喚される敵のデータ
    /// </summary>
    [SerializeField]
    EnemyImage EnemyPrefab;

    /// <summary>
    /// 仲間を呼ぶ
    /// </summary>
    /// <param name="RPGSceneManager">シーン全体を管理しているマネージャ</param>
    /// <param name="enemyNum">動いている敵の数</param>
    /// <returns></returns>
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];

        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;

        // The summoned enemy is always encounter slot 1, whichever enemy acts; its name, sprite
        // and position all come from that slot.
        int summonNum = 1;
        Enemy enemySummon = RPGSceneManager.BattleSystem.Encounter.Enemies[summonNum];

        yield return base.Action(RPGSceneManager, enemyNum);

        string s = Localize.Get("BATTLE_EMENY_ACTION13", Local.OTHER);
        s = s.Replace("{enemy}", enemy.Name).Replace("{name}", enemySummon.Name);
        RPGSceneManager.BattleSystem.SystemMessage = s;

        // アクションのアニメーションを再生
        RPGSceneManager.BattleSystem.EnemyImageController.
            EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        int stepNum = 15;
        Vector3 posTo = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[summonNum];
        // The image starts 30 units left of its target. Fifteen steps of 0.05 s (scaled) each move
        // it 2 units right, which takes 0.75 s at speed 1.
        Vector3 posFrom = posTo + (Vector3.left * 30f);

        Vector3 deltaPos = (posTo - posFrom) / (float)stepNum;

        // 召喚される敵を生成
        EnemyImage enemySummonImage = Instantiate(EnemyPrefab, posFrom, Quaternion.identity,
            RPGSceneManager.BattleSystem.EnemyImageController.transform);
        enemySummonImage.gameObject.transform.localPosition = posFrom;
        enemySummonImage.image.GetComponent<SpriteRenderer>().sprite = enemySummon.Sprite;
        enemySummonImage.SetAnimationSpeed(RPGSceneManager.BattleSystem.BattleSpeed);
        enemySummonImage.SetLayer();


        // 移動
        for (int i = 0; i < stepNum; i++)
        {
            yield return new WaitForSeconds(0.05f / battleSpeed);
            enemySummonImage.gameObject.transform.localPosition += deltaPos;
        }

        // Snapping to posTo removes any float drift left by adding deltaPos fifteen times.
        enemySummonImage.gameObject.transform.localPosition = posTo;

        // パラメータをリセット
        RPGSceneManager.BattleSystem.Encounter.Enemies[summonNum].Data.HP = RPGSceneManager.BattleSystem.Encounter.Enemies[summonNum].Data.MaxHP;
        RPGSceneManager.BattleSystem.Encounter.Enemies[summonNum].Data.Condition = Condition.ふつう;
        RPGSceneManager.BattleSystem.EnemyImageController.ResetEnemyImage(summonNum);
        // The temporary image exists only for the slide and is destroyed once the slot's own image
        // has been reset.
        Destroy(enemySummonImage.gameObject);

        yield return new WaitForSeconds(1.5f / battleSpeed);
    }
}
