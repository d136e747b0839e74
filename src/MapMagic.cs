/*
 * Field spell that shows the dungeon map. Outside a dungeon FieldAction yields false; inside one
 * it queues EndMenuCroutine and yields true. After a 0.3 second wait, that coroutine maps the area
 * around the player, shows its message and then opens the map view.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/Map")]
public class MapMagic : Magic
{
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
        // Mapping runs before ViewMap so the newly mapped cells appear in the view.
        RPGSceneManager.MapManager.Mapping(RPGSceneManager.Player);
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE07", Local.OTHER));
        yield return RPGSceneManager.DungeonMap.ViewMap(RPGSceneManager.MapManager, RPGSceneManager.Player);
    }
}
