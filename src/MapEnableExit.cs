/*
 * Per-map exit permission; floor 10 allows exiting only while the player's y is below 25.
 */
using UnityEngine;

public abstract class MapEnableExit : MonoBehaviour
{
    public abstract bool IsEnableExit(RPGSceneManager manager);
}

public class MapEnableExitFloor10 : MapEnableExit
{
    public override bool IsEnableExit(RPGSceneManager manager)
    {
        return manager.Player.Pos.y < 25;
    }
}
