/*
 * Defines a battle spell that raises one battle buff counter, chosen by statusType, for every
 * living party member. The first loop decides and applies the buff for each slot, filling
 * TargetList and HitList by index. The later loops only show the results: effects for buffed
 * members and miss animations for members already at the cap. The message is the spell's own if
 * anyone was buffed; otherwise it is the last cap message recorded. FieldAction does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/BuffAll")]
public class BuffAllMagic : Magic
{
    [SerializeField] private StatusType statusType = StatusType.Attack;

    /// <summary>
    /// 能力上昇するステータス
    /// </summary>
    public StatusType StatusType { get { return statusType; } }


    [SerializeField] private int buffRank = 0;

    /// <summary>
    /// 能力上昇値
    /// </summary>
    public int BuffRank { get { return (buffRank); } }



    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        // Both lists hold one entry per party slot; HitList is true only where the buff was
        // actually applied.
        List<bool> TargetList = new List<bool>();
        List<bool> HitList = new List<bool>();
        bool isHit = false;
        // Holds the cap message for the last member found already capped; it is shown only when no
        // member was buffed.
        string messageMiss = "";

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] == null)
            {
                TargetList.Add(false);
                HitList.Add(false);
            }
            else if (BattleManager.Party[i].BattleParameter.Dead)
            {
                TargetList.Add(false);
                HitList.Add(false);
            }
            else
            {
                TargetList.Add(true);

                // A buff applies only while the counter is below 2, and BuffRank is then added in
                // full, so with BuffRank 2 a counter at 1 reaches 3.
                switch (statusType)
                {
                    case StatusType.Attack:
                        if (RPGSceneManager.BattleManager.Party[i].BattleParameter.atkBuffBattle < 2)
                        {
                            HitList.Add(true);
                            RPGSceneManager.BattleManager.Party[i].BattleParameter.atkBuffBattle += BuffRank;
                            isHit = true;
                        }
                        else
                        {
                            HitList.Add(false);
                            messageMiss = Localize.Get("BATTLE_BUFF_ATK_NO_UP", Local.OTHER);
                        }
                        break;
                    case StatusType.Defense:
                        if (RPGSceneManager.BattleManager.Party[i].BattleParameter.defBuffBattle < 2)
                        {
                            HitList.Add(true);
                            RPGSceneManager.BattleManager.Party[i].BattleParameter.defBuffBattle += BuffRank;
                            isHit = true;
                        }
                        else
                        {
                            HitList.Add(false);
                            messageMiss = Localize.Get("BATTLE_BUFF_DEF_NO_UP", Local.OTHER);
                        }
                        break;
                    case StatusType.Agi:
                        if (RPGSceneManager.BattleManager.Party[i].BattleParameter.agiBuffBattle < 2)
                        {
                            HitList.Add(true);
                            RPGSceneManager.BattleManager.Party[i].BattleParameter.agiBuffBattle += BuffRank;
                            isHit = true;
                        }
                        else
                        {
                            HitList.Add(false);
                            messageMiss = Localize.Get("BATTLE_BUFF_AGI_NO_UP", Local.OTHER);
                        }
                        break;
                    case StatusType.Luc:
                        if (RPGSceneManager.BattleManager.Party[i].BattleParameter.lucBuffBattle < 2)
                        {
                            HitList.Add(true);
                            RPGSceneManager.BattleManager.Party[i].BattleParameter.lucBuffBattle += BuffRank;
                            isHit = true;
                        }
                        else
                        {
                            HitList.Add(false);
                            messageMiss = Localize.Get("BATTLE_BUFF_LUC_NO_UP", Local.OTHER);
                        }
                        break;
                }
            }
        }

        // Effects appear one after another, 0.2 s apart at speed 1, and only after every buff has
        // already been applied.
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i] && HitList[i])
            {
                GameObject BattleEffectObject = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                BattleEffectObject.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                Animator animator = BattleEffectObject.GetComponent<Animator>();
                animator.SetFloat("speed", battleSpeed);
                yield return new WaitForSeconds(0.2f / battleSpeed);
            }
        }

        // Capped living members start their PlayerMiss coroutines together, after all effects have
        // been spawned.
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i] && !HitList[i])
            {
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerMiss(i, false));
            }
        }

        if (isHit)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = messageMiss;
        }

        // This wait comes after the staggered effects, so the whole action takes longer with each
        // buffed member.
        yield return new WaitForSeconds(1.5f / battleSpeed);

        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
