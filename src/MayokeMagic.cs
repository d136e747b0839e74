/*
 * Field spell that queues EndMenuCroutine and yields true inside a dungeon, or yields false
 * elsewhere. The queued coroutine waits 0.3 seconds, shows the ENENT_MESSAGE13 text, and then
 * passes countMayoke to Player.Mayoke. CountMayoke exposes that setting read-only.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/Mayoke")]
public class MayokeMagic : Magic
{
    [SerializeField]
    private int countMayoke;

    public int CountMayoke => countMayoke;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        if (RPGSceneManager.InDungeon)
        {
            RPGSceneManager.EndMenuCroutine = EndMenuCroutine(RPGSceneManager);
            yield return true;
        }
        else
        {
            yield return false;
        }
    }

    IEnumerator EndMenuCroutine(RPGSceneManager RPGSceneManager)
    {
        yield return new WaitForSeconds(0.3f);
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE13", Local.OTHER));
        RPGSceneManager.Player.Mayoke(countMayoke);
    }
}
