/*
 * Makes this wall blink away when a special command is used on it. It blinks three times slowly
 * (0.05 s off, 0.2 s on), then ten times quickly (0.05 s off, 0.05 s on), and hides for 0.5 s.
 * That takes 0.75 + 1.0 + 0.5 = 2.25 s in total. It then shows a message, records the break and
 * calls BreakTile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileMagicBrokenWall : MapEventTile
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
        for (int i = 0; i < 3; ++i)
        {
            gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < 10; ++i)
        {
            gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }

        // The object is left inactive from here on, before the message and the break.
        gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE64", Local.OTHER));

        // 子供のタイルを削除
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
        BreakTile();

        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
