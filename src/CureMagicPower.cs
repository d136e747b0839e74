/*
 * A spell that restores MP by adding one point to each MP level of a party member that is below
 * its MaxMPHosei cap. BattleAction first runs the base Magic action. It then moves a dead target
 * to the first living member, shows the effect over that member, and applies the restore after the
 * animation wait. FieldAction applies the restore at once, shows the effect in the main menu's
 * MagicImage, and yields a bool that says whether anything was restored.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/CureMagicPower")]
public class CureMagicPower : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        // ターゲットが死亡している場合、生存者をターゲットにする
        var targetNumber = target;
        // If no member is alive the loop finds nothing, and the original dead target still
        // receives the effect and the restore.
        if (BattleManager.Party[target].BattleParameter.Dead)
        {
            for (var i = 0; i < BattleManager.Party.Length; i++)
            {
                if (BattleManager.Party[i] != null &&
                    !BattleManager.Party[i].BattleParameter.Dead)
                {
                    targetNumber = i;
                    break;
                }
            }
        }

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION30", Local.OTHER);

        // The image's local position is passed as Instantiate's world position, so it is assigned
        // again as localPosition below to put the effect over the member under the controller.
        var MagicEffect = GameObject.Instantiate(BattleEffect,
            RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[
                targetNumber].gameObject.transform.localPosition,
            Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
        MagicEffect.gameObject.transform.localPosition =
            RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[
                targetNumber].gameObject.transform.localPosition;
        MagicEffect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        yield return new WaitForSeconds(1.5f / battleSpeed);

        // Each MP level rises by at most one and never past MaxMPHosei; e.g. MP {3,0,2} with caps
        // {3,2,2} becomes {3,1,2}.
        for (var i = 0; i < BattleManager.Party[targetNumber].BattleParameter.MP.Length; i++)
        {
            if (BattleManager.Party[targetNumber].BattleParameter.MP[i] <
            BattleManager.Party[targetNumber].BattleParameter.MaxMPHosei[i])
            {
                BattleManager.Party[targetNumber].BattleParameter.MP[i]++;
            }
        }

        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        bool Result = true;

        // battleSpeed is read from BattleSystem even in the field, only to set the effect's
        // animation speed.
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;

        var targetNumber = target;

        bool skipFlag = true;

        // If every level is full the spell does nothing; skipFlag remains true only when no level
        // is below MaxMPHosei.
        for (var j = 0; j < BattleManager.Party[targetNumber].BattleParameter.MP.Length; j++)
        {
            if (BattleManager.Party[targetNumber].BattleParameter.MP[j] <
            BattleManager.Party[targetNumber].BattleParameter.MaxMPHosei[j])
            {
                skipFlag = false;
            }
        }

        // A dead target, or one whose levels are all full, yields false, and no MP changes and no
        // effect is shown.
        if (BattleManager.Party[targetNumber].BattleParameter.Dead || skipFlag)
        {
            Result = false;
        }
        else
        {
            for (var j = 0; j < BattleManager.Party[targetNumber].BattleParameter.MP.Length; j++)
            {
                // Each level is capped by MaxMPHosei, as in battle.
                if (BattleManager.Party[targetNumber].BattleParameter.MP[j] <
                BattleManager.Party[targetNumber].BattleParameter.MaxMPHosei[j])
                {
                    BattleManager.Party[targetNumber].BattleParameter.MP[j]++;
                }
            }

            GameObject MagicEffect = GameObject.Instantiate(BattleEffect,
                RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[
                    targetNumber].gameObject.transform.localPosition,
                Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
            MagicEffect.gameObject.transform.localPosition =
                RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[
                    targetNumber].gameObject.transform.localPosition;
            MagicEffect.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            Result = true;
        }

        // The outcome is yielded as the coroutine's last value, not returned.
        yield return Result;
    }
}
