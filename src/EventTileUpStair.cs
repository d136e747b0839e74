/*
 * Is an up-stair tile that starts MapManager's floor climb when stepped on. In trial mode it
 * refuses at or above GameManager.FloorNumTrial. Inspect, command and magic actions do nothing
 * here.
 */
using System.Collections;
using UnityEngine;

public class EventTileUpStair : MapEventTile
{
    public override IEnumerator OnTile(Player player = null)
    {
        RPGSceneManager.Player.StopAnimation();
        if (GameManager.IsTrial)
        {
            // In trial mode, at or above the trial floor cap, the climb is replaced by the trial
            // message. InDungeon is then cleared, and the climb is not attempted.
            if (RPGSceneManager.MapManager.Floor >= GameManager.FloorNumTrial)
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("TRIAL_MESSAGE01", Local.OTHER), null, true, false);
                RPGSceneManager.InDungeon = false;
            }
            else
            {
                yield return RPGSceneManager.MapManager.UpStair();
            }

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
