/*
 * Defines a battle spell that raises one battle buff counter for a single party member.
 * BattleAction sends the cast to the caster when the chosen slot is empty or dead. It then adds
 * buffRank to the counter picked by statusType if that counter is below 2. On success, an effect
 * shows over the member and the spell's message is filled with their name; otherwise a cap message
 * and a miss animation are shown. FieldAction does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/BuffSingle")]
public class BuffMagic : Magic
{
    /// <summary>
    /// Selects which buff counter the switch below changes; a value matching none of the four cases
    /// changes nothing and leaves the miss message empty.
    /// </summary>
    [SerializeField] private StatusType statusType = StatusType.Attack;
    /// <summary>
    /// 能力上昇値
    /// </summary>
    [SerializeField] private int buffRank = 0;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        // 対象が死んでいた場合自分にかける
        int targetIndex = target;
        // The null check comes first, so Dead is never read from an empty slot; if target 2 is
        // empty and the caster is in slot 0, slot 0 is buffed.
        if (BattleManager.Party[target] == null || BattleManager.Party[target].BattleParameter.Dead)
        {
            targetIndex = party;
        }

        bool isBuff = false;
        string messageMiss = "";

        switch (statusType)
        {
            case StatusType.Attack:
                // A counter below 2 takes the full buffRank, so a counter at 1 with buffRank 2
                // becomes 3; at 2 or more nothing changes.
                if (RPGSceneManager.BattleManager.Party[targetIndex].BattleParameter.atkBuffBattle < 2)
                {
                    RPGSceneManager.BattleManager.Party[targetIndex].BattleParameter.atkBuffBattle += buffRank;
                    isBuff = true;
                }
                else
                {
                    messageMiss = Localize.Get("BATTLE_BUFF_ATK_NO_UP", Local.OTHER);
                    isBuff = false;
                }
                break;
            case StatusType.Defense:
                if (RPGSceneManager.BattleManager.Party[targetIndex].BattleParameter.defBuffBattle < 2)
                {
                    RPGSceneManager.BattleManager.Party[targetIndex].BattleParameter.defBuffBattle += buffRank;
                    isBuff = true;
                }
                else
                {
                    messageMiss = Localize.Get("BATTLE_BUFF_DEF_NO_UP", Local.OTHER);
                    isBuff = false;
                }
                break;
            case StatusType.Agi:
                if (RPGSceneManager.BattleManager.Party[targetIndex].BattleParameter.agiBuffBattle < 2)
                {
                    RPGSceneManager.BattleManager.Party[targetIndex].BattleParameter.agiBuffBattle += buffRank;
                    isBuff = true;
                }
                else
                {
                    messageMiss = Localize.Get("BATTLE_BUFF_AGI_NO_UP", Local.OTHER);
                    isBuff = false;
                }
                break;
            case StatusType.Luc:
                if (RPGSceneManager.BattleManager.Party[targetIndex].BattleParameter.lucBuffBattle < 2)
                {
                    RPGSceneManager.BattleManager.Party[targetIndex].BattleParameter.lucBuffBattle += buffRank;
                    isBuff = true;
                }
                else
                {
                    messageMiss = Localize.Get("BATTLE_BUFF_LUC_NO_UP", Local.OTHER);
                    isBuff = false;
                }
                break;
        }

        if (isBuff)
        {
            GameObject BattleEffectObject = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetIndex].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
            BattleEffectObject.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetIndex].gameObject.transform.localPosition;
            Animator animator = BattleEffectObject.GetComponent<Animator>();
            animator.SetFloat("speed", battleSpeed);


            // The {name} placeholder gets the buffed member's name, which is the caster's name
            // when the target was redirected.
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[targetIndex].charaName);
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = messageMiss;
            // PlayerMiss runs alongside the wait below instead of blocking it.
            RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerMiss(targetIndex, false));
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);

        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
