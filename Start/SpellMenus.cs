using TMPro;
using UnityEngine;
using K = MenuItem.Kind;

/// <summary>The menus the spells and the bag's equipment open: the miracle's choice in battle, the bag's equipment page.</summary>
public static partial class Scenes
{
    /// <summary>BattleSystem.MiracleMagicMenu: three rows, each given a drawn spell's description by MiracleMagic.</summary>
    static MiracleMagicMenu MiracleMenu(GameObject parent, RPGSceneManager scene)
    {
        var menu = Ui.Add<MiracleMagicMenu>("MiracleMagicMenu", parent, false);
        var root = Ui.Root<MiracleMagicMenuRoot>("MiracleMagicMenuRoot", menu.gameObject, menu, scene);
        for (int i = 0; i < 3; i++) Ui.Item(root, "", K.Event, null, menu.SetSelectNumber);
        Ui.Fields(menu, "rpgSceneManager", scene, "FirstMenuRoot", root);
        return menu;
    }

    /// <summary>The bag's equipment page: the equipment in the bag, each opening its description (who may equip it, what it resists).</summary>
    static ItemMainMenu EquipmentBag(GameObject parent, Menu menu, RPGSceneManager scene)
    {
        var description = Ui.Root<MenuRootEquipDescription>("EquipDescription", parent, menu, scene);
        var d = description.gameObject;
        Ui.Item(description, "MAINMENU_BACKMENU", K.BackMenu);
        var classes = new TextMeshProUGUI[(int)ClassJob.Monster];   // one label a player's class, in ClassJob order
        for (int i = 0; i < classes.Length; i++) classes[i] = Ui.Text("Class" + (i + 1), d);
        var taisei = Ui.Obj("Resistance", d, false);
        Ui.Fields(description, "initParameterManager", GameObject.Find("InitParameterManager").GetComponent<InitParameterManager>(),
            "classText", classes, "taiseiObj", taisei, "taiseiText", Ui.Text("Text", taisei));

        var page = Ui.Root<ItemMainMenu>("ItemEquipment", parent, menu, scene);
        ItemPage(page, ItemKind.Weapon, ItemKind.Shield, ItemKind.Armor, ItemKind.Helmet);
        Ui.Set(page, "equipDescription", description);
        return page;
    }
}
