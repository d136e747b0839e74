/*
 * Builds the equipment screen, which has one slot row for each of weapon, shield, armour and
 * helmet. Each slot row opens its own six-row list limited to that single kind. The lists and the
 * screen share one status-change text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The equipment screen (the main menu's and the guild's): the four slots, each opening the bag's items of that kind the member can wear.</summary>
public static partial class Scenes
{
    static EquipSetting Equipment(GameObject go, Menu menu, RPGSceneManager scene)
    {
        var equipment = Ui.Root<EquipSetting>("Equipment", go, menu, scene);
        var equipError = Message("EquipError", go, menu, scene, "");
        var statusChange = Ui.Text("StatusChange", equipment.gameObject);
        LeftRightGuide(equipment.gameObject);
        foreach (var kind in new[] { ItemKind.Weapon, ItemKind.Shield, ItemKind.Armor, ItemKind.Helmet })
        {
            var list = Ui.Root<EquipMenu>("EquipMenu", go, menu, scene);
            for (int i = 0; i < 6; i++) IconRow<MenuItem>(list);
            // Each list gets its own TempBattleParameter asset, whose base carries the scene's
            // SkillManager.
            var temp = Ui.Asset<BattleParameter>("TempBattleParameter", "Data", new BattleParameterBase { SkillManager = scene.SkillManager });
            Ui.Fields(list, "EquipKind", kind, "ItemKindList", new List<ItemKind> { kind }, "StatusChange", statusChange, "equipSetting", equipment,
                "TempBattleBattleParameter", temp, "scrollBar", ScrollBar(list.gameObject));
            // The slot row opens this kind's list, and rows follow the loop's order, so the first
            // row is weapons.
            IconRow<MenuItem>(equipment, list);
        }
        Ui.Fields(equipment, "battlePlayerImage", PlayerImage("Image", equipment.gameObject), "characterMenu", CharacterMenu("CharacterMenu", equipment.gameObject),
            "Status", Ui.Text("Status", equipment.gameObject), "StatusChange", statusChange, "description1", Ui.Text("Description1", equipment.gameObject),
            "description2", Ui.Text("Description2", equipment.gameObject), "errorMessage", equipError, "cursedSprite", Data.Blank());
        return equipment;
    }
}
