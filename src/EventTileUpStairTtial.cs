/*
 * Is an up-stair tile that never climbs in trial mode. There it always shows the trial message and
 * clears InDungeon, and outside trial it climbs via MapManager. Unlike EventTileUpStair, it has no
 * floor check.
 */
using System.Collections;
using UnityEngine;

public class EventTileUpStairTtial : MapEventTile
{
    public override IEnumerator OnTile(Player player = null)
    {
        RPGSceneManager.Player.StopAnimation();
        if (GameManager.IsTrial)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("TRIAL_MESSAGE01", Local.OTHER), null, true, false);
            RPGSceneManager.InDungeon = false;
        }
        else
        {
            yield return RPGSceneManager.MapManager.UpStair();
        }
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
