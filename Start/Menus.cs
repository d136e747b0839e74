/*
 * Builds the main menu as a tree of menu roots. MainMenu first creates each root, then fills it
 * with rows through Ui.Item, where a NextMenu row opens the root passed after it and a BackMenu
 * row goes back. Finally it hands the roots, views and texts to the MainMenu through Ui.Fields as
 * field-name/value pairs. The helpers below build the parts that several pages share: image
 * controllers, character panels, status windows, save slots, bag pages, spell grids, and the
 * config and credit pages. Order matters, because a root or view must exist before a row or field
 * can point at it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using K = MenuItem.Kind;

/// <summary>The main menu (Menu key) and the save slots.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Builds five player images named Player1 to Player5 under the controller. Image i pairs with
    /// playerPosition[i], so Player1 sits at -2 and Player5 at 2, with 0.5 passed as
    /// formationDistance.
    /// </summary>
    static BattleImageController ImageController(string name, GameObject parent, RPGSceneManager scene)
    {
        var controller = Ui.Add<BattleImageController>(name, parent);
        var images = new BattlePlayerImage[5];
        for (int i = 0; i < 5; i++) images[i] = PlayerImage("Player" + (i + 1), controller.gameObject);
        controller.battlePlayerImages = images;
        Ui.Fields(controller, "RPGSceneManager", scene, "playerPosition", new float[] { -2, -1, 0, 1, 2 }, "formationDistance", 0.5f);
        return controller;
    }

    /// <summary>The two arrows of a page that l and r turn to the next member (the status and the equipment).</summary>
    static void LeftRightGuide(GameObject page)
    {
        // Both arrows are children of the guide object, not of the page itself.
        var guide = Ui.Add<LeftRightGuide>("LeftRightGuide", page);
        Ui.Fields(guide, "rightArrow", Ui.Add<RectTransform>("RightArrow", guide.gameObject), "leftArrow", Ui.Add<RectTransform>("LeftArrow", guide.gameObject));
    }

    /// <summary>
    /// A four-text panel (Name, RaceClass, Status, StatusCaption). The same builder serves the
    /// character list, the skill page and the magic field.
    /// </summary>
    static CharacterMenu CharacterMenu(string name, GameObject parent)
    {
        var menu = Ui.Add<CharacterMenu>(name, parent);
        var go = menu.gameObject;
        Ui.Fields(menu, "Name", Ui.Text("Name", go), "RaceClass", Ui.Text("RaceClass", go), "Status", Ui.Text("Status", go),
            "StatusCaption", Ui.Text("StatusCaption", go));
        return menu;
    }

    /// <summary>
    /// Holds five status items, Status1 to Status5. RPGSceneManager is assigned directly, while the
    /// item array goes through Ui.Set.
    /// </summary>
    static BattleStatusWindow StatusWindow(string name, GameObject parent, RPGSceneManager scene)
    {
        var window = Ui.Add<BattleStatusWindow>(name, parent);
        var items = new BattleStatusItem[5];
        for (int i = 0; i < 5; i++) items[i] = StatusItem("Status" + (i + 1), window.gameObject);
        window.RPGSceneManager = scene;
        Ui.Set(window, "statusItem", items);
        return window;
    }

    /// <summary>One save slot row: the MenuItem and its SaveDataMenuItem with the data and empty views.</summary>
    static SaveDataMenuItem SaveSlot(MenuRoot root, string dataName, SaveManager saveManager, BattleManager battle, bool load)
    {
        // The slot component sits on the same GameObject as its Event row, so the row's callback
        // and the slot's data belong together.
        var item = Ui.Item(root, dataName, K.Event);
        var slot = item.gameObject.AddComponent<SaveDataMenuItem>();
        // Data gets false as its third argument and Empty does not, so the two views start out
        // differently. The slot receives both, together with the texts that live under each one.
        var exist = Ui.Obj("Data", item.gameObject, false);
        var empty = Ui.Obj("Empty", item.gameObject);
        // One PlayerParamMenu per party place, five in all, each with its own name, level and
        // sprite children.
        var members = new List<PlayerParamMenu>();
        for (int i = 0; i < 5; i++)
        {
            var member = Ui.Add<PlayerParamMenu>("Member" + (i + 1), exist);
            Ui.Fields(member, "charaName", Ui.Text("Name", member.gameObject), "charaLv", Ui.Text("Lv", member.gameObject),
                "charaImage", Ui.Add<SpriteRenderer>("Image", member.gameObject));
            members.Add(member);
        }
        Ui.Fields(slot, "saveManager", saveManager, "dataName", dataName, "battleManager", battle, "gameObjectExist", exist,
            "gameObjectEmpty", empty, "playerParamMenus", members, "emptyText", Ui.Text("EmptyText", empty),
            "nowTimeText", Ui.Text("SaveTime", exist), "playTimeText", Ui.Text("PlayTime", exist), "menuItem", item);
        // The load flag picks the row's action. The one call in this document passes false, so the
        // Save page's slots save.
        item.Callbacks.AddListener(load ? slot.LoadData : slot.SaveData);
        return slot;
    }

    /// <summary>The party's five members, each opening next; a member list of the main menu shows the member's image.</summary>
    static void Members(MenuRoot root, MenuRoot next, BattleImageController images = null)
    {
        // Five rows, Member1 to Member5. When next is null (the item and magic target lists), each
        // row is still NextMenu but has no root to open.
        for (int i = 0; i < 5; i++) Ui.Item(root, "Member" + (i + 1), K.NextMenu, next);
        Ui.Set(root, "nullPlayerIndex", false);
        if (images != null) Ui.Set(root, "BattleImageController", images);
    }

    static MainMenu MainMenu(GameObject parent, RPGSceneManager scene, SaveManager saveManager, BattleManager battle, ConfigManager config)
    {
        // MainMenu, DungeonMapMenu and MagicMenuField are the objects made with false as the third
        // argument.
        var menu = Ui.Add<MainMenu>("MainMenu", parent, false);
        Picture(menu.gameObject);
        var go = menu.gameObject;
        var first = Ui.Root<MenuRoot>("FirstMenuGroup", go, menu, scene);
        var inventory = Ui.Root<ItemMainMenu>("ItemInventory", go, menu, scene);
        var target = Ui.Root<PlayersMenuRoot>("ItemTarget", go, menu, scene);
        var formation1 = Ui.Root<PlayersMenuRoot>("Formation1", go, menu, scene);
        var formation2 = Ui.Root<PlayersMenuRoot>("Formation2", go, menu, scene);
        var save = Ui.Root<SaveMenuGroup>("SaveMenuGroup", go, menu, scene);
        var chudan = Ui.Root<MenuRoot>("Chudan", go, menu, scene);
        var zenmetsu = Ui.Root<MenuRoot>("Zenmetsu", go, menu, scene);
        var dummy = Ui.Root<MenuRoot>("Dummy", go, menu, scene);
        // The dummy root's single blank Event row is handed to the menu as dummyMenuRoot at the
        // end.
        Ui.Item(dummy, "", K.Event);

        // Magic: member -> class -> spell -> target; Status: member -> status pages.
        var characterImage = ImageController("CharacterImage", go, scene);
        // Four member-list roots share the name MainMenuPlayer (magic, status, equip, skills).
        // Only the variables tell them apart, so nothing here may look them up by name.
        var magicMember = Ui.Root<MainMenuPlayer>("MainMenuPlayer", go, menu, scene);
        var statusMember = Ui.Root<MainMenuPlayer>("MainMenuPlayer", go, menu, scene);
        var magicClass = Ui.Root<MagicClassMenuRoot>("MagicClass", go, menu, scene);
        var magicTarget = Ui.Root<PlayersMenuRoot>("MagicTarget", go, menu, scene);
        var magicError = Message("MagicError", go, menu, scene, "");
        var statusRoot = Ui.Root<StatusMenuRoot>("Status", go, menu, scene);
        // The status pages are built under the status root and then registered on it, so the
        // page-turn row below can bind to statusMenu.OnClickPageUp.
        var statusMenu = StatusMenu("StatusMenu", statusRoot.gameObject);
        Ui.Set(statusRoot, "StatusMenu", statusMenu);
        LeftRightGuide(statusRoot.gameObject);
        Ui.Item(statusRoot, "MAINMENU_STATUS_PAGE", K.Event, null, statusMenu.OnClickPageUp);   // stats -> spells -> skills
        Ui.Item(statusRoot, "MAINMENU_BACKMENU", K.BackMenu);
        // The magic and status member lists show the shared character image. The magic target list
        // gets none.
        Members(magicMember, magicClass, characterImage);
        Members(statusMember, statusRoot, characterImage);
        Members(magicTarget, null);
        // The description text lives under the class root, but all three spell grids receive it
        // through MagicNumbers' fields.
        var magicDescription = Ui.Text("MagicDescription", magicClass.gameObject);
        // Target list, error message and description must already exist here, because MagicNumbers
        // copies these pairs onto every grid.
        MagicNumbers("MagicNumber", go, menu, scene, magicClass, "MenuParty", magicTarget, "ErrorMessage", magicError, "Description", magicDescription);

        // Equip: member -> the four slots -> the bag's items of that kind the member can wear.
        var equipMember = Ui.Root<MainMenuPlayer>("MainMenuPlayer", go, menu, scene);
        // Equipment builds the slot root inline, and each member row opens it.
        Members(equipMember, Equipment(go, menu, scene), characterImage);

        // Skills: member -> the race, class and class-level skills; left shows the inherited ones.
        var skillMember = Ui.Root<MainMenuPlayer>("MainMenuPlayer", go, menu, scene);
        var skill = Ui.Root<MenuRootSkill>("Skill", go, menu, scene);
        var keisho = Ui.Root<MenuRootSkillKeisho>("SkillKeisho", go, menu, scene);
        Members(skillMember, skill, characterImage);
        // Six blank Event rows go into each list, so the race/class skills and the inherited ones
        // have the same row count. Their texts are not set here.
        for (int i = 0; i < 6; i++)
        {
            Ui.Item(skill, "", K.Event);
            Ui.Item(keisho, "", K.Event);
        }
        var skillDescription = Ui.Text("SkillDescription", skill.gameObject);
        // NextMenuRoot points the skill page at keisho, and keisho's menuRootSkill below points
        // back, linking the two both ways.
        Ui.Fields(skill, "description", skillDescription, "NextMenuRoot", keisho, "battlePlayerImage", PlayerImage("Image", skill.gameObject),
            "characterMenu", CharacterMenu("CharacterMenu", skill.gameObject), "scrollBar", ScrollBar(skill.gameObject));
        Ui.Fields(keisho, "description", Ui.Text("KeishoDescription", keisho.gameObject), "menuRootSkill", skill, "scrollBar", ScrollBar(keisho.gameObject));
        // Registering keisho in activeTogather is what shows the inherited skills beside the skill
        // list.
        Ui.Set(skill, "activeTogather", new List<GameObject> { keisho.gameObject });   // the inherited skills show beside

        // The first page's rows are added in this order: twelve entries, then Close as a BackMenu
        // row.
        Ui.Item(first, "Items", K.NextMenu, inventory);
        Ui.Item(first, "Magic", K.NextMenu, magicMember);
        Ui.Item(first, "Equip", K.NextMenu, equipMember);
        Ui.Item(first, "Status", K.NextMenu, statusMember);
        Ui.Item(first, "Skills", K.NextMenu, skillMember);
        Ui.Item(first, "Formation", K.NextMenu, formation1);
        // Sort Bag opens no page. Its Event row calls menu.ItemReflesh directly.
        Ui.Item(first, "Sort Bag", K.Event, null, menu.ItemReflesh);
        Ui.Item(first, "Equipment Bag", K.NextMenu, EquipmentBag(go, menu, scene));
        Ui.Item(first, "Config", K.NextMenu, ConfigRoot("Config", go, menu, scene, config));
        Ui.Item(first, "Save", K.NextMenu, save);
        Ui.Item(first, "Suspend", K.NextMenu, chudan);
        Ui.Item(first, "Give Up", K.NextMenu, zenmetsu);
        Ui.Item(first, "Close", K.BackMenu);

        // The inventory page lists only ItemKind.Item. ItemPage accepts several kinds if more are
        // passed.
        ItemPage(inventory, ItemKind.Item);
        Ui.Set(inventory, "MenuParty", target);
        Members(target, null);
        // Formation is a two-step pick. Each of five slots on formation1 opens formation2, whose
        // slot rows have no further root.
        for (int i = 0; i < 5; i++)
        {
            Ui.Item(formation1, "Slot" + (i + 1), K.NextMenu, formation2);
            Ui.Item(formation2, "Slot" + (i + 1), K.NextMenu);
        }

        // Back is added before the three files, so it is the first row of the save page.
        Ui.Item(save, "Back", K.BackMenu);
        // One save slot per SaveManager file name, three in all, each built for saving.
        foreach (var file in new[] { SaveManager.FILE_NAME_1, SaveManager.FILE_NAME_2, SaveManager.FILE_NAME_3 })
        {
            SaveSlot(save, file, saveManager, battle, false);
        }

        // The suspend page's ChudanMenu and SceneChange live under the chudan root. Its first row
        // calls SaveDataChudan.
        var chudanMenu = Ui.Add<ChudanMenu>("ChudanMenu", chudan.gameObject);
        var sceneChange = Ui.Add<SceneChange>("SceneChange", chudan.gameObject);
        Ui.Fields(chudanMenu, "saveManager", saveManager, "sceneChange", sceneChange);
        Ui.Item(chudan, "Suspend and quit to title", K.Event, null, chudanMenu.SaveDataChudan);
        Ui.Item(chudan, "Back", K.BackMenu);
        // Give Up's confirm row calls Zenmetsu on the scene manager, not on the menu.
        Ui.Item(zenmetsu, "Give up and return to town", K.Event, null, scene.Zenmetsu);
        Ui.Item(zenmetsu, "Back", K.BackMenu);

        // Five character panels under one Characters holder, handed to the menu as an array in
        // party order.
        var characters = new CharacterMenu[5];
        var panel = Ui.Obj("Characters", go);
        for (int i = 0; i < 5; i++) characters[i] = CharacterMenu("Character" + (i + 1), panel);
        var magicField = Ui.Add<MagicMenuField>("MagicMenuField", go, false);
        // The magic field is registered as activeTogather of the class root, which pairs it with
        // the spell class list.
        Ui.Set(magicClass, "activeTogather", new List<GameObject> { magicField.gameObject });
        Ui.Fields(magicField, "RPGSceneManager", scene, "battlePlayerImage", PlayerImage("Image", magicField.gameObject),
            "Lv", Ui.Text("Lv", magicField.gameObject), "characterMenu", CharacterMenu("CharacterMenu", magicField.gameObject));

        // The final hand-off runs last because it names roots and views built above, including the
        // save, chudan and zenmetsu roots.
        Ui.Fields(menu, "rpgSceneManager", scene, "FirstMenuRoot", first,
            "CharacterImage", characterImage, "MagicImage", ImageController("MagicImage", go, scene),
            "CharacterMenu", characters, "MagicStatus", StatusWindow("MagicStatus", Ui.Obj("MagicStatusHolder", go, false), scene),
            "MagicMenuField", magicField, "dummyMenuRoot", dummy, "moneyText", Ui.Text("Money", go), "timeText", Ui.Text("Time", go),
            "saveRoot", save, "chudanRoot", chudan, "zenmetsuRoot", zenmetsu, "FormationObj", Ui.Obj("Formation", go));
        return menu;
    }
}

public static partial class Scenes
{
    /// <summary>A page of the bag: rows of the given kinds, their description, the breath/magic cut icons and a book's panel.</summary>
    static void ItemPage(ItemMainMenu page, params ItemKind[] kinds)
    {
        // Eight icon rows are created. The kinds passed in go into ItemKindList as a new list.
        var go = page.gameObject;
        for (int i = 0; i < 8; i++) IconRow<MenuItem>(page);
        Ui.Fields(page, "ItemKindList", new List<ItemKind>(kinds), "Description", Ui.Text("Description", go),
            "iconCutBreath", Ui.Obj("IconCutBreath", go, false), "iconCutMagic", Ui.Obj("IconCutMagic", go, false),
            "bookDescriptionObj", Ui.Obj("BookDescription", go, false), "scrollBar", ScrollBar(go));
        // Reads bookDescriptionObj back from the page, so this must follow the Fields call that
        // set it.
        Ui.Set(page, "bookDescriptionText", Ui.Text("Text", (GameObject)Ui.Get(page, "bookDescriptionObj")));
    }

    /// <summary>The spell grids of the three magic classes (six levels of three spells), each a row of the class menu.</summary>
    static void MagicNumbers(string name, GameObject parent, Menu menu, RPGSceneManager scene, MagicClassMenuRoot classes, params object[] fields)
    {
        // One spell grid per class: Mage, Priest and Hero, in that order.
        foreach (var cls in new[] { MagicClass.Mage, MagicClass.Priest, MagicClass.Hero })
        {
            var number = Ui.Root<BattleMagicMenuRoot>(name, parent, menu, scene);
            number.MagicClass = cls;
            // 18 rows at 3 per row make six rows of three, one per MP text below.
            number.column = 3;
            for (int i = 0; i < 18; i++) Ui.Item(number, "", K.NextMenu);
            var mp = new TextMeshProUGUI[6];
            for (int i = 0; i < 6; i++) mp[i] = Ui.Text("MP" + (i + 1), number.gameObject);
            // The same fields array is applied to all three grids, so they share one target list,
            // error message and description.
            Ui.Fields(number, fields);
            Ui.Set(number, "mpText", mp);
            // The class menu row takes the class's ToString name and opens that class's grid.
            Ui.Item(classes, cls.ToString(), K.NextMenu, number);
        }
    }

    /// <summary>The settings page: one row per setting (its key in content), its value beside it; left/right change it.</summary>
    static MenuRootConfig ConfigRoot(string name, GameObject parent, Menu menu, RPGSceneManager scene, ConfigManager config)
    {
        var root = Ui.Root<MenuRootConfig>(name, parent, menu, scene);
        // Each pair gives a row's content key and the name of the root field that receives its
        // Value text. Rows follow the table order, so CONFIG7 comes first.
        var rows = new[]
        {
            ("MAINMENU_CONFIG7", "textControlDevice"), ("MAINMENU_CONFIG1", "textRetro"), ("MAINMENU_CONFIG2", "textBGM"),
            ("MAINMENU_CONFIG3", "textSE"), ("MAINMENU_CONFIG4", "textCursorSpeed"), ("MAINMENU_CONFIG5", "textBattleSpeed"),
            ("MAINMENU_CONFIG6", "textBattleRemember"), ("MAINMENU_CONFIG17", "textSwitchDecide"),
        };
        foreach (var (key, field) in rows)
        {
            var item = Ui.Item(root, key, K.Event);
            // The row's content is the same key as its name. The back row below also sets content
            // explicitly.
            item.content = key;
            Ui.Set(root, field, Ui.Text("Value", item.gameObject));
        }
        Ui.Item(root, "MAINMENU_BACKMENU", K.BackMenu).content = "MAINMENU_BACKMENU";
        // The selected color works out to about (0.953, 0.749, 0.247, 1), from 243, 191 and 63
        // over 255. Unselected rows use white.
        Ui.Fields(root, "configManager", config, "textDescription", KeyGuide("Description", root.gameObject),
            "colorSelected", new Color(243 / 255f, 191 / 255f, 63 / 255f, 1), "colorUnselected", Color.white);
        return root;
    }

    /// <summary>
    /// A credit page with one back row and two credit keys given as descriptions.
    /// </summary>
    static MenuRootCredit CreditRoot(string name, GameObject parent, Menu menu, RPGSceneManager scene)
    {
        var root = Ui.Root<MenuRootCredit>(name, parent, menu, scene);
        Ui.Item(root, "MAINMENU_BACKMENU", K.BackMenu);
        Ui.Fields(root, "creditText", Ui.Text("CreditText", root.gameObject), "description", Ui.Text("Description", root.gameObject),
            "creditDescriptions", new List<string> { "CREDIT1", "CREDIT2" });
        return root;
    }
}
