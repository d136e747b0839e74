/*
 * Runs an enemy action in which the enemy cures its own poison, silence or darkness with the
 * matching serialized item. The enemy's current condition selects the item, and any other
 * condition ends the action silently. Otherwise the item's magic flash and effect play before the
 * condition is reset to Condition.ふつう.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/EnemyItem")]
public class EnemyItem : EnemyAction
{
    [SerializeField]
    Item itemPoison;
    [SerializeField]
    Item itemSilence;
    [SerializeField]
    Item itemDark;
    /// <summary>
    /// Held on the asset instance rather than per enemy. It is assigned at the start of every call
    /// before it is read, so a previous call's value does not carry over.
    /// </summary>
    Item item;


    public override IEnumerator Action(RPGSceneManager RPGSceneManager,int enemyNum)
    {
        Enemy enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        yield return base.Action(RPGSceneManager, enemyNum);

        switch (enemy.Data.Condition)
        {
            case Condition.どく:
                item = itemPoison;
                break;
            case Condition.ちんもく:
                item = itemSilence;
                break;
            case Condition.くらやみ:
                item = itemDark;
                break;
            default:
                item = null;
                break;
        }

        // No message or animation is shown in this case; only base.Action has run.
        if (item == null)
        {
            yield break;
        }

        var message = Localize.Get("BATTLE_SYSTEM_MESSAGE14", Local.OTHER);
        message = message.Replace("{name}", enemy.Name).Replace("{item}", item.NameItem);
        RPGSceneManager.BattleSystem.SystemMessage = message;

        //攻撃予告アニメーション
        RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0f);
        yield return new WaitForSeconds(0.4f / battleSpeed);

        yield return RPGSceneManager.BattleSystem.MagicFlash(item.Magic.Color, false);

        int target = enemyNum;
        var effect = Instantiate(item.Magic.BattleEffect, Vector3.zero, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
        // The effect is placed at the acting enemy's own slot in EnemiesPosition, since the item
        // is used on the user itself.
        effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[target];
        effect.gameObject.transform.localScale = new Vector3Int(-1, 1, 1);
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        yield return new WaitForSeconds(1.2f / battleSpeed);



        enemy.Data.Condition = Condition.ふつう;

        yield return null;

    }
}
