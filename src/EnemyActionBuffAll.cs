/*
 * Enemy spell that raises one stat on every living enemy. It announces the spell and plays the
 * caster's animation. If the caster is ちんもく it stops with a silence message; otherwise it flashes,
 * tries the buff on each enemy, shows effects and misses, and reports. Two lists are indexed like
 * Encounter.Enemies: TargetList marks living enemies and HitList marks those whose rank rose. The
 * later loops read both lists to choose between an effect and a miss animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/MagicBuffAll")]
public class EnemyActionBuffAll : EnemyAction
{
    #region フィールド

    /// <summary>
    /// Spell data read here: name, flash color, which stat is raised, rank step, effect prefab and
    /// success message key.
    /// </summary>
    [SerializeField] private BuffAllMagic buffAllMagic;

    #endregion フィールド

    #region メソッド
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        var enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        yield return base.Action(RPGSceneManager, enemyNum);
        string message = Localize.Get("ENEMY_ACTION_MAGIC", Local.OTHER);
        message = message.Replace("{name}", enemy.Name).Replace("{magic}", buffAllMagic.Name);

        RPGSceneManager.BattleSystem.SystemMessage = message;
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0);
        // Every wait is divided by battleSpeed, so at speed 2 this 0.4 s pause becomes 0.2 s.
        yield return new WaitForSeconds(0.4f / battleSpeed);
        // A silenced caster still spends its turn: the message shows and the coroutine ends before
        // any flash or buff.
        if (enemy.Data.Condition == Condition.ちんもく)
        {
            yield return new WaitForSeconds(0.5f / battleSpeed);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MAGIC_SILENCE", Local.OTHER);
            yield return new WaitForSeconds(0.8f / battleSpeed);
            yield break;
        }

        yield return RPGSceneManager.BattleSystem.MagicFlash(buffAllMagic.Color, true);

        var TargetList = new List<bool>();
        var HitList = new List<bool>();
        bool isHit = false;
        string messageMiss = "";
        // Dead enemies still get false entries in both lists so indexes stay aligned for the loops
        // below.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
            {
                TargetList.Add(false);
                HitList.Add(false);
                continue;
            }
            TargetList.Add(true);
            switch (buffAllMagic.StatusType)
            {
                case StatusType.Attack:
                    // The cap tests the current rank, not the result: with a BuffRank of 2, a rank
                    // of 1 passes and becomes 3. Only ranks of 2 or more are refused.
                    if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.atkBuffBattle < 2)
                    {
                        HitList.Add(true);
                        RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.atkBuffBattle += buffAllMagic.BuffRank;
                        isHit = true;
                    }
                    else
                    {
                        HitList.Add(false);
                        // Only the last refusal text is kept. It is shown only when no enemy at
                        // all was buffed.
                        messageMiss = Localize.Get("BATTLE_BUFF_ATK_NO_UP", Local.OTHER);
                    }
                    break;
                case StatusType.Defense:
                    if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.defBuffBattle < 2)
                    {
                        HitList.Add(true);
                        RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.defBuffBattle += buffAllMagic.BuffRank;
                        isHit = true;
                    }
                    else
                    {
                        HitList.Add(false);
                        messageMiss = Localize.Get("BATTLE_BUFF_DEF_NO_UP", Local.OTHER);
                    }
                    break;
                case StatusType.Agi:
                    if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.agiBuffBattle < 2)
                    {
                        HitList.Add(true);
                        RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.agiBuffBattle += buffAllMagic.BuffRank;
                        isHit = true;
                    }
                    else
                    {
                        HitList.Add(false);
                        messageMiss = Localize.Get("BATTLE_BUFF_AGI_NO_UP", Local.OTHER);
                    }
                    break;
                case StatusType.Luc:
                    if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.lucBuffBattle < 2)
                    {
                        HitList.Add(true);
                        RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.lucBuffBattle += buffAllMagic.BuffRank;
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
        // Effects appear one after another, 0.2 s apart at speed 1, and only on enemies that were
        // buffed.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && HitList[i])
            {
                GameObject g
                    = GameObject.Instantiate(buffAllMagic.BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i],
                    Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
                // Setting localPosition after parenting makes EnemiesPosition count as local to
                // the enemy image controller.
                g.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[i];
                g.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                yield return new WaitForSeconds(0.2f / battleSpeed);
            }
        }
        // Miss coroutines are started, not awaited, so they play during the closing wait.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && !HitList[i])
            {
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(i, false));
            }
        }
        // isHit is true if at least one enemy was buffed. In that case the spell's own message
        // replaces any refusal text.
        if (isHit)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(buffAllMagic.BattleMessageKey, Local.OTHER);
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = messageMiss;
        }


        yield return new WaitForSeconds(1.5f / battleSpeed);
    }
    #endregion メソッド
}
