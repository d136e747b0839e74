/*
 * Sets the projectile's look: a throwable weapon shows its own image with the Touteki animation, a
 * bow shows the arrow sprite with the Arrow animation, any other weapon gets no sprite and no
 * animation change, and enemy throws always use the arrow.
 */
using UnityEngine;

/// <summary>
/// 投擲演出の制御
/// </summary>
public class ToutekiEffect : MonoBehaviour
{
    /// <summary>
    /// 投擲演出のスプライト
    /// </summary>
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// 矢のスプライト
    /// </summary>
    [SerializeField]
    private Sprite arrowSprite;

    /// <summary>
    /// 投擲演出のアニメーター
    /// </summary>
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// スプライトのセット
    /// </summary>
    /// <param name="battlePlayer">攻撃したプレイヤー</param>
    public void SetSprite(BattlePlayer battlePlayer)
    {
        // Checked before the bow test, so a bow marked throwable shows its weapon image instead of
        // an arrow.
        if (battlePlayer.BattleParameter.AttackWeapon.IsTouteki)
        {
            animator.Play("Touteki");
            spriteRenderer.sprite = battlePlayer.BattleParameter.AttackWeapon.WeaponImage;
        }
        else if (battlePlayer.BattleParameter.AttackWeapon.WeaponKind == WeaponKind.Bow)
        {
            animator.Play("Arrow");
            spriteRenderer.sprite = arrowSprite;
        }
        else
        {
            spriteRenderer.sprite = null;
        }
    }

    /// <summary>
    /// 敵からのスプライトのセット
    /// </summary>
    public void SetSpriteEnemy()
    {
        animator.Play("Arrow");
        spriteRenderer.sprite = arrowSprite;
    }
}
