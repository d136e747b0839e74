/*
 * Restores one party member's HP and fills every MP slot to MaxMPHosei, either in battle or from
 * the field menu. In battle, the chosen target falls back to the first living member if its slot
 * is empty or dead. An effect, a message with the member's name and BattleSystem.PlayerRecover
 * with 999 follow, and then MP is filled. In the field, the spell is refused when the target is
 * dead or already full, and the yielded bool tells whether it was used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/HpMpRecoverMagic")]

public class HpMpRecoverMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager,int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;


        yield return base.BattleAction(RPGSceneManager,party,target);

        int targetNumber = target;

        // Fallback scan in slot order: with target 1 dead and slots 0 and 2 alive, slot 0 is
        // chosen. If no member is alive, targetNumber keeps the original target.
        if(BattleManager.Party[target] == null || BattleManager.Party[target].BattleParameter.Dead)
        {
            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                if (BattleManager.Party[i] != null)
                {

                    if (!BattleManager.Party[i].BattleParameter.Dead)
                    {
                        targetNumber = i;
                        break;
                    }
                }
            }
        }
        int recover = 999;
        GameObject effectIns = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
        effectIns.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
        effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_MAGIC_MESSAGE_RECOVER_HP_MP", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[targetNumber].charaName);
        yield return new WaitForSeconds(1.5f / battleSpeed);

        // HP recovery is handed to PlayerRecover and awaited, so MP is filled only after it
        // finishes.
        yield return RPGSceneManager.BattleSystem.PlayerRecover(targetNumber, recover);
        for (int i = 0; i < BattleManager.Party[targetNumber].BattleParameter.MP.Length; i++)
        {
            // MP is set to the cap rather than increased, so every slot ends equal to MaxMPHosei
            // whatever it held before.
            BattleManager.Party[targetNumber].BattleParameter.MP[i] = BattleManager.Party[targetNumber].BattleParameter.MaxMPHosei[i];
        }
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {



        bool Use = true;

        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        int partyNumber = target;
        // Fullness is judged against MaxHP for HP and against MaxMPHosei for each MP slot; one
        // slot below its cap is enough to allow the cast.
        bool fullHp = BattleManager.Party[partyNumber].BattleParameter.HP == BattleManager.Party[partyNumber].BattleParameter.MaxHP;

        bool fullMp = true;
        for (int i = 0; i < BattleManager.Party[partyNumber].BattleParameter.MP.Length; i++)
        {
            if (BattleManager.Party[partyNumber].BattleParameter.MP[i] != BattleManager.Party[partyNumber].BattleParameter.MaxMPHosei[i])
            {
                fullMp = false;
                break;
            }
        }

        // Dead members are refused even when not full, while living members are refused only when
        // HP and every MP slot are all full.
        if (BattleManager.Party[partyNumber].BattleParameter.Dead || (fullHp && fullMp))
        {
            Use = false;
        }
        else
        {
            int recover = 999;
            BattleManager.Party[partyNumber].BattleParameter.HP += recover;
            // The effect is placed over the main menu's magic portraits rather than the battle
            // ones, but it still uses BattleSpeed for its animation speed.
            GameObject effectIns = Instantiate(BattleEffect, RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[partyNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
            effectIns.gameObject.transform.localPosition = RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[partyNumber].gameObject.transform.localPosition;
            effectIns.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            for (int i = 0; i < BattleManager.Party[partyNumber].BattleParameter.MP.Length; i++)
            {
                BattleManager.Party[partyNumber].BattleParameter.MP[i] = BattleManager.Party[partyNumber].BattleParameter.MaxMPHosei[i];
            }

            Use = true;
        }
        yield return Use;
    }
}
