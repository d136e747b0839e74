/*
 * Breakable wall tile: any special command runs the same blink-out as the rubble tile, shows a
 * message, records the break for this position and grants an achievement; inspecting, stepping on
 * it and magic do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTileAttackBrokenWall : MapEventTile
{
    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // Three 0.25 s blinks, then ten 0.1 s blinks, 1.75 s in all, before it stays hidden for
        // 0.5 s.
        for (int i = 0; i < 3; i++)
        {
            gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }

        for (int i = 0; i < 10; i++)
        {
            gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }

        gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE63", Local.OTHER));

        // Stored before BreakTile, after the message closes.
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
        AchievementManager.SetAchievement("ACHIEVEMENT_21");
        BreakTile();
        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
