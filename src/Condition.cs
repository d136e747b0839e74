/// <summary>
/// A character's state. ふつう (0) is healthy, the default of a new character; the values index
/// the condition sprite lists, and each name plus "_KEY" is a localisation key.
/// </summary>
public enum Condition
{
    ふつう,
    どく,
    まひ,
    ねむり,
    せきか,
    ちんもく,
    くらやみ,
    のろい,
    し,
}
