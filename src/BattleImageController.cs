/*
 * Lays out and animates up to five party sprites from the battle manager's Party array. Reflesh
 * sets the animation speed, positions each slot, loads sprites for filled slots and hides empty
 * ones, then PlayerDefault and SetCondition put each visible slot into its idle or dead pose and
 * condition sprite. The popup methods write text into a slot's Hit or Damage and then restart a
 * named animator state. animSpeed, set only in Reflesh, also paces the staggered run coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleImageController : MonoBehaviour
{
    [SerializeField]
    private RPGSceneManager RPGSceneManager;
    [SerializeField]
    private float formationDistance;
    /// <summary>
    /// Indexed by party slot, as is battlePlayerImages, so Party.Length must not exceed the length
    /// of either array.
    /// </summary>
    [SerializeField]
    private float[] playerPosition = new float[5];

    public BattlePlayerImage[] battlePlayerImages = new BattlePlayerImage[5];

    private float animSpeed = 0f;

    private void OnEnable()
    {
        // Passing 0 makes Reflesh fall back to the battle system's configured speed each time the
        // object is enabled.
        Reflesh(0f);
    }

    public void Reflesh(float speed)
    {
        var battleManager = RPGSceneManager.BattleManager;
        // Zero or negative means use BattleSystem.BattleSpeed; Reflesh(0f) takes the configured
        // speed, while Reflesh(2f) forces a speed of 2.
        if (speed <= 0f)
        {
            animSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        }
        else
        {
            animSpeed = speed;
        }
        for (int i = 0; i < battleManager.Party.Length; i++)
        {
            var pos = battlePlayerImages[i].gameObject.transform.localPosition;
            battlePlayerImages[i].SetAnimationSpeed(animSpeed);
            battlePlayerImages[i].SetLayer();
            if (battleManager.FormationFrontThree)
            {
                pos.x = playerPosition[i];
            }
            else
            {
                // Staggered formation: odd slots subtract formationDistance and even slots add it.
                // With playerPosition[1] = 3 and formationDistance = 0.5, slot 1 sits at x = 2.5,
                // and slot 0 at base 1 moves to 1.5.
                pos.x = i % 2 == 1 ? playerPosition[i] - formationDistance : playerPosition[i] + formationDistance;
            }
            battlePlayerImages[i].gameObject.transform.localPosition = pos;
            // Empty slots skip sprite loading because SetImagesAndWeapon is given the party member
            // itself.
            if (battleManager.Party[i] != null)
            {
                battlePlayerImages[i].SetImagesAndWeapon(RPGSceneManager.BattleManager.Party[i], false);
            }

            // マネージャーのキャラの有無で表示を切り替える
            battlePlayerImages[i].gameObject.SetActive(battleManager.Party[i] != null);
        }
        // Runs after the loop because both calls act only on slots that the loop has just made
        // active.
        PlayerDefault();
        SetCondition();
    }

    public void PlayerDefault()
    {
        var battleManager = RPGSceneManager.BattleManager;

        for (int i = 0; i < battleManager.Party.Length; i++)
        {
            // Party[i] is dereferenced without a null check, so this relies on a slot being active
            // only when its Party entry is set, as Reflesh and SetCondition arrange.
            if (battlePlayerImages[i].gameObject.activeInHierarchy)
            {
                // プレイヤーが死んでいるかどうか
                if (battleManager.Party[i].BattleParameter.Condition == Condition.し)
                {
                    Dead(i);
                }
                else
                {
                    PlayAnime(i, "PlayerDefault");
                }
            }
        }
    }

    public void PlayerVictory()
    {
        var battleManager = RPGSceneManager.BattleManager;

        for (int i = 0; i < battleManager.Party.Length; i++)
        {
            // Only members that ActionEnable accepts take the victory pose; others keep their
            // current animation.
            if (battleManager.Party[i] != null && battlePlayerImages[i].gameObject.activeInHierarchy && battleManager.ActionEnable(battleManager.Party[i].BattleParameter))
            {
                PlayAnime(i, "PlayerVictory");
            }
        }
    }

    public void PlayerRun()
    {
        StartCoroutine(PlayerRunCo());

    }

    private IEnumerator PlayerRunCo()
    {
        var BattleManager = RPGSceneManager.BattleManager;
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] != null && battlePlayerImages[i].gameObject.activeInHierarchy && BattleManager.ActionEnable(BattleManager.Party[i].BattleParameter))
            {
                PlayAnime(i, "PlayerRun");
                // Members leave one at a time, 0.2 s divided by animSpeed apart; at animSpeed 2
                // the gap is 0.1 s. Skipped members add no wait. Depends on Reflesh having run
                // first to set animSpeed.
                yield return new WaitForSeconds(0.2f / animSpeed);
            }
        }

    }

    public void PlayAnime(int partyNumber, string anime)
    {
        // Playing on layer 0 from normalized time 0 restarts the state, so a repeated popup
        // replays from its start even if it is already running.
        battlePlayerImages[partyNumber].Animator.Play(anime, 0, 0);
    }

    public void PlayAnimeAll(string anime)
    {
        var battleManager = RPGSceneManager.BattleManager;

        for (int i = 0; i < battleManager.Party.Length; i++)
        {
            if (battleManager.Party[i] != null && battlePlayerImages[i].gameObject.activeInHierarchy)
            {
                PlayAnime(i, anime);
            }
        }
    }

    public void PlayHit(int partyNumber, int hit)
    {
        // 攻撃回数表示
        if (hit == 1)
        {
            // Exactly one hit uses the first localized suffix; any other count, including 0, falls
            // to the second. The suffix is appended after the number.
            battlePlayerImages[partyNumber].Hit = hit.ToString() + Localize.Get("BATTLE_POPUP_MESSAGE1", Local.OTHER);
        }
        else
        {
            battlePlayerImages[partyNumber].Hit = hit.ToString() + Localize.Get("BATTLE_POPUP_MESSAGE2", Local.OTHER);
        }

        PlayAnime(partyNumber, "PlayerHit");
    }

    public void PlayDamage(int partyNumber, int damage, bool isResist = false)
    {
        if (isResist)
        {
            // The resist marker and line break go in first so that the number appended below lands
            // on the next line. Damage 12 with isResist gives the marker line, then "12".
            battlePlayerImages[partyNumber].Damage = "<color=#FFFFFF>-50%</color>\r\n";
        }
        else
        {
            battlePlayerImages[partyNumber].Damage = "";
        }
        battlePlayerImages[partyNumber].Damage += damage.ToString();

        PlayAnime(partyNumber, "PlayerDamage");
    }

    public void PlayRecover(int partyNumber, int recover)
    {
        // Recovery reuses the damage text and animation; only the leading color tag marks it
        // apart.
        battlePlayerImages[partyNumber].Damage = "<color=#B3FFCF>" + recover.ToString();
        PlayAnime(partyNumber, "PlayerDamage");
    }

    public void PlayMiss(int partyNumber, bool isGuard = false)
    {
        if (isGuard)
        {
            // A guard shows the third localized message as is; a plain miss shows the fourth
            // inside a color tag.
            battlePlayerImages[partyNumber].Damage = Localize.Get("BATTLE_POPUP_MESSAGE3", Local.OTHER);
        }
        else
        {
            battlePlayerImages[partyNumber].Damage = "<color=#FFFFFF>" + Localize.Get("BATTLE_POPUP_MESSAGE4", Local.OTHER);
        }

        PlayAnime(partyNumber, "PlayerDamage");
    }

    private void Dead(int partyNumber)
    {
        // Both popups are cleared before the dead animation, so no number from an earlier hit
        // stays visible on a fallen member.
        battlePlayerImages[partyNumber].Hit = "";
        battlePlayerImages[partyNumber].Damage = "";
        PlayAnime(partyNumber, "PlayerDead");
    }

    public void SetCondition()
    {
        var battleManager = RPGSceneManager.BattleManager;

        for (int i = 0; i < battleManager.Party.Length; i++)
        {
            // Re-syncs each slot's active state itself, so this can be called on its own without a
            // prior Reflesh.
            battlePlayerImages[i].gameObject.SetActive(battleManager.Party[i] != null);
            if (battlePlayerImages[i].gameObject.activeInHierarchy)
            {
                SpriteRenderer sp = battlePlayerImages[i].Battle.GetComponent<SpriteRenderer>();
                var cond = battleManager.Party[i].BattleParameter.Condition;
                // A dead member keeps the normal battle sprite and is also put into the dead pose.
                // A member in Condition.せきか swaps to the BattleStone sprite, and any other
                // condition uses the normal sprite.
                if (cond == Condition.し)
                {
                    sp.sprite = battleManager.Party[i].PlayerImages.Battle;
                    battlePlayerImages[i].SetCondition(cond);
                    Dead(i);
                }
                else if (cond == Condition.せきか)
                {
                    sp.sprite = battleManager.Party[i].PlayerImages.BattleStone;
                    battlePlayerImages[i].SetCondition(cond);
                }
                else
                {
                    sp.sprite = battleManager.Party[i].PlayerImages.Battle;
                    battlePlayerImages[i].SetCondition(cond);
                }
            }
        }
    }
}
