/*
 * Builds the battle screen's object tree in code and wires its parts together, mostly through
 * Ui.Fields name and value pairs. BattleSystem creates the background, party and enemy images, the
 * message and status windows, the command window with its menu roots, and the level-up, treasure,
 * log and thrown-effect managers, then hands them all to the BattleSystem. Order matters: a root
 * must exist before an item or field points at it, and the target and index roots point at each
 * other, so both are made before either is wired.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using K = MenuItem.Kind;

/// <summary>The battle screen: the command window and its roots, enemy and party images, status and messages.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Makes an enemy image template under the given parent: an Animator, a sprite child and two HP
    /// bar images, with BattleImageFields setting the rest. The battle's EnemyImageController and
    /// Data.EnemyEffects each call it with their own parent.
    /// </summary>
    internal static EnemyImage EnemyPrefab(GameObject prefabs)
    {
        var enemy = Ui.Add<EnemyImage>("EnemyImage", prefabs);
        var go = enemy.gameObject;
        enemy.Animator = go.AddComponent<Animator>();
        enemy.image = Ui.Add<SpriteRenderer>("image", go).gameObject;
        enemy.HPbarBase = Ui.Add<Image>("HPbarBase", go);
        enemy.HPbar = Ui.Add<Image>("HPbar", go);
        BattleImageFields(enemy);
        return enemy;
    }

    /// <summary>
    /// Makes the page that shows one enemy's details, with three treasure icons and a blank coin
    /// sprite.
    /// </summary>
    static MonsterIndexPage MonsterPage(string name, GameObject parent)
    {
        var page = Ui.Add<MonsterIndexPage>(name, parent);
        var go = page.gameObject;
        var icons = new List<SpriteRenderer>();
        // Icons are named Treasure1 to Treasure3, since the name adds one to the zero-based index.
        for (int i = 0; i < 3; i++) icons.Add(Ui.Add<SpriteRenderer>("Treasure" + (i + 1), go));
        Ui.Fields(page, "monsterNameText", Ui.Text("Name", go), "statusText", Ui.Text("Status", go), "typeText", Ui.Text("Type", go),
            "weakPointText", Ui.Text("WeakPoint", go), "treasureText", Ui.Text("Treasure", go), "monsterSprite", Ui.Add<SpriteRenderer>("Sprite", go),
            "treasureIcons", icons, "descriptionEffect", Ui.Text("Effect", go), "coinSprite", Data.Blank());
        return page;
    }

    /// <summary>
    /// Returns the finished BattleSystem under the canvas; the enemy template goes under prefabs,
    /// outside the battle tree.
    /// </summary>
    static BattleSystem BattleSystem(GameObject canvas, RPGSceneManager scene, GameObject prefabs)
    {
        var battle = Ui.Add<BattleSystem>("BattleSystem", canvas);
        var go = battle.gameObject;
        battle.RPGSceneManager = scene;

        var background = Ui.Add<Image>("Background", go).gameObject;
        var grid = Ui.Add<Grid>("Grid0", background);
        var players = Ui.Obj("Players", go);
        // The party images live under Players, the enemy images under Enemies, each with its own
        // controller.
        battle.BattleImageController = ImageController("BattleImageController", players, scene);
        var enemies = Ui.Obj("Enemies", go);
        var enemyController = Ui.Add<EnemyImageController>("EnemyImageController", enemies);
        Ui.Fields(enemyController, "RPGSceneManager", scene, "EnemyPrefab", EnemyPrefab(prefabs));
        battle.EnemyImageController = enemyController;

        var messageWindow = Ui.Obj("MessageWindow", go);
        var charaName = Ui.Text("CharaName", messageWindow);
        var systemMessage = Ui.Text("SystemMessage", messageWindow);
        var status = StatusWindow("TargetPlayer", go, scene);

        var main = Ui.Obj("MainWindow", go);
        var window = Ui.Add<BattleWindow>("BattleWindow", main, false);
        window.SpriteRenderer = Ui.Add<SpriteRenderer>("Face", window.gameObject);
        var w = window.gameObject;
        var page = MonsterPage("MonsterIndexPage", go);
        scene.MonsterIndexPage = page;   // the explorer's look at an enemy

        // The enemy list stays shown through the battle; it is also the "Target" root.
        var target = Ui.Root<BattleTargetMenuRoot>("Target", main, window, scene);
        target.gameObject.SetActive(true);
        target.setInactive = false;
        target.gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
        // Four blank NextMenu entries on the enemy list.
        for (int i = 0; i < 4; i++) Ui.Item(target, "", K.NextMenu);
        // The index root has one BackMenu item; the target root keeps it as menuRootDummy and it
        // keeps the target root, so these two wirings come only after both exist.
        var index = Ui.Root<BattleMenuRootIndex>("MenuRootIndex", w, window, scene);
        Ui.Item(index, "", K.BackMenu);
        var keyGuideIndex = Ui.Obj("KeyGuideIndex", main);
        Ui.Fields(target, "keyGuideIndex", keyGuideIndex, "monsterIndexPage", page, "menuRootDummy", index, "Menu", window);
        // activeTogather lists the monster page so it is shown with the index root.
        Ui.Fields(index, "battleTargetMenuRoot", target, "monsterIndexPage", page, "keyGuide", Ui.Obj("KeyGuide", index.gameObject),
            "activeTogather", new List<GameObject> { page.gameObject });

        var command = Ui.Root<BattleMenuRoot>("SelectedCommand", w, window, scene);
        // The party target is the status window, stays shown: a row for each member it shows.
        var targetPlayer = status.gameObject.AddComponent<BattlePartyTargetMenuRoot>();
        Ui.Fields(targetPlayer, "MenuParent", window, "RPGSceneManager", scene, "setInactive", false);
        // Gives each status row a MenuItem so the party target root can pick members; the cast
        // expects statusItem to hold a BattleStatusItem array.
        foreach (var item in (BattleStatusItem[])Ui.Get(status, "statusItem")) item.gameObject.AddComponent<MenuItem>();
        var error = Message("BattleError", w, window, scene, "");
        var silence = Message("Silence", w, window, scene, "MAINMENU_MAGIC_SILENCE");
        var magicClass = Ui.Root<MagicClassMenuRoot>("MagicClass", w, window, scene);
        Ui.Set(magicClass, "isInBattle", true);
        // The spell count menu sends enemy spells to the target root, party spells to the status
        // window root, and failures to the error message.
        MagicNumbers("Number", w, window, scene, magicClass, "MenuEnemy", target, "MenuParty", targetPlayer, "ErrorMessage", error,
            "Description", Ui.Text("Description", magicClass.gameObject), "isInBattle", true);
        var itemList = Ui.Root<BattleItemMenu>("ItemList", w, window, scene);
        // Six icon rows for the item list.
        for (int i = 0; i < 6; i++) IconRow<MenuItem>(itemList);
        Ui.Fields(itemList, "ItemKindList", new List<ItemKind> { ItemKind.Item }, "MenuEnemy", target, "MenuParty", targetPlayer,
            "Description", Ui.Text("Description", itemList.gameObject), "scrollBar", ScrollBar(itemList.gameObject));

        // Command items in order: attack to the enemy list, magic to the spell classes, two blank
        // entries, items to the item list, and a fourth with no destination. The roots they point
        // to are all made above.
        Ui.Item(command, "BATTLE_COMMAND1", K.NextMenu, target);
        Ui.Item(command, "BATTLE_COMMAND2", K.NextMenu, magicClass);
        Ui.Item(command, "", K.NextMenu);
        Ui.Item(command, "", K.NextMenu);
        Ui.Item(command, "BATTLE_COMMAND3", K.NextMenu, itemList);
        Ui.Item(command, "BATTLE_COMMAND4", K.NextMenu);
        var guide = Ui.Obj("Guide", w);
        // Silence and NotSilence give the magic command two destinations, the silence message or
        // the spell class menu.
        Ui.Fields(command, "Silence", silence, "NotSilence", magicClass, "TargetEnemy", target, "TargetParty", targetPlayer,
            "GuideObj", guide, "guideText", Ui.Text("GuideText", guide));
        // The window opens on the command list.
        Ui.Fields(window, "rpgSceneManager", scene, "FirstMenuRoot", command);

        var levelUp = Ui.Add<BattleLevelUpManager>("BattleLevelUpManager", go);
        var l = levelUp.gameObject;
        var before = new TextMeshProUGUI[6];
        var after = new TextMeshProUGUI[6];
        // Six before and after text pairs, named Before0 to Before5 and After0 to After5.
        for (int i = 0; i < 6; i++) { before[i] = Ui.Text("Before" + i, l); after[i] = Ui.Text("After" + i, l); }
        var newSkill = Ui.Obj("NewSkill", l);
        Ui.Fields(levelUp, "lvText", Ui.Text("Lv", l), "hpBeforeText", Ui.Text("HPBefore", l), "hpAfterText", Ui.Text("HPAfter", l),
            "paramBeforeText", before, "paramAfterText", after, "newSkill", newSkill, "newSkillText", Ui.Text("Text", newSkill));

        var treasure = Ui.Add<BattleTreasureManager>("BattleTreasureManager", go);
        var t = treasure.gameObject;
        Ui.Fields(treasure, "itemText", Ui.Text("Item", t), "itemIcon", Ui.Add<SpriteRenderer>("Icon", t), "itemIcon2", Ui.Add<SpriteRenderer>("Icon2", t),
            "newIcon1", Ui.Obj("New1", t), "newIcon2", Ui.Obj("New2", t), "coin", Data.Blank());

        var log = Ui.Add<MessageLog>("MessageLog", go);
        log.RPGSceneManager = scene;
        Ui.Fields(log, "logText", Ui.Text("Log", log.gameObject), "logTitleText", Ui.Text("Title", log.gameObject));

        var speed = Ui.Add<Animator>("BattleSpeed", go, false);
        // The thrown effect is made under prefabs, filled by Ui.Fill, then given its own Animator
        // before the controller takes it.
        var toutekiEffect = Ui.Fill(Ui.Add<ToutekiEffect>("ToutekiEffect", prefabs));
        Ui.Set(toutekiEffect, "animator", toutekiEffect.gameObject.AddComponent<Animator>());
        var touteki = Ui.Add<ToutekiController>("ToutekiController", go);
        Ui.Set(touteki, "toutekiEffect", toutekiEffect);

        // The one background grid is handed both alone and as a one-entry list.
        Ui.Fields(battle, "BattleStatusWindow", status, "charaName", charaName, "MenuTarget", target, "background", background,
            "backgroundGridList", new List<Grid> { grid }, "backgroundGrid", grid, "playerObject", players, "mainWindowObject", main,
            "enemyObject", enemies, "messageWindowObject", messageWindow, "backObj", Ui.Obj("Back", go).transform,
            "battleSpeedAnimator", speed, "toutekiController", touteki, "oldSword", Data.OldSword,
            "BattleLevelUpManager", levelUp, "BattleTreasureManager", treasure, "systemMessage", systemMessage, "MessageLog", log);
        battle.BattleWindow = window;
        battle.MiracleMagicMenu = MiracleMenu(go, scene);
        return battle;
    }
}
