/// <summary>イベントフラグ用の変数</summary>
public class EventFlag
{
    /// <summary>
    /// Each flag is an auto-property with a public setter, so any code holding the instance can
    /// raise or clear it; nothing here links flags together or checks the order they change in.
    /// </summary>
    public bool IsAddedSecondPlayer { get; set; }
    public bool IsAddedThirdPlayer { get; set; }
    public bool HasBrokenRubble { get; set; }
    public bool HasBrokenBarrier { get; set; } 
    public bool IsPlayingInsertMovie { get; set; }
    public bool IsPlaying9FMovie { get; set; }
    public bool IsOpenGuild { get; set; }
    public bool IsEnableUseElevator { get; set; }
    public bool IsOpenFloor6Stair { get; set; }
    public bool IsBeatBossFloor7 { get; set; }
    public bool IsBeatBossFloor8 { get; set; }
    public bool IsClearFloor10Event { get; set; }
    public bool IsClear { get; set; }
    public bool IsBeatAvalon { get; set; }
    public bool HasBraveSword { get; set; }
    public bool HasBraveShield { get; set; }
    public bool HasBraveArmor { get; set; }
    public bool HasBraveHelmet { get; set; }
    
    /// <summary>
    /// Every flag starts false, the same as the default for bool, so a new instance represents the
    /// state before any event has happened.
    /// </summary>
    public EventFlag()
    {
        IsAddedSecondPlayer = false;
        IsAddedThirdPlayer = false;
        HasBrokenRubble = false;
        HasBrokenBarrier = false;
        IsPlayingInsertMovie = false;
        IsPlaying9FMovie = false;
        IsOpenGuild = false;
        IsEnableUseElevator = false;
        IsOpenFloor6Stair = false;
        IsBeatBossFloor7 = false;
        IsBeatBossFloor8 = false;
        IsClearFloor10Event = false;
        IsClear = false;
        IsBeatAvalon = false;
        HasBraveSword = false;
        HasBraveShield = false;
        HasBraveArmor = false;
        HasBraveHelmet = false;
    }
}
