/// <summary>
/// Kind of a weapon. Nothing depends on the order.
/// </summary>
public enum WeaponKind
{
    Sword,
    Ax,
    Katana,
    Rod,
    Bow,
    Touteki,
}
