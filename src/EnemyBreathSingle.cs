/*
 * Runs one enemy's breath attack on a single party member as a coroutine. After the shared
 * base.Action step it announces the attack and picks one random target. It rolls damage between
 * the serialized bounds, halves it for each protective flag the target has and plays the hit
 * effect. It then hands the final damage to BattleSystem.PlayerDamage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "Enemy/EnemyAction/BreathSingle")]
public class EnemyBreathSingle : EnemyAction
{
    [SerializeField]
    GameObject BattleEffect;

    [SerializeField]
    int minDamage;
    [SerializeField]
    int maxDamage;
    [SerializeField]
    string battleMessageKey;

    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        // Every wait below is divided by battleSpeed, so at speed 2 the 0.4 s wind-up lasts 0.2 s.
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        yield return base.Action(RPGSceneManager, enemyNum);
        var message = Localize.Get(battleMessageKey, Local.OTHER);
        message = message.Replace("{name}", RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum].Name);
        RPGSceneManager.BattleSystem.SystemMessage = message;

        //攻撃予告アニメーション
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        int party = GetPartyTargetRandom(RPGSceneManager);
        int damage = RPGSceneManager.BattleManager.RandomInt(minDamage, maxDamage);
        bool isResist = false;

        // Each halving is (damage + 1) / 2, which rounds up, so a positive roll never drops to
        // zero: 9 becomes 5, then 3, then 2 when all three flags are set.
        if (RPGSceneManager.BattleManager.Party[party].BattleParameter.IsCutBreathDamage)
        {
            damage = (damage + 1) / 2;
            // Only this flag marks the hit as resisted for PlayerDamage; the guard and defense
            // halvings lower damage without it.
            isResist = true;
        }

        if (RPGSceneManager.BattleManager.Party[party].BattleParameter.BreathGurad)
        {
            damage = (damage + 1) / 2;
        }
        if (RPGSceneManager.BattleManager.Party[party].BattleParameter.IsDefense)
        {
            damage = (damage + 1) / 2;
        }


        var effect = Instantiate(BattleEffect, Vector3.zero, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
        effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition;
        // A negative x scale mirrors the effect horizontally over the target.
        effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerHitMagic");


        yield return new WaitForSeconds(1.0f / battleSpeed);

        yield return RPGSceneManager.BattleSystem.PlayerDamage(party, damage, isResist);

        yield return null;
    }
}
