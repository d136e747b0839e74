/*
 * Stairs tile that acts only when stepped on: it stops the player animation and waits for the map
 * manager's descent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTileDownStair : MapEventTile
{
    public override IEnumerator OnTile(Player player = null)
    {
        // Uses RPGSceneManager.Player, not the argument, so a null argument still works.
        RPGSceneManager.Player.StopAnimation();
        yield return RPGSceneManager.MapManager.DownStair();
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
