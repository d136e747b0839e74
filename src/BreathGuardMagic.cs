/*
 * Defines a battle spell that sets the BreathGurad flag on each living party member who does not
 * have it yet. Targets are chosen by party slot, skipping empty slots, dead members and members
 * already guarded. Each target gets an effect over its image and the flag, with a short pause
 * between targets. The spell's own message shows only if at least one flag was set; otherwise
 * BATTLE_NONE_SKILL is shown. FieldAction does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/BreathGuard")]
public class BreathGuardMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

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
            else if (BattleManager.Party[i].BattleParameter.BreathGurad)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
            }
        }

        bool message = false;
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {

            if (TargetList[i])
            {
                GameObject BattleEffectObject = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                BattleEffectObject.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                Animator animator = BattleEffectObject.GetComponent<Animator>();
                animator.SetFloat("speed", battleSpeed);
                // The flag is set as the effect is spawned, not after its animation finishes.
                BattleManager.Party[i].BattleParameter.BreathGurad = true;
                message = true;
                // The pause after each target staggers the effects; three targets take 0.6 s at
                // speed 1.
                yield return new WaitForSeconds(0.2f / battleSpeed);
            }
        }

        if (message)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);

        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
