/*
 * Enemy action aimed at every living party member: it rolls StatusAttack for each and halves every
 * MP entry of each member it hits. TargetList marks non-null living members and HitList marks
 * successful rolls, both indexed like BattleManager.Party. Hit members play a magic-hit animation
 * and missed ones start separate miss coroutines. The action ends by refreshing conditions if
 * anything landed, then running PlayerDead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/Noise")]
public class EnemyActionNoise : EnemyAction
{
    #region フィールド

    [SerializeField] private AudioClip se;

    #endregion フィールド

    #region メソッド

    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        var enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        yield return base.Action(RPGSceneManager, enemyNum);
        string actionMessage = Localize.Get("BATTLE_EMENY_ACTION3", Local.OTHER);
        actionMessage = actionMessage.Replace("{name}", enemy.Name);

        RPGSceneManager.BattleSystem.SystemMessage = actionMessage;
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0);
        yield return new WaitForSeconds(0.6f / battleSpeed);

        var TargetList = new List<bool>();

        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] != null && !BattleManager.Party[i].BattleParameter.Dead)
            {
                TargetList.Add(true);
            }
            else
            {
                TargetList.Add(false);
            }
        }

        var HitList = new List<bool>();
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                HitList.Add(BattleManager.StatusAttack(enemy.Data, BattleManager.Party[i].BattleParameter, Condition.ふつう));
            }
            else
            {
                HitList.Add(false);
            }
        }

        // The sound plays once for the whole group, after all rolls and before any result is
        // shown.
        AudioManager.PlaySE(se);

        var message = false;
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i] && HitList[i])
            {
                RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(i, "PlayerHitMagic");
                message = true;
                for (int j = 0; j < BattleManager.Party[i].BattleParameter.MP.Length; j++)
                {
                    // Integer division rounds down, so 7 MP becomes 3 and 1 becomes 0. Each MP
                    // entry is halved on its own.
                    BattleManager.Party[i].BattleParameter.MP[j] = BattleManager.Party[i].BattleParameter.MP[j]/2;
                }
            }
        }
        // message records whether anyone was hit. With no hits, the skill-miss text appears after
        // a shorter 0.5 s pause.
        if (message)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_EMENY_ACTION4", Local.OTHER);
            yield return new WaitForSeconds(2f / battleSpeed);
        }
        else
        {
            yield return new WaitForSeconds(0.5f / battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
        }
        // Miss coroutines are not awaited; they play during the 1.5 s wait that follows.
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i] && !HitList[i])
            {
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.PlayerMiss(i, false));
            }
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);

        // RefleshCondition runs only when some MP changed, but PlayerDead runs every time.
        if (message)
        {
            RPGSceneManager.BattleSystem.RefleshCondition();
        }
        yield return RPGSceneManager.BattleSystem.PlayerDead();
    }

    #endregion メソッド
}
