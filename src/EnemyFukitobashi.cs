/*
 * Runs an enemy action that can remove one random party member from battle. After the announcement
 * it rolls BattleManager.StatusAttack against the target. It forces a miss for the main character
 * or a lone party member. On a hit it sends the member back via ReturnTown, moves them into
 * BattleManager.PlayableChara and clears their party slot; otherwise it plays the miss display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/Fukitobashi")]
public class EnemyFukitobashi : EnemyAction
{
    [SerializeField]
    GameObject BattleEffect;


    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.Action(RPGSceneManager, enemyNum);
        var message = Localize.Get("BATTLE_EMENY_ACTION11", Local.OTHER);
        message = message.Replace("{name}", enemy.Name).Replace("{name}", enemy.Name);
        RPGSceneManager.BattleSystem.SystemMessage = message;

        //攻撃予告アニメーション
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);


        int party = GetPartyTargetRandom(RPGSceneManager);

        BattlePlayer targetPlayer = BattleManager.Party[party];

        bool isHit = BattleManager.StatusAttack(enemy.Data, targetPlayer.BattleParameter, Condition.ふつう);

        // The main character can never be removed, and a party of one is never emptied by this
        // action, whatever the roll.
        if (targetPlayer.IsMainCharacter)
        {
            isHit = false;
        }

        if (BattleManager.NumberPartyMember == 1)
        {
            isHit = false;
        }


        if (isHit)
        {
            var effect = Instantiate(BattleEffect, Vector3.zero, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
            effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].gameObject.transform.localPosition;
            effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
            effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            yield return new WaitForSeconds(0.3f / battleSpeed);
            RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerFukitobashi");
            // The member is stored in PlayableChara and PartyTopuu before their Party slot is set
            // to null. The other actions here skip null slots, so the removed member is no longer
            // targeted.
            targetPlayer.ReturnTown();
            BattleManager.PlayableChara.Add(targetPlayer);
            RPGSceneManager.BattleSystem.PartyTopuu[party] = targetPlayer;
            BattleManager.Party[party] = null;
            message = Localize.Get("BATTLE_EMENY_ACTION12", Local.OTHER);
            message = message.Replace("{name}", targetPlayer.charaName);

            RPGSceneManager.BattleSystem.SystemMessage = message;
            RPGSceneManager.BattleSystem.RefleshCondition();
            yield return new WaitForSeconds(1.0f / battleSpeed);
        }
        else
        {
            yield return RPGSceneManager.BattleSystem.PlayerMiss(party, false);
        }


        // This final scaled 1 s wait runs on both paths, so at speed 1 a hit takes 2.3 s after the
        // wind-up.
        yield return new WaitForSeconds(1.0f / battleSpeed);

    }
}
