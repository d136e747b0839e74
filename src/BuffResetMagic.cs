/*
 * Defines a battle spell that clears buffs through BattleSystem. It runs the base action, spawns
 * one effect over the enemy area, waits 0.5 s, shows the message and waits waitTime. It then calls
 * ResetBuffBattle and ResetBuffTurn before a final 1 s pause, with every wait scaled by battle
 * speed. FieldAction does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/BuffReset")]
public class BuffResetMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        GameObject BattleEffectObject = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.EnemyImageController.transform);
        // x is fixed at 0 in the enemy controller's local space, rather than averaged over living
        // enemies.
        BattleEffectObject.gameObject.transform.localPosition = new Vector3(0f, 2.25f, 0);
        Animator animator = BattleEffectObject.GetComponent<Animator>();
        animator.SetFloat("speed", battleSpeed);

        yield return new WaitForSeconds(0.5f / battleSpeed);

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);

        yield return new WaitForSeconds(waitTime / battleSpeed);

        // Buffs are cleared only after the message and waitTime have passed, so the change comes
        // after the animation.
        RPGSceneManager.BattleSystem.ResetBuffBattle();
        RPGSceneManager.BattleSystem.ResetBuffTurn();

        yield return new WaitForSeconds(1f / battleSpeed);

        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
