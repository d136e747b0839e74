/// <summary>
/// Spell schools, in the order of the magic menu rows and of the spell lists.
/// </summary>
public enum MagicClass
{
    Mage,
    Priest,
    Hero,
}
