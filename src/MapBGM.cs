/*
 * Abstract per-map source of intro and loop BGM clips chosen from scene state; the floor variants
 * switch clips by player height and event flags, and return null for some areas.
 */
using UnityEngine;

public abstract class MapBGM : MonoBehaviour
{
    /// <summary>
    /// イントロBGM
    /// </summary>
    public abstract AudioClip IntroBGM(RPGSceneManager manager);
    
    /// <summary>
    /// ループBGM
    /// </summary>
    public abstract AudioClip LoopBGM(RPGSceneManager manager);
}

/// <summary>
/// Clip choice depends on both player y and the floor 10 event flag.
/// </summary>
public class MapBGMFloor10 : MapBGM
{
    /// <summary>
    /// 通常時のイントロBGM
    /// </summary>
    [SerializeField] private AudioClip introBGMNormal;
    
    /// <summary>
    /// イベントのかけら入手したときのイントロBGM
    /// </summary>
    [SerializeField] private AudioClip introBGMEvent;
    
    /// <summary>
    /// 通常時のループBGM
    /// </summary>
    [SerializeField] private AudioClip loopBGMNormal;
    
    /// <summary>
    /// イベントのかけら入手したときのループBGM
    /// </summary>
    [SerializeField] private AudioClip loopBGMEvent;

    public override AudioClip IntroBGM(RPGSceneManager manager)
    {
        // Above y 65 both intro and loop are null; at 65 or below, IsClearFloor10Event selects the
        // event clips.
        if (manager.Player.Pos.y > 65) return null;

        if (manager.EventFlag.IsClearFloor10Event)
            return introBGMEvent;
        else
            return introBGMNormal;
    }

    public override AudioClip LoopBGM(RPGSceneManager manager)
    {
        if (manager.Player.Pos.y > 65) return null;

        if (manager.EventFlag.IsClearFloor10Event)
            return loopBGMEvent;
        else
            return loopBGMNormal;
    }
}

/// <summary>
/// Floor 9 declares no event intro clip; IntroBGM returns null wherever the event loop plays.
/// </summary>
public class MapBGMFloor9 : MapBGM
{
    /// <summary>
    /// 通常時のイントロBGM
    /// </summary>
    [SerializeField] private AudioClip introBGMNormal;
    
    /// <summary>
    /// 通常時のループBGM
    /// </summary>
    [SerializeField] private AudioClip loopBGMNormal;
    
    /// <summary>
    /// イベント時のループBGM
    /// </summary>
    [SerializeField] private AudioClip loopBGMEvent;

    public override AudioClip IntroBGM(RPGSceneManager manager)
    {
        // Above y 30 there is no intro and the event loop plays; at 30 or below the normal pair is
        // used.
        if (manager.Player.Pos.y > 30) return null;
        
        return introBGMNormal;
    }

    public override AudioClip LoopBGM(RPGSceneManager manager)
    {
        if (manager.Player.Pos.y > 30)
            return loopBGMEvent;
        else
            return loopBGMNormal;
    }
}
