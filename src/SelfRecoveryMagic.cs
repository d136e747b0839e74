/*
 * Heals the caster by a random amount within minRecover and maxRecover, in battle or from the
 * menu. Both methods ignore the target argument and heal the party index instead. BattleAction
 * runs the shared Magic.BattleAction, rolls the amount and shows the effect and message. It then
 * waits waitTime / BattleSpeed and awaits PlayerRecover. FieldAction adds the rolled amount to HP
 * directly and yields whether it took effect.
 */
using UnityEngine;

//自己回復魔法
[CreateAssetMenu(menuName = "Magic/SelfRecovery")]
public class SelfRecoveryMagic : Magic
{
    //回復量(最大)
    [SerializeField]
    private int maxRecover;

    //回復量(最小)
    [SerializeField]
    private int minRecover;


    public override System.Collections.IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager,party,target);

        var targetNumber = party;
        // Rolled once, before any effect or wait, so the amount is fixed for this cast;
        // BattleManager.RandomInt picks it from the two bounds.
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

    public override System.Collections.IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        bool isSuccessful = true;
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        
        var targetNumber = party;
        // The cast fails without touching HP or playing an effect when the caster is Dead or
        // already at MaxHP.
        if (BattleManager.Party[targetNumber].BattleParameter.Dead == true || BattleManager.Party[targetNumber].BattleParameter.HP == BattleManager.Party[targetNumber].BattleParameter.MaxHP)
        {
            isSuccessful = false;
        }
        else
        {
            var recover = BattleManager.RandomInt(minRecover, maxRecover);//回復量をランダムで出しておく
            // Here the rolled amount is added to HP directly, whereas in battle the
            // BattleSystem.PlayerRecover coroutine applies it.
            BattleManager.Party[targetNumber].BattleParameter.HP += recover;

            var anime = Instantiate(BattleEffect, RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[targetNumber].gameObject.transform.localPosition, Quaternion.identity, RPGSceneManager.MainMenu.MagicImage.transform);
            anime.gameObject.transform.localPosition = RPGSceneManager.MainMenu.MagicImage.battlePlayerImages[targetNumber].gameObject.transform.localPosition;
            anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            isSuccessful = true;
        }

        yield return isSuccessful;
    }
}
