/*
 * Breath attack that hits every living party member for a random amount between minDamage and
 * maxDamage, halved up to three times by resistances. First, party-indexed lists of targets,
 * damages and resist flags are built. Next, hit animations and the effect play. Then one
 * PlayerDamage coroutine per target starts so all damage shows together. The action waits for each
 * in turn, then runs PlayerDead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/BreathGroup")]
public class EnemyBreathGroup : EnemyAction
{
    #region

    [SerializeField] private string battleMessageKey;
    [SerializeField] private GameObject BattleEffect;
    [SerializeField] private int minDamage;
    [SerializeField] private int maxDamage;
    /// <summary>
    /// isAlleffect chooses one effect placed under the enemy image controller instead of one copy
    /// over each living member.
    /// </summary>
    [SerializeField] private bool isAlleffect;

    #endregion

    #region メソッド
    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        yield return base.Action(RPGSceneManager, enemyNum);
        string message = Localize.Get(battleMessageKey, Local.OTHER);
        message = message.Replace("{name}", RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Name);

        RPGSceneManager.BattleSystem.SystemMessage = message;
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0);
        yield return new WaitForSeconds(0.4f / battleSpeed);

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

        var damageList = new List<int>();
        var resistList = new List<bool>();
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                var damage = RPGSceneManager.BattleManager.RandomInt(minDamage, maxDamage);
                var resist = false;
                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.IsCutBreathDamage)
                {
                    // Each halving rounds up: 15 becomes 8, then 4, then 2 when IsCutBreathDamage,
                    // BreathGurad and IsDefense all apply. Only IsCutBreathDamage sets resist,
                    // which is passed to PlayerDamage.
                    damage = (damage + 1) / 2;
                    resist = true;
                }
                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.BreathGurad)
                {
                    damage = (damage + 1) / 2;
                }
                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.IsDefense)
                {
                    damage = (damage + 1) / 2;
                }
                // Non-targets get 0 and false so both lists stay aligned with Party indexes.
                damageList.Add(damage);
                resistList.Add(resist);
            }
            else
            {
                damageList.Add(0);
                resistList.Add(false);
            }
        }

        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(i, "PlayerHitMagic");
            }
        }
        if (isAlleffect)
        {
            var e = GameObject.Instantiate(BattleEffect, RPGSceneManager.BattleSystem.EnemyImageController.transform);
            // These coordinates are local to the enemy image controller.
            e.gameObject.transform.localPosition = new Vector3(8.5f, 2.25f, 0f);
            e.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            yield return new WaitForSeconds(1f / battleSpeed);
        }
        else
        {
            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                if (TargetList[i])
                {
                    var e = GameObject.Instantiate(BattleEffect, Vector3.zero, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
                    e.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                    e.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
                    e.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                    // Per-member effects are staggered 0.2 s apart at speed 1.
                    yield return new WaitForSeconds(0.2f / battleSpeed);
                }
            }
        }
        // The array has 5 slots, so Party.Length must not exceed 5. Entries for non-targets stay
        // null.
        Coroutine[] damageCo = new Coroutine[5];
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (TargetList[i])
            {
                // Started on RPGSceneManager and not awaited here, so every member's damage plays
                // at the same time.
                damageCo[i] = RPGSceneManager.StartCoroutine(RPGSceneManager.BattleSystem.PlayerDamage(i, damageList[i], resistList[i]));
            }
            else
            {
                damageCo[i] = null;
            }
        }
        // Yielding each Coroutine in turn ends once the slowest has finished. A null entry only
        // waits one frame.
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            yield return damageCo[i];
        }

        yield return RPGSceneManager.BattleSystem.PlayerDead();
    }
    #endregion メソッド
}
