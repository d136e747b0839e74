/*
 * A party member's special command that, in battle, tries to give each living enemy a status
 * condition drawn at random from conditionList. On the field it shows two messages and sets the
 * active map's ninjutsu flag. BattleAction builds three lists parallel to the enemy list: whether
 * each enemy is alive, the condition rolled for it, and whether the status attack hit. One shared
 * effect then plays over the enemy area. Only after its pause are the hit conditions written to
 * the enemies, with a refresh of the condition display if any landed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Ninja")]
public class CommandNinja : SpecialCommand
{

    [SerializeField]
    private List<Condition> conditionList = new List<Condition>();
    [SerializeField]
    private GameObject BattleEffect;

    /// <summary>
    /// バトル内でのアクション
    /// </summary>
    /// <param name="RPGSceneManager"></param>
    /// <param name="party">実行番号</param>
    /// <param name="target">対象番号</param>
    /// <returns></returns>
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;

        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string charaName = BattleManager.Party[party].charaName;

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION23", Local.OTHER).Replace("{name}", charaName);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");

        yield return new WaitForSeconds(1.0f / battleSpeed);

        // Both lists get one entry per enemy, dead or alive, so index i always matches Enemies[i].
        // With three enemies where the second is dead, TargetList is true, false, true and
        // conditionHitList still holds three conditions.
        List<Condition> conditionHitList = new List<Condition>();
        List<bool> TargetList = new List<bool>();

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
            }

            //効果割れのテーブルをランダムで作成する
            int random = UnityEngine.Random.Range(0, conditionList.Count);
            // The int form of Random.Range excludes its upper bound, so the index runs from 0 to
            // conditionList.Count - 1.
            conditionHitList.Add(conditionList[random]);
        }

        bool message = false;

        List<bool> HitList = new List<bool>();
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            //生きていて状態異常でない相手のみ判定
            if (TargetList[i] && RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Condition == Condition.ふつう)
            {
                // An enemy already under any condition other than Condition.ふつう is never rolled
                // and gets false.
                bool hit = BattleManager.StatusAttack(BattleManager.Party[party].BattleParameter, RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data, conditionHitList[i]);
                HitList.Add(hit);
                if (hit)
                {
                    message = true;
                }
            }
            else
            {
                HitList.Add(false);
            }
        }

        // A single effect covers all enemies, placed at a fixed local offset inside the enemy
        // image controller.
        GameObject BattleEffectObj = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.EnemyImageController.transform);
        BattleEffectObj.gameObject.transform.localPosition = new Vector3(0, 2.25f, 0);
        BattleEffectObj.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        yield return new WaitForSeconds(1.5f / battleSpeed);

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && HitList[i])
            {
                // Conditions change only after the effect's pause, so enemies take on their new
                // state once the animation has played.
                RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Condition = conditionHitList[i];
            }

        }
        // message is true when at least one enemy was hit; only then is the condition display
        // refreshed.
        if (message)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION24", Local.OTHER).Replace("{name}", charaName);
            RPGSceneManager.BattleSystem.RefleshCondition();
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MISS_SKILL", Local.OTHER);
        }

        yield return new WaitForSeconds(1.5f / battleSpeed);

        yield return null;
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        List<string> msgList = new List<string>();
        string charaName = RPGSceneManager.BattleManager.Party[party].CharaName;
        msgList.Add(Localize.Get("FIELD_PARTY_ACTION7", Local.OTHER).Replace("{name}", charaName));
        msgList.Add(Localize.Get("FIELD_PARTY_ACTION8", Local.OTHER).Replace("{name}", charaName));

        yield return RPGSceneManager.MessageWindow.ShowMessage("", msgList, true);
        // The flag is set only after the message window closes.
        RPGSceneManager.ActiveMap.IsNinjutsu = true;
    }


}
