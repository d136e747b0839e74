/*
 * Builds the field parts of the RPG scene: walking characters with eight sprites, the five-member
 * side panel, the message window and box, the screen flash and the shortcut window. Each builder
 * adds a component under its parent, creates the children it needs and assigns them by field name,
 * handing the scene manager down. The message window nests three menus of its own: yes/no, a
 * three-row elevator choice and a four-digit password. Their rows either call back into the window
 * or close the menu.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using K = MenuItem.Kind;

/// <summary>The field side of RPGScene: side panel, message windows, flashes and the shortcut window.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Each name serves both as a child's name and as the character field that receives it.
    /// </summary>
    static readonly string[] FieldSprites = { "FieldFrontA", "FieldFrontB", "FieldFrontC", "FieldLeftD", "FieldLeftE", "FieldBackF", "FieldBackG", "FieldBackH" };

    /// <summary>A walking character: an Animator and the eight field sprites.</summary>
    public static T Walker<T>(string name, GameObject parent) where T : CharacterBase
    {
        var c = Ui.Add<T>(name, parent);
        c.gameObject.AddComponent<Animator>();
        // Adding a name to FieldSprites adds a child and sets a field of that name, so the
        // character must have a matching field.
        foreach (var r in FieldSprites) Ui.Set(c, r, Ui.Add<SpriteRenderer>(r, c.gameObject));
        return c;
    }

    /// <summary>A blank icon for each condition.</summary>
    static List<Sprite> ConditionSprites()
    {
        var list = new List<Sprite>();
        // One blank sprite per Condition value, so the list always has as many entries as the enum
        // has values.
        foreach (var _ in System.Enum.GetValues(typeof(Condition))) list.Add(Data.Blank());
        return list;
    }

    /// <summary>One party member's status block: name, HP bar and texts, condition icon, command texts.</summary>
    static BattleStatusItem StatusItem(string name, GameObject parent)
    {
        var item = Ui.Add<BattleStatusItem>(name, parent);
        var go = item.gameObject;
        var bars = Ui.Obj("Bars", go);
        var max = Ui.Add<RectTransform>("HPMax", bars);
        // The full-HP frame is 64 by 4.
        max.sizeDelta = new Vector2(64, 4);
        var bar = Ui.Add<Image>("BarHP", bars);
        var sub = Ui.Add<Image>("SubBarHP", bars);
        var command = Ui.Obj("Command", go, false);
        var command2 = Ui.Obj("Command2", go, false);
        Ui.Fields(item, "playerName", Ui.Text("Name", go), "status", Ui.Text("Status", go), "HPText", Ui.Text("HPText", go),
            "maxHp", Ui.Text("MaxHP", go), "barHP", bar.gameObject, "subBarHP", sub.gameObject,
            "rectHpMax", max, "rectHp", bar.gameObject.AddComponent<RectTransform>(), "rectHpSub", sub.gameObject.AddComponent<RectTransform>(),
            "iconCondition", Ui.Add<SpriteRenderer>("Condition", go), "conditionSprites", ConditionSprites(),
            "commandObj", command, "commandObj2", command2, "commandText", Ui.Text("CommandText", command), "commandText2", Ui.Text("CommandText2", command2));
        return item;
    }

    /// <summary>
    /// Builds the side panel: five member entries, each with a status block, a walking image and
    /// race and class skill texts, plus a cursor over those texts.
    /// </summary>
    static SubMenu SubMenu(GameObject parent, RPGSceneManager scene)
    {
        var sub = Ui.Add<SubMenu>("SubMenu", parent);
        var go = sub.gameObject;
        var mapName = Ui.Text("MapName", go);
        var items = new SubMenuItem[5];
        // Ten cursor stops, two per member: member i's race text at 2i and class text at 2i+1. For
        // example, the third member (i = 2) uses stops 4 and 5.
        var cursorPos = new GameObject[10];
        for (int i = 0; i < 5; i++)
        {
            var item = Ui.Add<SubMenuItem>("Member" + (i + 1), go);
            item.RPGSceneManager = scene;
            var race = Ui.Text("RaceSkill", item.gameObject);
            var cls = Ui.Text("ClassSkill", item.gameObject);
            cursorPos[2 * i] = race.gameObject;
            cursorPos[2 * i + 1] = cls.gameObject;
            Ui.Fields(item, "statusItem", StatusItem("Status", item.gameObject), "player", Walker<Player>("Image", item.gameObject),
                "raceSkillText", race, "classSkillText", cls);
            items[i] = item;
        }
        Ui.Fields(sub, "RPGSceneManager", scene, "subMenuItems", items, "cursorPos", cursorPos, "cursor", Ui.Obj("Cursor", go),
            "textMesh", KeyGuide("KeyGuide", go), "textMeshCusor", KeyGuide("KeyGuideCursor", go), "mapName", mapName);
        return sub;
    }

    /// <summary>A yes/no style menu whose rows call the given handlers.</summary>
    static Menu Choice(string name, GameObject parent, RPGSceneManager scene, params (string text, UnityEngine.Events.UnityAction call)[] rows)
    {
        var menu = Ui.Add<Menu>(name, parent);
        var root = Ui.Root<MenuRoot>(name + "Group", menu.gameObject, menu, scene);
        foreach (var row in rows) Ui.Item(root, row.text, K.Event, null, row.call);
        Ui.Fields(menu, "rpgSceneManager", scene, "FirstMenuRoot", root);
        return menu;
    }

    static MessageWindow MessageWindow(GameObject parent, RPGSceneManager scene)
    {
        var window = Ui.Add<MessageWindow>("MessageWindow", parent);
        var go = window.gameObject;
        var rect = Ui.Add<RectTransform>("Frame", go);
        // The frame is 400 wide and 0 high.
        rect.sizeDelta = new Vector2(400, 0);
        Ui.Fields(window, "RPGSceneManager", scene, "Text", KeyGuide("Text", go), "rectTransform", rect,
            "nextIcon", Ui.Add<RectTransform>("NextIcon", go),
            "menuYesNo", Choice("MenuYesNo", go, scene, ("Yes", window.ChooseYes), ("No", window.ChooseNo)),
            "menuElevator", Choice("MenuElevator", go, scene, ("", window.ChooseFloorNum), ("", window.ChooseFloorNum), ("", window.ChooseFloorNum)),
            "menuPassword", PasswordMenu(go, scene, window));
        return window;
    }

    /// <summary>Four digits side by side: up and down turn the one under the cursor, decide or cancel closes.</summary>
    static Menu PasswordMenu(GameObject parent, RPGSceneManager scene, MessageWindow window)
    {
        var menu = Ui.Add<Menu>("MenuPassword", parent);
        var root = Ui.Root<MenuRootPassword>("MenuPasswordGroup", menu.gameObject, menu, scene);
        // With four columns the four rows lie side by side; deciding on any of them closes the
        // menu.
        root.column = 4;
        // The password root also holds the window it belongs to.
        Ui.Set(root, "MessageWindow", window);
        for (int i = 0; i < 4; i++) Ui.Item(root, "", K.Event, null, menu.Close);
        Ui.Fields(menu, "rpgSceneManager", scene, "FirstMenuRoot", root);
        return menu;
    }

    static MessageBox MessageBox(GameObject parent, RPGSceneManager scene)
    {
        var box = Ui.Add<MessageBox>("MessageBox", parent);
        var obj = Ui.Obj("Message", box.gameObject);
        box.RPGSceneManager = scene;
        Ui.Fields(box, "messageObj", obj, "textMesh", Ui.Text("Text", obj));
        return box;
    }

    static Flash Flash(GameObject parent)
    {
        var flash = Ui.Add<Flash>("Flash", parent);
        // The Canvas is added to the flash's own object; the image is a child.
        Ui.Fields(flash, "image", Ui.Add<Image>("Image", flash.gameObject), "canvas", flash.gameObject.AddComponent<Canvas>());
        return flash;
    }

    static ShortCutCommand ShortCut(GameObject parent, RPGSceneManager scene)
    {
        var shortcut = Ui.Add<ShortCutCommand>("ShortCutCommand", parent);
        var window = Ui.Obj("Window", shortcut.gameObject);
        shortcut.RPGSceneManager = scene;
        // The shortcut holds two map sources (MapScroll and MapSpell), two light sources (Torch
        // and LightSpell) and Incense as itemMayoke.
        Ui.Fields(shortcut, "windowObj", window, "commandText", Ui.Text("CommandText", window), "itemMayoke", Data.Incense,
            "itemMap", Data.MapScroll, "magicMap", Data.MapSpell, "itemLight", Data.Torch, "magicLight", Data.LightSpell);
        return shortcut;
    }
}
