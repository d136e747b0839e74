/*
 * Field spell that, inside a dungeon, stores a coroutine that shows a message and then reveals
 * traps through MapManager.VisibleTrap; outside a dungeon it yields false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Magic/Toushi")]
public class ToushiMagic : Magic
{
    /// <summary>
    /// Has no battle effect.
    /// </summary>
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

    private IEnumerator EndMenuCroutine(RPGSceneManager RPGSceneManager)
    {
        // A 0.3 s pause comes before the message, and traps are revealed only after the message
        // finishes.
        yield return new WaitForSeconds(0.3f);
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE09", Local.OTHER));
        RPGSceneManager.MapManager.VisibleTrap();
    }
}
