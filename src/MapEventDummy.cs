/*
 * Is a placeholder event tile that is always walkable and whose handlers finish at once without
 * acting. It overrides isMovable regardless of its serialized value.
 */
using System.Collections;
using UnityEngine;

public class MapEventDummy : MapEventTile
{
    public override bool IsMovable
    {
        get
        {
            return true;
        }
    }

    public override IEnumerator OnTile(Player player = null)
    {
        yield break;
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
        yield break;
    }
}
