/*
 * Strikes one enemy for 999 damage, but only if that enemy's EnemyType equals the configured
 * enemyType. An enemy of any other type takes a miss instead. The chosen slot goes through
 * TargetChange, which takes the index by ref, so the type check and all effects use whatever index
 * it leaves. Both outcomes end with EnemyDead.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/KillDevil")]
public class KillDevilMagic : Magic
{
    [SerializeField]
    private EnemyType enemyType;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        yield return base.BattleAction(RPGSceneManager, party, target);

        int targetNumber = RPGSceneManager.BattleSystem.TargetNumber(target);
        int damage = 999;

        // Called before the type test, so a redirected target is the one that gets checked.
        RPGSceneManager.BattleSystem.TargetChange(ref targetNumber, damage);

        if (RPGSceneManager.BattleSystem.Encounter.Enemies[targetNumber].Data.EnemyType != enemyType)
        {
            damage = 0;
        }

        // damage is 0 here only when the type did not match.
        if (damage == 0)
        {
            // The miss plays as its own coroutine while this action waits a fixed 1.5 seconds.
            RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(targetNumber, false));
            yield return new WaitForSeconds(1.5f / battleSpeed);
        }
        else
        {
            if (flash)
            {
                RPGSceneManager.BattleSystem.EnemyImageController.PlayAnime(targetNumber, "EnemyHitMagic");
            }

            // localPosition is set on the next line because Instantiate treats this position as
            // world space under the parent.
            GameObject go = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[targetNumber], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
            go.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[targetNumber];

            go.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            // waitTime comes from the asset and is scaled by battle speed, so a waitTime of 1.2 at
            // speed 2 waits 0.6 seconds.
            yield return new WaitForSeconds(waitTime / battleSpeed);

            string skill_message = Localize.Get(BattleMessageKey, Local.OTHER).Replace("{name}", RPGSceneManager.BattleSystem.Encounter.Enemies[targetNumber].Name);
            RPGSceneManager.BattleSystem.SystemMessage = skill_message;
            // Awaited, so EnemyDead below runs only after the damage has played.
            yield return RPGSceneManager.BattleSystem.EnemyDamage(targetNumber, damage, false);
        }

        yield return RPGSceneManager.BattleSystem.EnemyDead();
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
