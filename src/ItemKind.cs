/// <summary>
/// Kind of an item. Item (0) is every item that is not equipment, and also stands for "nothing"
/// in BattleParameterBase.CursedItem.
/// </summary>
public enum ItemKind
{
    Item,
    Weapon,
    Shield,
    Armor,
    Helmet,
}
