/// <summary>
/// Stat that a buff or debuff changes.
/// </summary>
public enum StatusType
{
    Attack,
    Defense,
    Agi,
    Luc,
}
