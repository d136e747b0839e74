/// <summary>
/// The items the dungeon's events ask for: the elevator's key, the locked door's key, the moon
/// object's stone, and the brave shield, armour and helmet that the blue tile, the armour tile and
/// a chest give.
/// </summary>
public static partial class Data
{
    public static NormalItem ElevatorKey, DoorKey, MoonStone;
    public static Shield BraveShield;
    public static Armor BraveArmor;
    public static Helmet BraveHelmet;

    static void MakeDungeonItems()
    {
        ElevatorKey = Ui.Asset<NormalItem>("ELEVATOR_KEY", "nameItemKey", "ELEVATOR_KEY", "descriptionKey", "ELEVATOR_KEY_DESCRIPTION");
        DoorKey = Ui.Asset<NormalItem>("DOOR_KEY", "nameItemKey", "DOOR_KEY", "descriptionKey", "DOOR_KEY_DESCRIPTION");
        MoonStone = Ui.Asset<NormalItem>("MOON_STONE", "nameItemKey", "MOON_STONE", "descriptionKey", "MOON_STONE_DESCRIPTION");
        BraveShield = Ui.Asset<Shield>("BRAVE_SHIELD", "nameItemKey", "BRAVE_SHIELD", "descriptionKey", "BRAVE_SHIELD_DESCRIPTION");
        BraveArmor = Ui.Asset<Armor>("BRAVE_ARMOR", "nameItemKey", "BRAVE_ARMOR", "descriptionKey", "BRAVE_ARMOR_DESCRIPTION");
        BraveHelmet = Ui.Asset<Helmet>("BRAVE_HELMET", "nameItemKey", "BRAVE_HELMET", "descriptionKey", "BRAVE_HELMET_DESCRIPTION");
    }
}
