/// <summary>
/// Whom a spell or item is aimed at outside battle.
/// </summary>
public enum MagicFieldTarget
{
    Party,
    None,
}
