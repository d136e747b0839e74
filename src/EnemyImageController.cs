/*
 * Builds one EnemyImage per encounter enemy and keeps them in EnemyImagesList in the same order as
 * Encounter.Enemies, so every other method addresses an image by the enemy's index. The effect
 * methods set the popup Hit or Damage text and the condition, then play a named Animator state
 * through PlayAnime. SetCondition refreshes condition icons and the HP bar. DestroyEnemies empties
 * the list and removes the children; SetupEnemies collects every EnemyImage child, so the indices
 * line up only when no older images remain.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵画像コントローラー
/// </summary>
public class EnemyImageController : MonoBehaviour
{
    /// <summary>
    /// 敵画像のリスト
    /// </summary>
    public List<EnemyImage> EnemyImagesList = new List<EnemyImage>();

    /// <summary>
    /// 管理者
    /// </summary>
    [SerializeField]
    private RPGSceneManager RPGSceneManager;

    /// <summary>
    /// 敵の見た目プレハブ
    /// </summary>
    [SerializeField]
    private EnemyImage EnemyPrefab;

    /// <summary>
    /// 敵の見た目をセットアップする
    /// </summary>
    public void SetupEnemies()
    {
        EncounterEnemies encounter = RPGSceneManager.BattleSystem.Encounter;
        //敵の座標に画像を生成
        for (int i = 0; i < encounter.Enemies.Count; i++)
        {
            // Parented to this transform and then given localPosition, so EnemiesPosition is
            // treated as local to this object.
            EnemyImage enemyObj = Instantiate(EnemyPrefab, encounter.EnemiesPosition[i], Quaternion.identity, transform);
            enemyObj.gameObject.transform.localPosition = encounter.EnemiesPosition[i];
        }

        //敵の見た目のアニメーション設定
        EnemyImage[] enemyImages = GetComponentsInChildren<EnemyImage>();
        int num = 0;
        foreach (EnemyImage enemyImage in enemyImages)
        {
            EnemyImagesList.Add(enemyImage);
            enemyImage.SetAnimationSpeed(RPGSceneManager.BattleSystem.BattleSpeed);
            enemyImage.SetLayer();
            SpriteRenderer image = enemyImage.image.GetComponent<SpriteRenderer>();
            image.sprite = encounter.Enemies[num].Sprite;
            image.flipX = encounter.Enemies[num].IsFlip;
            num++;
        }
        //すでに死んでいる敵を非表示
        for (int i = 0; i < encounter.Enemies.Count; i++)
        {
            // Enemies that are already dead are hidden and marked inactive; SetCondition also
            // hides their HP bars.
            if (encounter.Enemies[i].Data.Dead)
            {
                PlayAnime(i, "EnemyHide");
                EnemyImagesList[i].active = false;
            }
        }
    }

    /// <summary>
    /// 敵の見た目の削除
    /// </summary>
    public void DestroyEnemies()
    {
        EnemyImagesList.Clear();
        foreach (EnemyImage enemyImage in GetComponentsInChildren<EnemyImage>(true))
        {
            Destroy(enemyImage.gameObject);
        }
    }

    /// <summary>
    /// 特定の敵のアニメーションを再生する
    /// </summary>
    /// <param name="enemyNum">敵の番号</param>
    /// <param name="anime">アニメーション名</param>
    public void PlayAnime(int enemyNum, string anime)
    {
        // The null check covers destroyed entries only; an index past the list's end still throws.
        if (EnemyImagesList[enemyNum] != null)
        {
            EnemyImagesList[enemyNum].Animator.Play(anime, 0, 0);
        }
    }

    /// <summary>
    /// すべての敵のアニメーションを再生する
    /// </summary>
    /// <param name="anime">アニメーション名</param>
    public void PlayAnimeAll(string anime)
    {
        for (int i = 0; i < EnemyImagesList.Count; i++)
        {
            PlayAnime(i, anime);
        }
    }

    /// <summary>
    /// 敵がダメージを受けた場合のアニメーションを再生する
    /// </summary>
    /// <param name="enemyNum">敵の番号</param>
    /// <param name="hit">ヒット数</param>
    public void PlayHit(int enemyNum, int hit)
    {
        if (EnemyImagesList[enemyNum] != null)
        {
            // 1 gets the singular suffix, 0 clears the text, and any other count uses the second
            // suffix; the Hit animation plays in every case.
            if (hit == 1)
            {
                EnemyImagesList[enemyNum].Hit = hit + Localize.Get("BATTLE_POPUP_MESSAGE1", Local.OTHER);
            }
            else if (hit == 0)
            {
                EnemyImagesList[enemyNum].Hit = "";
            }
            else
            {
                EnemyImagesList[enemyNum].Hit = hit + Localize.Get("BATTLE_POPUP_MESSAGE2", Local.OTHER);
            }
            PlayAnime(enemyNum, "EnemyHit");
        }
    }

    /// <summary>
    /// 敵がダメージを受けた場合のアニメーションを再生する
    /// </summary>
    /// <param name="enemyNum">敵の番号</param>
    /// <param name="damage">ダメージ</param>
    /// <param name="isWeak">致命傷</param>
    public void PlayDamage(int enemyNum, int damage, bool isWeak = false)
    {
        if (EnemyImagesList[enemyNum] != null)
        {
            // The weak-hit prefix, or an empty string, comes first and the damage number is
            // appended after it.
            if (isWeak)
            {
                EnemyImagesList[enemyNum].Damage = Localize.Get("BATTLE_POPUP_MESSAGE5", Local.OTHER);
            }
            else
            {
                EnemyImagesList[enemyNum].Damage = "";
            }
            EnemyImagesList[enemyNum].Damage += damage;
            PlayAnime(enemyNum, "EnemyDamage");
        }
    }

    /// <summary>
    /// 敵が回復した場合のアニメーションを再生する
    /// </summary>
    /// <param name="enemyNum">敵の番号</param>
    /// <param name="recover">回復数</param>
    public void PlayRecover(int enemyNum, int recover)
    {
        if (EnemyImagesList[enemyNum] != null)
        {
            // Healing reuses the damage popup animation, made distinct only by the rich-text
            // colour tag.
            EnemyImagesList[enemyNum].Damage = "<color=#B3FFCF>" + recover;
            PlayAnime(enemyNum, "EnemyDamage");
        }
    }

    /// <summary>
    /// 敵が攻撃を回避した場合のアニメーションを再生する
    /// </summary>
    /// <param name="enemyNum">敵の番号</param>
    /// <param name="isGuard">防がれたか</param>
    public void PlayMiss(int enemyNum, bool isGuard = false)
    {
        if (EnemyImagesList[enemyNum] != null)
        {
            if (isGuard)
            {
                EnemyImagesList[enemyNum].Damage = Localize.Get("BATTLE_POPUP_MESSAGE3", Local.OTHER);
            }
            else
            {
                EnemyImagesList[enemyNum].Damage = "<color=#FFFFFF>" + Localize.Get("BATTLE_POPUP_MESSAGE4", Local.OTHER);
            }
            PlayAnime(enemyNum, "EnemyDamage");
        }
    }

    /// <summary>
    /// 死亡した敵のアニメーションを再生する
    /// </summary>
    /// <param name="enemyNum">敵の番号</param>
    public void DeathEnemy(int enemyNum)
    {
        // DeathEnemy and HideEnemy differ only in the animation state; both clear the popups and
        // condition and mark the image inactive.
        if (EnemyImagesList[enemyNum] != null)
        {
            EnemyImagesList[enemyNum].Hit = "";
            EnemyImagesList[enemyNum].Damage = "";
            Condition condition = Condition.ふつう;
            EnemyImagesList[enemyNum].SetCondition(condition);
            PlayAnime(enemyNum, "EnemyDeath");
            EnemyImagesList[enemyNum].active = false;
        }
    }

    /// <summary>
    /// 敵を非表示にするアニメーションを再生する
    /// </summary>
    /// <param name="enemyNum">敵の番号</param>
    public void HideEnemy(int enemyNum)
    {
        if (EnemyImagesList[enemyNum] != null)
        {
            EnemyImagesList[enemyNum].Hit = "";
            EnemyImagesList[enemyNum].Damage = "";
            Condition condition = Condition.ふつう;
            EnemyImagesList[enemyNum].SetCondition(condition);
            PlayAnime(enemyNum, "EnemyHide");
            EnemyImagesList[enemyNum].active = false;
        }
    }

    /// <summary>
    /// 敵の見た目を初期状態に戻す
    /// </summary>
    /// <param name="enemyNum">敵の番号</param>
    public void ResetEnemyImage(int enemyNum)
    {
        if (EnemyImagesList[enemyNum] != null)
        {
            EnemyImagesList[enemyNum].Hit = "";
            EnemyImagesList[enemyNum].Damage = "";
            Condition condition = Condition.ふつう;
            EnemyImagesList[enemyNum].SetCondition(condition);
            // Marks the image active again after clearing popups and condition.
            PlayAnime(enemyNum, "PlayerDefault");
            EnemyImagesList[enemyNum].active = true;
        }
    }

    /// <summary>
    /// 敵の状態異常を付与する
    /// </summary>
    public void SetCondition()
    {
        // Loops over Enemies, so EnemyImagesList must hold at least as many entries.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            Condition condition = RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Condition;
            EnemyImagesList[i].SetCondition(condition);
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
            {
                EnemyImagesList[i].HPbarBase.gameObject.SetActive(false);
            }
            else if (RPGSceneManager.SkillManager.IsHpInspect(RPGSceneManager.BattleManager.Party))
            {
                EnemyImagesList[i].HPbarBase.gameObject.SetActive(true);
                // Width scales with remaining HP: base width 100, HP 30, MaxHP 120 gives 25, a
                // ratio of 0.25, shown red. Max keeps at least a 1-unit sliver.
                float hp = EnemyImagesList[i].HPbarBase.rectTransform.sizeDelta.x * RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.HP / RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.MaxHP;
                EnemyImagesList[i].HPbar.rectTransform.sizeDelta = new Vector2(Mathf.Max(1, hp), EnemyImagesList[i].HPbarBase.rectTransform.sizeDelta.y);
                // Height comes from the enemy's own hpPos, so each bar can sit at a different
                // height.
                EnemyImagesList[i].HPbarBase.rectTransform.anchoredPosition = new Vector2(EnemyImagesList[i].HPbarBase.rectTransform.anchoredPosition.x, RPGSceneManager.BattleSystem.Encounter.Enemies[i].hpPos);
                // Thresholds: 25% or less red, 50% or less yellow, otherwise green.
                if (hp / EnemyImagesList[i].HPbarBase.rectTransform.sizeDelta.x <= 0.25f)
                {
                    EnemyImagesList[i].HPbar.color = new Color32(255, 119, 99, 255);
                }
                else if (hp / EnemyImagesList[i].HPbarBase.rectTransform.sizeDelta.x <= 0.5f)
                {
                    EnemyImagesList[i].HPbar.color = new Color32(243, 191, 63, 255);
                }
                else
                {
                    EnemyImagesList[i].HPbar.color = new Color32(79, 223, 75, 255);
                }
            }
            else
            {
                EnemyImagesList[i].HPbarBase.gameObject.SetActive(false);
            }
        }
    }
}
