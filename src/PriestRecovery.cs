/*
 * Forwards both actions to one of two recovery spells. The all-party spell is used when
 * SkillManager.IsAllRecoveryMagic accepts the caster's BattleParameter, and the single-target
 * spell otherwise.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/PriestRecovery")]
public class PriestRecovery : Magic
{
    [SerializeField]
    private SingleRecoveryMagic singleMagic;
    [SerializeField]
    private AllRecoveryMagic allRecoveryMagic;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        if (RPGSceneManager.SkillManager.IsAllRecoveryMagic(BattleManager.Party[party].BattleParameter))
        {
            yield return allRecoveryMagic.BattleAction(RPGSceneManager, party, target);
        }
        else
        {
            yield return singleMagic.BattleAction(RPGSceneManager, party, target);
        }
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        IEnumerator magicCo;

        if (RPGSceneManager.SkillManager.IsAllRecoveryMagic(BattleManager.Party[party].BattleParameter))
        {
            magicCo = allRecoveryMagic.FieldAction(RPGSceneManager, party, target);
        }
        else
        {
            magicCo = singleMagic.FieldAction(RPGSceneManager, party, target);
        }

        // The chosen coroutine runs on RPGSceneManager and is awaited. Its Current, expected to
        // hold the last bool the inner FieldAction yielded, is then cast and passed on as this
        // action's result. The inner action must therefore end by yielding a bool.
        var co = RPGSceneManager.StartCoroutine(magicCo);
        yield return co;
        var result = (bool)magicCo.Current;
        yield return result;
    }
}
