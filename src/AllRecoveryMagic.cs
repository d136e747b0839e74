/*
 * Defines a spell asset that heals every living party member, both in battle and on the field.
 * Each action builds a TargetList by party slot, skipping empty slots and dead members; the field
 * version also skips members at full HP. In battle, an effect is spawned over each target, and
 * after a short wait PlayerRecover coroutines apply random heals. On the field, HP is raised
 * directly, and the coroutine's last value tells whether anyone was healed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;

[CreateAssetMenu(menuName = "Magic/AllRecovery")]
public class AllRecoveryMagic : Magic
{
    [SerializeField] private int maxRecover = 0;
    [SerializeField] private int minRecover = 0;

    public int MaxRecover { get { return (maxRecover); } }
    public int MinRecover { get { return (minRecover); } }

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        // One entry per party slot, so TargetList[i] lines up with Party[i] and
        // battlePlayerImages[i].
        List<bool> TargetList = new List<bool>();

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] == null)
            {
                TargetList.Add(false);
            }
            else if (BattleManager.Party[i].BattleParameter.Dead)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
            }
        }

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // The effect is parented to the battle image controller and then moved to the
                // member image's local position, because Instantiate takes the given position in
                // world space.
                GameObject BattleEffectObject = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                BattleEffectObject.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                Animator animator = BattleEffectObject.GetComponent<Animator>();
                animator.SetFloat("speed", battleSpeed);
                // The flag is switched off right after the first spawn, so effects created later
                // in this loop start with IsEnablePlaySE false; it is set back to true once the
                // loop ends.
                AudioManager.IsEnablePlaySE = false;
            }
        }

        AudioManager.IsEnablePlaySE = true;

        yield return new WaitForSeconds(0.5f / battleSpeed);

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // Each target gets its own RandomInt(minRecover, maxRecover) roll, and the heals
                // run as parallel coroutines on BattleSystem.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerRecover(i, BattleManager.RandomInt(minRecover, maxRecover)));
            }
        }

        // The message appears after the heal coroutines have started, and the 1.2 s wait gives
        // them time to play before the action ends.
        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MAGIC_MESSAGE_RECOVER_ALL", Local.OTHER);

        yield return new WaitForSeconds(1.2f / battleSpeed);

        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        // isTarget becomes the coroutine's final yielded value. It is reset to false before the
        // scan and set true only when a living member below MaxHP is found.
        bool isTarget = true;
        // Battle speed also scales the field effect animation.
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        List<bool> TargetList = new List<bool>();

        isTarget = false;

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] == null)
            {
                TargetList.Add(false);
            }
            else if (BattleManager.Party[i].BattleParameter.Dead)
            {
                TargetList.Add(false);
            }
            else if (BattleManager.Party[i].BattleParameter.HP == BattleManager.Party[i].BattleParameter.MaxHP)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
                isTarget = true;
            }
        }

        if (isTarget)
        {
            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                if (TargetList[i])
                {
                    // On the field, HP is changed directly, with a fresh roll for each member.
                    BattleManager.Party[i].BattleParameter.HP += BattleManager.RandomInt(minRecover, maxRecover);
                    // Field effects go under the main menu's MagicImage, placed at each member's
                    // image position.
                    GameObject BattleEffectObject = Instantiate(BattleEffect, RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
                    BattleEffectObject.gameObject.transform.localPosition = RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[i].gameObject.transform.localPosition;
                    Animator animator = BattleEffectObject.GetComponent<Animator>();
                    animator.SetFloat("speed", battleSpeed);
                    AudioManager.IsEnablePlaySE = false;
                }
            }
            AudioManager.IsEnablePlaySE = true;
        }

        yield return isTarget;
    }
}
