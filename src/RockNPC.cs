/*
 * A pushable rock. When a special command is used on it, it slides one tile in the player's facing
 * direction if the tile beyond it is movable. With isMovableOnlyOne it can be pushed only once,
 * and it refuses to talk while moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RockNPC : NPC
{
    [SerializeField]
    bool isMovableOnlyOne;

    /// <summary>
    /// Set only after a completed push, so a blocked push does not use up the single move.
    /// </summary>
    bool isMoved;

    public override IEnumerator UseCommandNPC(SpecialCommand command)
    {
        if(isMoved && isMovableOnlyOne)
        {
            yield break;
        }

        // Checks the tile next to the rock in the player's facing direction.
        if (RPGSceneManager.ActiveMap.GetMassData(Pos + RPGSceneManager.Player.PlayerDirection).isMovable)
        {
            PlayerDirection = RPGSceneManager.Player.PlayerDirection;
            targetPos = PosFloat + PlayerDirection;

            while (true)
            {
                // Same per-frame slide and snap as the player's movement; updating TargetPosIntOld
                // marks the slide as finished.
                if ((targetPos - PosFloat).magnitude < speed * Time.deltaTime)
                {
                    PosFloat = targetPos;
                    TargetPosIntOld = TargetPosInt;
                    break;
                }

                else
                {
                    PosFloat += (Vector3)PlayerDirection * speed * Time.deltaTime;
                    yield return null;
                }
            }

            isMoved = true;
        }
    }

    protected override bool IsMovable(Map.Mass mass)
    {
        return mass.isMovable;
    }

    public override IEnumerator InspectNPC()
    {
        // The two target fields differ while a slide is in progress. The rock then turns to face
        // the player.
        if (TargetPosIntOld != TargetPosInt)
        {
            //移動中は話せない
            yield break;
        }
        PlayerDirection = RPGSceneManager.Player.Pos - Pos;
        yield return TalkNPC();
    }
}
