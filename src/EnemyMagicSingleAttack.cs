/*
 * Runs an enemy's single-target attack spell as a coroutine, sharing the announcement, cast
 * animation and ちんもく check of the other spell actions. The victim is picked by
 * GetPartyTargetRandom from EnemyAction. Damage is rolled from singleAttack's range and halved per
 * guard flag. The effect, hit animation and message are shown before PlayerDamage is awaited.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵の行動：単体攻撃魔法
/// </summary>
[CreateAssetMenu(menuName = "Enemy/EnemyAction/MagicSingleAttack")]
public class EnemyMagicSingleAttack : EnemyAction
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
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;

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

        // 対象探索
        int party = GetPartyTargetRandom(RPGSceneManager);

        int damage = RPGSceneManager.BattleManager.RandomInt(
            singleAttack.MinDamage, singleAttack.MaxDamage);

        // Each halving rounds up, so a positive roll never drops to zero: 10 becomes 5 with the
        // magic cut, 3 with breath guard as well, and 2 with defense too. isResist is set only by
        // IsCutMagicDamage and is passed on to PlayerDamage.
        bool isResist = false;
        //最初からダメージ軽減
        if(RPGSceneManager.BattleManager.Party[party].BattleParameter.IsCutMagicDamage)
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

        GameObject effect = Instantiate(singleAttack.BattleEffect, Vector3.zero, Quaternion.identity,
            RPGSceneManager.BattleSystem.BattleImageController.transform);
        // The effect is placed on the victim's image inside the battle image controller and
        // mirrored by the -1 x scale; its Animator speed follows battleSpeed.
        effect.gameObject.transform.localPosition =
            RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition;
        effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);


        // {name} in the spell's message takes the victim's CharaName.
        s = Localize.Get(singleAttack.BattleMessageKey, Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[party].CharaName);
        RPGSceneManager.BattleSystem.SystemMessage = s;
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerHitMagic");

        // The 1.5 s scaled wait lets the effect and hit animation play before damage is applied
        // and awaited.
        yield return new WaitForSeconds(1.5f / battleSpeed);
        yield return RPGSceneManager.BattleSystem.PlayerDamage(party, damage,isResist);

        // One more frame passes before the action ends.
        yield return null;
    }
}
