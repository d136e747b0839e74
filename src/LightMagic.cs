/*
 * Field spell that lights the dungeon and does nothing in battle. FieldAction yields false outside
 * a dungeon. Inside one, it queues EndMenuCroutine on RPGSceneManager and yields true. That
 * coroutine waits 0.3 seconds, shows its message, grows the dungeon light to lightSize, and then
 * calls LightCountReset.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/Light")]
public class LightMagic : Magic
{
    [SerializeField]
    private float lightSize;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    /// <summary>
    /// Exposes the configured lightSize read-only.
    /// </summary>
    public float LightSize { get => lightSize; }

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
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE06", Local.OTHER));
        yield return RPGSceneManager.MapManager.DungeonLight.LightUp(lightSize);
        RPGSceneManager.MapManager.LightCountReset();
        yield return null;
    }
}
