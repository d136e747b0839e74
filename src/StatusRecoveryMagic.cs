/*
 * Spell that cures one configured condition on a single ally. In battle it may redirect to the
 * caster, plays an effect on the battle portrait, resets the condition to Condition.ふつう and shows
 * a message. In the field it uses the main menu's portrait set and yields true or false as its
 * result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/StatusRecoveryMagic")]
public class StatusRecoveryMagic : Magic
{
    [SerializeField] private Condition Condition;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        var BattleSystem = RPGSceneManager.BattleSystem;
        float battleSpeed = BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        yield return base.BattleAction(RPGSceneManager, party, target);
        int num = target;
        // An empty slot, or a target in condition Condition.し, sends the spell to the caster; for
        // example, caster 0 aiming at an empty slot 2 checks slot 0 instead.
        if (BattleManager.Party[target] == null || BattleManager.Party[target].BattleParameter.Condition == Condition.し)
        {
            num = party;
        }
        // Only the exact configured condition is cured; any other state gives the no-effect
        // message.
        if (BattleManager.Party[num].BattleParameter.Condition == Condition)
        {
            GameObject inst = Instantiate(BattleEffect, BattleSystem.BattleImageController.battlePlayerImages[num].gameObject.transform.localPosition, Quaternion.identity, BattleSystem.BattleImageController.transform);
            inst.gameObject.transform.localPosition = BattleSystem.BattleImageController.battlePlayerImages[num].gameObject.transform.localPosition;
            inst.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[num].charaName);
            BattleManager.Party[num].BattleParameter.Condition = Condition.ふつう;


        }
        else
        {
            BattleSystem.SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
            
        }
        // Both outcomes wait 1.5 s divided by battle speed before the status windows refresh.
        yield return new WaitForSeconds(1.5f / battleSpeed);
        BattleSystem.RefleshBattleStatusWindow();
        BattleSystem.RefleshCondition();
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        bool flg = true;
        // The effect's speed still comes from the battle system's speed setting.
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        int num = target;
        // There is no redirect in the field: the chosen slot must hold the configured condition,
        // or the result is false.
        if(BattleManager.Party[num].BattleParameter.Condition != Condition)
        {
            flg = false;
        }
        else
        {

            BattleManager.Party[num].BattleParameter.Condition = Condition.ふつう;
            GameObject inst = Instantiate(BattleEffect, RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[num].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
            inst.gameObject.transform.localPosition = RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[num].gameObject.transform.localPosition;
            inst.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            flg = true;
        }
        yield return flg;
    }
}
