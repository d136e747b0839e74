/*
 * Heals one ally by a random amount within minRecover and maxRecover. In battle, if the chosen
 * ally is missing or Dead, the first living party member takes the heal instead. Recovery then
 * runs through BattleSystem.PlayerRecover after the effect, the message and a waitTime /
 * BattleSpeed pause. From the menu, FieldAction adds the amount to HP directly, and it yields
 * false without changes when the target is Dead or already at MaxHP.
 */
using UnityEngine;

//単体回復魔法
[CreateAssetMenu(menuName = "Magic/SingleRecovery")]
public class SingleRecoveryMagic : Magic
{
    //回復量(最大)
    [SerializeField]
    private int maxRecover;
    public int MaxRecover
    {
        get
        {
            return maxRecover;
        }
    }

    //回復量(最小)
    [SerializeField]
    private int minRecover;
    public int MinRecover
    {
        get
        {
            return minRecover;
        }
    }


    public override System.Collections.IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager,party,target);

        //対象生存チェック（既定の対象が死んでいる場合はほかのキャラを選択する）
        var targetNumber = target;
        // The fallback scan goes in slot order: with slot 0 dead and slot 1 alive, a heal aimed at
        // slot 0 lands on slot 1. If nobody is alive, targetNumber stays as the original target.
        if(BattleManager.Party[target] == null || BattleManager.Party[target].BattleParameter.Dead == true)
        {
            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                if (BattleManager.Party[i] != null && BattleManager.Party[i].BattleParameter.Dead == false)
                {
                    targetNumber = i;
                    break;
                }
            }
        }

        // Rolled once per cast, before any effect or wait.
        var recover = BattleManager.RandomInt(minRecover, maxRecover);//回復量をランダムで出しておく
        var anime = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
        anime.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
        anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("MAGIC_BATTLE_MESSAGE3", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[targetNumber].charaName); 

        //待機
        yield return new WaitForSeconds(waitTime / battleSpeed);

        //回復処理
        yield return RPGSceneManager.BattleSystem.PlayerRecover(targetNumber, recover);

        yield return null;
    }

    //フィールド
    public override System.Collections.IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        bool isSuccessful = true;
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        
        var targetNumber = target;
        // Unlike the battle path, no substitute target is searched for here; a Dead or full-HP
        // target makes the cast fail.
        if (BattleManager.Party[targetNumber].BattleParameter.Dead == true || BattleManager.Party[targetNumber].BattleParameter.HP == BattleManager.Party[targetNumber].BattleParameter.MaxHP)
        {
            isSuccessful = false;
        }
        else
        {
            var recover = BattleManager.RandomInt(minRecover, maxRecover);//回復量をランダムで出しておく
            // Added straight to the stored HP, without the BattleSystem recovery coroutine.
            BattleManager.Party[targetNumber].BattleParameter.HP += recover;

            var anime = Instantiate(BattleEffect, RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
            anime.gameObject.transform.localPosition = RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
            anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            isSuccessful = true;
        }

        // Success is the last value the enumerator yields.
        yield return isSuccessful;
    }
}
