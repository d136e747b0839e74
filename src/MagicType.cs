/// <summary>
/// Element of a spell. メラ (0) is the plain kind that the monster book leaves out; each other
/// name plus "_KEY" is a localisation key.
/// </summary>
public enum MagicType
{
    メラ,
    ほのお,
    こおり,
    かみなり,
    せい,
}
