/// <summary>
/// Races, in the order of InitParameterManager.RaceParameters and the race images. 0 to 2 are the
/// races a new character can have; にんげん is the hero's.
/// </summary>
public enum Race
{
    ヒューマン,
    じゅうじん,
    エルフ,
    にんげん,
}
