/*
 * Field spell that opens the event tile directly in front of the player, if that tile accepts this
 * magic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName ="Magic/Unlock")]
public class UnlockMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        if (RPGSceneManager.InDungeon)
        {
            // The target cell is the player's position plus the facing direction.
            var eventMass = RPGSceneManager.ActiveMap.GetMassData(RPGSceneManager.Player.Pos + RPGSceneManager.Player.PlayerDirection);
            MapEventTile eventTile = eventMass.mapEventTile;
            // No event tile, or one whose IsEnableUseMagic rejects this spell, yields false and
            // stops.
            if(eventTile == null|| !eventTile.IsEnableUseMagic(this))
            {
                yield return false;
                yield break;
            }
            RPGSceneManager.EndMenuCroutine = EndMenuCroutine(RPGSceneManager, eventTile);
            yield return true;
        }
        else
        {
            yield return false;
        }
    }

    /// <summary>
    /// Stored rather than run now; after 0.3 s it hands this spell to the tile's UseMagicTile.
    /// </summary>
    private IEnumerator EndMenuCroutine(RPGSceneManager RPGSceneManager, MapEventTile mapEventTile)
    {
        yield return new WaitForSeconds(0.3f);
        yield return mapEventTile.UseMagicTile(this);
    }
}
