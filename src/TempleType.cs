/// <summary>
/// What the temple is curing now.
/// </summary>
public enum TempleType
{
    Dead,
    Poisoned,
    Stoned,
    Cursed,
}
