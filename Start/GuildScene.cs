/*
 * Builds the guild's menus: character making (race, name, bonus points, class, colour, confirm,
 * status), party forming with its own equipment screen, and, through GuildExtras, class change,
 * delete, rename and recolour. Each chain is a run of menu roots under the CharaMake object. They
 * are linked by NextMenu or EventAndNext rows, or by MoveTarget and MoveTargetError fields that
 * name the next root and a one-row error root. The helpers for status pages, icon rows, rosters,
 * class rows and colours serve all chains, and the other files use them too. The rename chain's
 * name menu sits beside the guild and is given to the scene manager as its NameSetting.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using K = MenuItem.Kind;

/// <summary>The guild: the brave item's message, character making (race, name, points, class, colour) and party forming.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Builds a member's status page with a character menu, an image and three sub-pages: stats
    /// with experience and equipment, spells, and skills. Every text is a child of its page object
    /// and is assigned by field name; Ui.Fill runs on the finished page.
    /// </summary>
    static StatusMenu StatusMenu(string name, GameObject parent)
    {
        var status = Ui.Add<StatusMenu>(name, parent);
        var go = status.gameObject;
        Ui.Fields(status, "CharacterMenu", CharacterMenu("CharacterMenu", go), "BattlePlayerImage", PlayerImage("Image", go));
        // Page 0 (stats, experience, equipment), page 1 (spells), page 2 (skills): each text on its page.
        var statusObj = Ui.Obj("statusObj", go);
        var magicObj = Ui.Obj("magicObj", go, false);
        var skillObj = Ui.Obj("skillObj", go, false);
        var expObj = Ui.Obj("expObj", go);
        var equipObj = Ui.Obj("equipObj", go);
        Ui.Fields(status, "statusObj", statusObj, "expObj", expObj, "equipObj", equipObj, "magicObj", magicObj, "skillObj", skillObj);
        // Each name is both the text's object name and the field it fills.
        foreach (var f in new[] { "textStatus", "caption1", "status1", "status2", "status3", "status4", "status5", "status6", "status7", "status8" })
            Ui.Set(status, f, Ui.Text(f, statusObj));
        Ui.Fields(status, "textExp", Ui.Text("textExp", expObj), "caption2", Ui.Text("caption2", expObj),
            "textSoubi", Ui.Text("textSoubi", equipObj), "caption3", Ui.Text("caption3", equipObj),
            "captionMagic", Ui.Text("captionMagic", magicObj), "statusMagic", Ui.Text("statusMagic", magicObj),
            "captionSkill", Ui.Text("captionSkill", skillObj), "statusSkill1", Ui.Text("statusSkill1", skillObj),
            "statusSkill2", Ui.Text("statusSkill2", skillObj), "statusSkill3", Ui.Text("statusSkill3", skillObj));
        return Ui.Fill(status);
    }

    /// <summary>A list row with an icon beside its text.</summary>
    static T IconRow<T>(MenuRoot root, MenuRoot target = null) where T : MenuItem
    {
        // Rows are NextMenu rows whose target stays null unless given. The icon is a
        // SpriteRenderer child, but Icon keeps its GameObject.
        var row = Ui.Item<T>(root.gameObject, "", K.NextMenu, target);
        row.Icon = Ui.Add<SpriteRenderer>("Icon", row.gameObject).gameObject;
        return row;
    }

    /// <summary>Rows of members: icon, name and level.</summary>
    static void PlayerRows(MenuRoot root, int count)
    {
        for (int i = 0; i < count; i++)
        {
            var row = IconRow<MenuItemPlayer>(root);
            Ui.Set(row, "levelTextGUI", Ui.Text("Level", row.gameObject));
        }
    }

    /// <summary>The roster of a member's action: six rows, the member's status beside them, a message for one refused.</summary>
    static void Roster(MenuRoot root, MenuRoot error, K kind)
    {
        // errorItem is the error root's first row, so that root must already hold one; Message
        // always adds exactly one. The kind chosen here is NextMenu for every roster but rename's,
        // which uses Event.
        PlayerRows(root, 6);
        Ui.Fields(root, "statusMenu", StatusMenu("StatusMenu", root.gameObject), "ErrorMenu", error, "errorItem", error.MenuItems[0],
            "menuItemKindDefault", kind, "scrollBar", ScrollBar(root.gameObject));
    }

    /// <summary>The classes a character may take (up to eight after the first), one row each.</summary>
    static void ClassRows(MenuRoot root)
    {
        // Starts at index 1, skipping the first class, and stops at index 8. With 12 classes this
        // gives rows for indices 1 to 8 (8 rows); with 5 classes it gives 4.
        for (int i = 1; i < Data.Classes.Count && i <= 8; i++) Ui.Item(root, "", K.NextMenu);
    }

    /// <summary>The six colours, each row with its image.</summary>
    static void Colors(CharaColorMenuRoot root, K kind, MenuRoot target, params UnityAction[] callbacks)
    {
        var images = new BattlePlayerImage[6];
        for (int i = 0; i < 6; i++)
        {
            // Rows and images are made in step, so image i belongs to row COLOR(i+1); the same
            // callbacks go to every row.
            Ui.Item(root, "COLOR" + (i + 1), kind, target, callbacks);
            images[i] = PlayerImage("Image" + (i + 1), root.gameObject);
        }
        Ui.Set(root, "battlePlayerImages", images);
    }

    /// <summary>
    /// A one-row root whose row shows the text and goes back. Every caller here passes empty text,
    /// and rosters and party lists take its only row as errorItem.
    /// </summary>
    static MenuRoot Message(string name, GameObject parent, Menu menu, RPGSceneManager scene, string text)
    {
        var root = Ui.Root<MenuRoot>(name, parent, menu, scene);
        Ui.Item(root, text, K.BackMenu);
        return root;
    }

    static CharaMake CharaMake(GameObject parent, RPGSceneManager scene, GameObject prefabs, InitParameterManager parameters, BattlePlayer defaultPlayer)
    {
        var make = Ui.Add<CharaMake>("CharaMake", parent, false);
        var go = make.gameObject;
        var message = KeyGuide("Message", go);
        var bonus = Ui.Text("BonusText", go, "", false);
        var image = PlayerImage("BattlePlayerImage", go);

        var first = Ui.Root<MenuRoot>("FirstMenuGroup", go, make, scene);
        var race = Ui.Root<CharaRaceMenuRoot>("Race", go, make, scene);
        var point = Ui.Root<BonusPointMenuRoot>("Point", go, make, scene);
        var cls = Ui.Root<CharaClassMenuRoot>("Class", go, make, scene);
        var classStatus = Ui.Root<ClassStatusMenuRoot>("ClassStatus", go, make, scene);
        var color = Ui.Root<CharaColorMenuRoot>("Color", go, make, scene);
        var confirm = Ui.Root<ConfirmCharaMake>("ConfirmCharaMake", go, make, scene);
        var statusRoot = Ui.Root<MenuRoot>("StatusMenuCharaMake", go, make, scene);
        var partyRoot = Ui.Root<PartyMakeMenuRoot>("PartyMake", go, make, scene);
        var nowParty = Ui.Root<NowPartyCharaMake>("NowParty", go, make, scene);
        var forming = Ui.Root<PartyFormingMenuRoot>("PartyForming", go, make, scene);
        var nowForming = Ui.Root<PartyFormingMenuRoot>("NowPartyForming", go, make, scene);
        var error = Message("ErrorMenu", go, make, scene, "");
        var pointError = Message("PointError", go, make, scene, "");
        var classError = Message("ClassError", go, make, scene, "");
        var partyError = Message("PartyError", go, make, scene, "");
        var nowPartyError = Message("NowPartyError", go, make, scene, "");

        // The make row is kept, as menuItemMakeCharacter, for the CharaMake component.
        var makeItem = Ui.Item(first, "GUILD_MENU_MAKE", K.NextMenu, race);
        Ui.Item(first, "GUILD_MENU_PARTY", K.NextMenu, partyRoot);
        // GuildExtras adds its four rows here, so the top menu reads make, party, class change,
        // delete, rename, recolour, leave.
        var deleter = GuildExtras(make, first, scene, parameters, classStatus);
        Ui.Item(first, "GUILD_MENU_LEAVE", K.BackMenu);

        // Race, then the name entry (page tabs and grid), then the bonus points.
        var param = Ui.Add<CharaMakeParam>("CharaMakeParam", go, false);
        // One list of six stat keys feeds three things: a row each in CharaMakeParam, a row each
        // in the point menu, and the point menu's name and description keys (STR gives
        // STR_DESCRIPTION).
        var stats = new List<string> { "STR", "VIT", "AGI", "IQ", "PIE", "LUC" };
        foreach (var _ in stats) Ui.Item<MenuItem>(param.gameObject, "", K.Event);
        // Data.Races must hold at least three entries.
        for (int i = 0; i < 3; i++) Ui.Item(race, Data.Races[i].name, K.NextMenu);   // the three playable races
        Ui.Fields(race, "CharaMake", make, "CharaMakeParam", param, "description", Ui.Text("Description", race.gameObject), "skill", Ui.Text("Skill", race.gameObject),
            "activeTogather", new List<GameObject> { param.gameObject, bonus.gameObject });   // the stats and points show while the making is open
        // The name entry's next root is the point menu, so a decided name leads to the bonus
        // points.
        var nameInput = NameEntry(go, make, scene, point);

        foreach (var stat in stats) Ui.Item(point, stat, K.NextMenu);
        // Points lead to the class list, or to the point error root when refused.
        Ui.Fields(point, "CharaClassMenuRoot", cls, "charaName", Ui.Text("CharaName", point.gameObject),
            "paramNameKey", stats, "paramDescriptionKey", stats.ConvertAll(s => s + "_DESCRIPTION"),
            "race", Ui.Text("Race", point.gameObject), "CharaMakeParam", param, "description", Ui.Text("Description", point.gameObject),
            "MoveTarget", cls, "MoveTargetError", pointError);

        ClassRows(cls);
        // The class list leads to the colour root, or to the class error root when refused.
        Ui.Fields(cls, "InitParameterManager", parameters, "ClassStatusMenuRoot", classStatus, "BonusPointMenuRoot", point,
            "charaColorMenuRoot", color, "description", Ui.Text("Description", cls.gameObject), "skill", Ui.Text("Skill", cls.gameObject),
            "MoveTarget", color, "MoveTargetError", classError);
        // The class status root has a single back row, one icon and the parameter manager, and is
        // filled like a status page.
        Ui.Item(classStatus, "", K.BackMenu);
        Ui.Set(classStatus, "InitParameterManager", parameters);
        Ui.Set(classStatus, "icons", new List<SpriteRenderer> { Ui.Add<SpriteRenderer>("Icon", classStatus.gameObject) });
        Ui.Fill(classStatus);

        Colors(color, K.NextMenu, confirm);

        // Yes runs GenerateCharacter and CharaMakeSE and opens the status root, whose OK then
        // calls ConfirmCharaMake.
        Ui.Item(confirm, "GUILD_MENU_YES", K.EventAndNext, statusRoot, make.GenerateCharacter, make.CharaMakeSE);
        Ui.Item(confirm, "GUILD_MENU_NO", K.Event, null, make.CancelCharaMake);
        var status = StatusMenu("StatusMenu", statusRoot.gameObject);
        Ui.Item(statusRoot, "OK", K.Event, null, make.ConfirmCharaMake);

        // Party forming: the roster (left) and the party (right); a member's actions.
        var partyMake = Ui.Add<PartyMake>("PartyMakeControl", go);
        // The roster shows six rows and the current party five.
        PlayerRows(partyRoot, 6);
        PlayerRows(nowParty, 5);
        // Each list's errorItem is the only row of its own error root.
        Ui.Fields(partyRoot, "partyMake", partyMake, "NextMenu", forming, "PartyMenu", nowParty, "errorItem", partyError.MenuItems[0],
            "scrollBar", ScrollBar(partyRoot.gameObject));
        Ui.Fields(nowParty, "partyMake", partyMake, "NextMenu", nowForming, "errorItem", nowPartyError.MenuItems[0]);
        var equipment = Equipment(go, make, scene);   // a member's equip row (after removing): PartyMake.ChangeEquip, then the equipment screen
        // Moving a member calls ChangeParty. The row names its list's error root as target
        // although it is an Event row; removing equipment has no target.
        Ui.Item(forming, "GUILD_MESSAGE42", K.Event, partyError, partyMake.ChangeParty);
        Ui.Item(forming, "GUILD_MENU_REMOVE_EQUIP", K.Event, null, partyMake.RemoveEquip);
        Ui.Item(forming, "GUILD_MENU_EQUIP", K.EventAndNext, equipment, partyMake.ChangeEquip);
        Ui.Item(forming, "Back", K.BackMenu);
        Ui.Item(nowForming, "GUILD_MESSAGE39", K.Event, nowPartyError, partyMake.ChangeParty);
        Ui.Item(nowForming, "GUILD_MENU_REMOVE_EQUIP", K.Event, null, partyMake.RemoveEquip);
        Ui.Item(nowForming, "GUILD_MENU_EQUIP", K.EventAndNext, equipment, partyMake.ChangeEquip);
        Ui.Item(nowForming, "Back", K.BackMenu);
        Ui.Set(forming, "partyMake", partyMake);
        Ui.Set(nowForming, "partyMake", partyMake);
        // Two more status pages: a preview under the roster and one under the action menu.
        Ui.Fields(partyMake, "statusMenuPreview", StatusMenu("StatusPreview", partyRoot.gameObject), "statusMenu", StatusMenu("Status", forming.gameObject),
            "partyMakeMenuRoot", partyRoot, "nowPartyCharaMake", nowParty, "equipSetting", equipment);

        Ui.Fields(make, "rpgSceneManager", scene, "FirstMenuRoot", first, "defaultBattlePlayer", defaultPlayer, "InitParameterManager", parameters,
            "bonusText", bonus, "CharaClassMenuRoot", cls, "CharaColorMenuRoot", color, "message", message, "statusMenu", status,
            "BattlePlayerImage", image, "menuItemMakeCharacter", makeItem, "MakeCharacterMenuRoot", race, "errorMenuRoot", error,
            "nameInputUI", nameInput, "DeleteCharacter", deleter);
        return make;
    }

    /// <summary>The guild's other rows: class change (with skill inheritance), delete, rename and recolour.</summary>
    static DeleteCharacter GuildExtras(CharaMake make, MenuRoot first, RPGSceneManager scene, InitParameterManager parameters, ClassStatusMenuRoot classStatus)
    {
        // Builds the four extra guild chains and adds their rows to the top menu. It returns the
        // delete control, which CharaMake keeps.
        var go = make.gameObject;
        // Class change: member -> class -> confirm -> (skill to keep) -> the new status.
        var change = Ui.Root<ClassChangeMenuRoot>("ClassChange", go, make, scene);
        var select = Ui.Root<SelectClassChangeMenuRoot>("SelectClassChange", go, make, scene);
        var confirm = Ui.Root<MenuRoot>("ConfirmClassChange", go, make, scene);
        var selectSkill = Ui.Root<SelectKeishoSkill>("SelectKeishoSkill", go, make, scene);
        var keisho = Ui.Root<KeishoSkill>("KeishoSkill", go, make, scene);
        var statusRoot = Ui.Root<MenuRoot>("StatusMenuClassChange", go, make, scene);
        var changeError = Message("ClassChangeError", go, make, scene, "");
        var selectError = Message("SelectClassChangeError", go, make, scene, "");
        var classChange = Ui.Add<ClassChange>("ClassChangeControl", go);
        Roster(change, changeError, K.NextMenu);
        Ui.Fields(change, "classChange", classChange, "classJobMenuRoot", select, "newClassParamText", Ui.Text("NewClassParam", change.gameObject),
            "NextMenu", select);
        ClassRows(select);
        Ui.Fields(select, "classChange", classChange, "ClassStatusMenuRoot", classStatus, "ClassChangeMenuRoot", change,
            "MoveTarget", confirm, "MoveTargetError", selectError);
        // Yes is kept as the class change's confirmItem. ChangeClass is also the handler of the
        // four rows on each skill root, and all of them open the new status.
        var yes = Ui.Item(confirm, "GUILD_MENU_YES", K.EventAndNext, statusRoot, classChange.ChangeClass);
        Ui.Item(confirm, "GUILD_MENU_NO", K.BackMenu);
        for (int i = 0; i < 4; i++)
        {
            Ui.Item(selectSkill, "", K.EventAndNext, statusRoot, classChange.ChangeClass);
            Ui.Item(keisho, "", K.EventAndNext, statusRoot, classChange.ChangeClass);
        }
        Ui.Fields(selectSkill, "classChange", classChange, "description", Ui.Text("Description", selectSkill.gameObject));
        var names = new List<TextMeshProUGUI>();
        // Names SkillName0 to SkillName3, matching the four KeishoSkill rows.
        for (int i = 0; i < 4; i++) names.Add(Ui.Text("SkillName" + i, keisho.gameObject));
        Ui.Fields(keisho, "classChange", classChange, "skillNames", names);
        var changedStatus = StatusMenu("StatusMenu", statusRoot.gameObject);
        // The new status's OK calls ConfirmClassChange on CharaMake.
        Ui.Item(statusRoot, "OK", K.Event, null, make.ConfirmClassChange);
        Ui.Fields(classChange, "confirmItem", yes, "selectKeishoSkill", selectSkill, "KeishoSkill", keisho, "statusMenu", changedStatus,
            "statusMenuRoot", statusRoot);

        // Delete: member -> are you sure -> really -> gone.
        var delete = Ui.Root<DeleteCharacterMenuRoot>("DeleteCharacter", go, make, scene);
        var confirm1 = Ui.Root<ConfirmMenuRoot>("ConfirmCharaDelete1", go, make, scene);
        var confirm2 = Ui.Root<ConfirmMenuRoot>("ConfirmCharaDelete2", go, make, scene);
        var confirm3 = Ui.Root<ConfirmMenuRoot>("ConfirmCharaDelete3", go, make, scene);
        var deleteError = Message("DeleteError", go, make, scene, "");
        var deleter = Ui.Add<DeleteCharacter>("DeleteControl", go);
        deleter.RPGSceneManager = scene;
        Roster(delete, deleteError, K.NextMenu);
        Ui.Fields(delete, "DeleteCharacter", deleter, "NextMenu", confirm1);
        // Only the second yes deletes; the first just opens the second question, and each no goes
        // back one step.
        Ui.Item(confirm1, "GUILD_MENU_YES", K.NextMenu, confirm2);
        Ui.Item(confirm1, "GUILD_MENU_NO", K.BackMenu);
        Ui.Item(confirm2, "GUILD_MENU_YES", K.EventAndNext, confirm3, deleter.Delete);
        Ui.Item(confirm2, "GUILD_MENU_NO", K.BackMenu);
        // The last root's OK calls ConfirmCharaDelete.
        Ui.Item(confirm3, "OK", K.Event, null, make.ConfirmCharaDelete);

        // Rename: member -> the name entry (a menu of its own, opened by NameSetting; beside the
        // guild's menu, as the companions who join in the dungeon open it too).
        var rename = Ui.Root<NameChangeMenuRoot>("ChangeName", go, make, scene);
        // The name menu and NameSetting are siblings of the guild under the CharaMake's parent, so
        // go must have a parent here.
        var nameMenu = Ui.Add<Menu>("NameSettingMenu", go.transform.parent.gameObject, false);
        var nameSetting = Ui.Add<NameSetting>("NameSetting", go.transform.parent.gameObject);
        var nameChange = Ui.Add<NameChange>("NameChange", go);
        var renameError = Message("ChangeNameError", go, make, scene, "");
        Ui.Set(nameMenu, "rpgSceneManager", scene);
        // No next root is given, so this name entry's grid and direct input lead nowhere further.
        var nameUi = NameEntry(nameMenu.gameObject, nameMenu, scene, null);
        // textInputMenuRoot is read back from the name entry just built.
        Ui.Fields(nameSetting, "Menu", nameMenu, "spriteRenderer", Ui.Add<SpriteRenderer>("Face", nameSetting.gameObject),
            "textInputMenuRoot", Ui.Get(nameUi, "textInputMenuRoot"), "nameInputUI", nameUi, "TextMeshKeyIcon", KeyGuide("Message", nameMenu.gameObject));
        // The rename roster's rows are Event rows, unlike the other rosters.
        Roster(rename, renameError, K.Event);
        Ui.Fields(rename, "NameChange", nameChange, "NameSetting", nameSetting);
        // The scene manager keeps this NameSetting, so the same name menu is reachable from
        // outside the guild.
        scene.NameSetting = nameSetting;

        // Recolour: member -> one of six palettes (not the main character).
        var recolor = Ui.Root<ColorChangeMenuRoot>("ChangeColor", go, make, scene);
        var palette = Ui.Root<CharaColorMenuRoot>("ChangeColorPalette", go, make, scene);
        var recolorError = Message("ChangeColorError", go, make, scene, "");
        // Palette rows are Event rows calling OnClickColor, with no target.
        Colors(palette, K.Event, null, recolor.OnClickColor);
        Roster(recolor, recolorError, K.NextMenu);
        Ui.Fields(recolor, "charaColorMenuRoot", palette, "NextMenu", palette);

        Ui.Item(first, "GUILD_MENU_CLASS_CHANGE", K.NextMenu, change);
        Ui.Item(first, "GUILD_MENU_DELETE", K.NextMenu, delete);
        Ui.Item(first, "GUILD_MENU_RENAME", K.NextMenu, rename);
        Ui.Item(first, "GUILD_MENU_RECOLOR", K.NextMenu, recolor);
        return deleter;
    }

    /// <summary>A name entry (the guild's and the new game's): page tabs, the "Hiragana" grid and the direct input, then next.</summary>
    static NameInputUI NameEntry(GameObject parent, Menu menu, RPGSceneManager scene, MenuRoot next)
    {
        // Builds a name entry: two page tabs over one character grid, a mask per page, and a
        // direct-input root. The grid and the direct input both lead to the given next root.
        var ui = Ui.Add<NameInputUI>("NameInputUI", parent);
        var tabs = Ui.Root<TextTypeMenuRoot>("TextType", ui.gameObject, menu, scene);   // its Index is the page
        var grid = Ui.Root<TextInputMenuRoot>("Hiragana", ui.gameObject, menu, scene);
        var nameText = Ui.Text("NameText", grid.gameObject);
        // The grid's renderers are sorted as one group.
        grid.gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
        // Ten columns lay the grid out in rows of ten.
        grid.column = 10;
        var masks = new List<GameObject>();
        for (int page = 0; page < 2; page++)
        {
            // Both tabs open the same grid; each page gets a mask under the tabs.
            Ui.Item(tabs, "Page " + (page + 1), K.NextMenu, grid);
            masks.Add(Ui.Obj("Mask" + (page + 1), tabs.gameObject, false));
        }
        // One row per character of PageJP1, plus a last END row. For example, a 50-character page
        // gives 51 rows.
        for (int i = 0; i < PageJP1.Length; i++) Ui.Item(grid, "", K.Event);
        Ui.Item(grid, "END", K.NextMenu);
        var pagesJP = new List<string> { PageJP1, PageJP2 };
        var pagesEN = new List<string> { PageEN1, PageEN2 };
        // Japanese and Korean get the JP pages; English, French, German and Spanish share the EN
        // pages.
        Ui.Fields(grid, "inputTextJP", pagesJP, "inputTextEN", pagesEN, "inputTextFR", pagesEN, "inputTextDE", pagesEN,
            "inputTextES", pagesEN, "inputTextKO", pagesJP, "nameText", nameText, "maskObjs", masks, "NextMenuRoot", next);
        var direct = Ui.Root<MenuRootDirectInput>("DirectInputConfirm", ui.gameObject, menu, scene);
        // The direct input leads to the same next root as the grid, and its OK calls
        // InputDecideEvent.
        Ui.Fields(direct, "inputField", Ui.Add<TMP_InputField>("InputField", direct.gameObject), "directionText", Ui.Text("DirectionText", direct.gameObject),
            "nextMenuRoot", next);
        Ui.Item(direct, "OK", K.Event, null, direct.InputDecideEvent);
        // The tab root is the entry's default root.
        Ui.Fields(ui, "menuRootDefault", tabs, "textInputMenuRoot", grid, "menuRootDirectInput", direct);
        return ui;
    }
}
