/*
 * Abstract per-area light check; the floor 9 version reports the light on only when the player's y
 * is above 30.
 */
using UnityEngine;

/// <summary>
/// エリア内のライトの状態を管理するクラス
/// </summary>
public abstract class LightTrigger : MonoBehaviour
{
    /// <summary>
    /// ライトがついているかどうか
    /// </summary>
    public abstract bool IsOnLight(RPGSceneManager manager);
}

public class LightTriggerFloor9 : LightTrigger
{
    public override bool IsOnLight(RPGSceneManager manager)
    {
        return manager.Player.Pos.y > 30;
    }
}
