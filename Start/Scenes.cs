/*
 * Builds the two scenes the game loads by name. Each builder creates its objects through the Ui
 * helpers and writes their named fields with Ui.Set and Ui.Fields, so every field name string must
 * match a field on the target component. Register has to run before any scene loads; Runner.Launch
 * does this before loading "Title". Camera, InitParameters, PlayerImages, Skills and Character are
 * shared by both builders. BuildRPGScene first makes the managers, then the prefabs under an
 * inactive holder, then the canvas children in drawing order, and finally hands every part to
 * RPGSceneManager.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using K = MenuItem.Kind;

/// <summary>
/// The builders of the two scenes the code loads, "Title" and "RPGScene": each creates the
/// scene's objects under the names the code finds them by and sets their serialized fields.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Only a name registered here can be passed to EngineHost.LoadScene, and the builder runs when
    /// that scene loads.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Title", BuildTitle);
        EngineHost.RegisterScene("RPGScene", BuildRPGScene);
    }

    // ---------------------------------------------------------------- shared objects

    static GameObject Camera()
    {
        // Each builder makes its own camera, tagged so it can be found as the main camera;
        // BuildRPGScene adds its screen effects to it.
        var cam = Ui.Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    static InitParameterManager InitParameters()
    {
        // The manager is created empty, and Data supplies all its values.
        var m = Ui.Add<InitParameterManager>("InitParameterManager");
        Data.FillParameters(m);
        return m;
    }

    static PlayerImageManager PlayerImages()
    {
        var m = Ui.Add<PlayerImageManager>("PlayerImageManager");
        Data.FillImages(m);
        return m;
    }

    static SkillManager Skills()
    {
        var m = Ui.Add<SkillManager>("SkillManager");
        // The list is a new List built from Data.Skills, so adding to or removing from the
        // manager's list leaves Data.Skills unchanged.
        Ui.Set(m, "SkillNumberList", new List<Skill>(Data.Skills));
        Data.MagicSkillLists(m);
        Data.SkillFields(m);
        return m;
    }

    /// <summary>A battle image with its pose objects, as BattlePlayerImage needs them.</summary>
    static BattlePlayerImage PlayerImage(string name, GameObject parent)
    {
        // Each pose object's field is set under the pose's own string, so BattlePlayerImage needs
        // one field per name in the array, each holding a SpriteRenderer child of ImageSet.
        var image = Ui.Add<BattlePlayerImage>(name, parent);
        var set = Ui.Obj("ImageSet", image.gameObject);
        set.AddComponent<UnityEngine.Rendering.SortingGroup>();
        Ui.Set(image, "imageSet", set);
        foreach (var pose in new[] { "Battle", "BattleWalk", "BattleAction", "BattleDown", "BattleDamage", "BattleDead" })
        {
            Ui.Set(image, pose, Ui.Add<SpriteRenderer>(pose, set).gameObject);
        }
        Ui.Set(image, "WeaponSprite", Ui.Add<SpriteRenderer>("WeaponSprite", set));
        // The Animator is assigned through its property rather than through Ui.Set.
        image.Animator = image.gameObject.AddComponent<Animator>();
        BattleImageFields(image);
        return image;
    }

    /// <summary>The parts every battle image has: hit and damage numbers, the condition icon.</summary>
    static void BattleImageFields(BattleImage image)
    {
        // Hit and damage each get their own Canvas, and they start with empty shadow lists.
        var go = image.gameObject;
        var hit = Ui.Text("Hit", go);
        hit.gameObject.AddComponent<Canvas>();
        var damage = Ui.Text("Damage", go);
        damage.gameObject.AddComponent<Canvas>();
        hit.color = damage.color = new Color(1, 1, 1, 0);   // the popups show while their animation (missing art) plays, and end clear
        var condition = Ui.Add<SpriteRenderer>("Condition", go).gameObject;
        Ui.Fields(image, "hit", hit, "damage", damage, "hitShadows", new List<TextMeshProUGUI>(), "damageShadows", new List<TextMeshProUGUI>(),
            "condition", condition, "ConditionAnimator", condition.AddComponent<Animator>(), "ConditionSprite", ConditionSprites().ToArray());
    }

    /// <summary>A character of the first race at level 1, holding that level's skills (its class's SkillList 0 and 1) as a scene's character does.</summary>
    static BattlePlayer Character(string name, GameObject parent, SkillManager skills, ClassJob job, int hp, int stat)
    {
        // HP starts full, and all six stats take the same value. Skills come from the first two
        // entries of the class's SkillList with nulls dropped: if entry 1 is null, the character
        // holds one skill. GetRange(0, 2) throws when the list has fewer than two entries.
        var player = Ui.Add<BattlePlayer>(name, parent);
        player.BattleParameter = new BattleParameterBase
        {
            SkillManager = skills, ClassJob = job, MaxHP = hp, HP = hp, Skills = Data.Classes[(int)job].SkillList.GetRange(0, 2).FindAll(s => s != null),
            str = stat, vit = stat, agi = stat, iq = stat, pie = stat, luc = stat,
        };
        return player;
    }

    // ---------------------------------------------------------------- Title

    public static void BuildTitle()
    {
        // Both this builder and BuildRPGScene make their own Localize, GameManager, parameter,
        // image and skill managers.
        Camera();
        InitParameters();
        PlayerImages();
        Ui.Add<Localize>("Localize");
        Ui.Add<GameManager>("GameManager");
        var skills = Skills();

        // The canvas holds the masks, the loading text, the "PRESS ANY KEY" prompt and an empty
        // class description text that TitleManager fills.
        var canvas = Ui.Obj("Canvas");
        var mask = Ui.Obj("Mask", canvas);
        var mask2 = Ui.Add<Image>("Mask2", canvas);
        var loading = Ui.Obj("Loading", canvas);
        Ui.Text("LoadingText", loading, "Now Loading...");
        Ui.Text("PressAnyKey", canvas, "PRESS ANY KEY");
        var description = Ui.Text("ClassDescription", canvas);

        var dummies = Ui.Obj("Dummy");
        // A character of the default class with 10 HP and all stats at 10, shown through
        // PlayerImage, which TitleManager receives as its dummy.
        var dummy = Character("BattlePlayerDummy", dummies, skills, default(ClassJob), 10, 10);
        var image = PlayerImage("PlayerImage", dummies);

        var video = Ui.Add<VideoPlayer>("VideoPlayer");
        var clips = new List<VideoClip>();
        // There is one clip for each value of Local, all with the same name and length, so the
        // list grows with the enum.
        foreach (var _ in Enum.GetValues(typeof(Local))) clips.Add(new VideoClip("TitleMovie", 10));

        var title = Ui.Add<TitleManager>("TitleManager");
        // The three mask colours are all black, at alpha 0, 0.5 and 0.75.
        Ui.Fields(title, "videoPlayer", video, "mask", mask, "mask2", mask2,
            "maskColor1", new Color(0, 0, 0, 0), "maskColor2", new Color(0, 0, 0, 0.5f), "maskColor3", new Color(0, 0, 0, 0.75f),
            "loadingObj", loading, "videoClips", clips, "playerImage", image, "battlePlayerDummy", dummy, "calssDescription", description);
    }

    // ---------------------------------------------------------------- RPGScene

    public static void BuildRPGScene()
    {
        // This runs first, before any Data item below is read.
        Data.Make();
        var cam = Camera();
        // The CRT, post-process and pixel-perfect components are not used by the scene here; they
        // are handed to ConfigManager.
        var crt = cam.AddComponent<BrewedInk.CRT.CRTCameraBehaviour>();
        var post = cam.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>();
        var pixel = cam.AddComponent<UnityEngine.U2D.PixelPerfectCamera>();

        var bgm = Ui.Add<AudioSource>("AudioBGM");
        var bgmIntro = Ui.Add<AudioSource>("AudioBGMIntro");
        var se = Ui.Add<AudioSource>("AudioSE");
        // Only the sound-effect source gets a reverb filter.
        se.gameObject.AddComponent<AudioReverbFilter>();

        var initParameters = InitParameters();
        var playerImages = PlayerImages();

        var sceneObj = Ui.Obj("RPGScene");
        // The scene manager sits on an object named "RPGScene" and is passed to nearly every part
        // built below.
        var scene = sceneObj.AddComponent<RPGSceneManager>();

        Ui.Add<Localize>("Localize");
        Ui.Add<GameManager>("GameManager");
        var input = Ui.Add<PlayerInputManager>("PlayerInputManager");
        // Input comes from Keys, the same class the Runner presses and holds keys through.
        Ui.Set(input, "playerInput", Keys.MakePlayerInput(input.gameObject));
        Ui.Add<AudioManager>("AudioManager");
        var config = Ui.Add<ConfigManager>("ConfigManager");
        Ui.Fields(config, "crt", crt, "postProcessLayer", post, "pixelPerfectCamera", pixel,
            "audioSourceBGM", bgm, "audioSourceBGMIntro", bgmIntro, "audioSourceSE", se);

        var skills = Skills();
        scene.SkillManager = skills;
        var magic = Ui.Add<MagicManager>("MagicManager");
        magic.MageMagic = Data.MageMagic;
        magic.PriestMagic = Data.PriestMagic;
        magic.HeroMagic = Data.HeroMagic;

        // The item lists are filled from Data by category; Shuurengi and Shiawase below are made
        // separately and are not in these lists.
        var itemList = Ui.Add<ItemListManager>("ItemListManager");
        itemList.RPGSceneManager = scene;
        itemList.NormalItems = new List<NormalItem> { Data.Herb, Data.Torch, Data.MapScroll, Data.BraveItem, Data.Incense, Data.InochinoTama };
        itemList.BookItems = new List<BookItem> { Data.Book };
        itemList.BookMagics = new List<BookMagic> { Data.BookSpell };
        itemList.Weapons = new List<Weapon> { Data.Sword, Data.Rod, Data.Katana };
        itemList.Shields = new List<Shield> { Data.WoodShield, Data.ScaleShield };
        itemList.Armors = new List<Armor> { Data.Armour, Data.Robe };
        itemList.Helmets = new List<Helmet> { Data.Cap };

        var battle = Ui.Add<BattleManager>("BattleManager");
        // Each of the two assets is made by Ui.Asset with its nameItemKey set to the same key as
        // its name.
        Ui.Fields(battle, "RPGSceneManager", scene, "SkillManager", skills,
            "Shuurengi", Ui.Asset<Armor>("SHUURENGI", "nameItemKey", "SHUURENGI"),
            "Shiawase", Ui.Asset<Shield>("SHIAWASE", "nameItemKey", "SHIAWASE"));

        // Prefabs and preset characters: kept under an inactive holder, outside the running scene.
        var prefabs = Ui.Obj("Prefabs", null, false);
        // A character of the default class with 1 HP and all stats at 1. It is the template that
        // PresetCharacters and the guild's CharaMake both receive.
        var defaultPlayer = Character("DefaultBattlePlayer", prefabs, skills, default(ClassJob), 1, 1);
        // 王: the new game's copy of him (PresetCharacters.MakeNewCharacter) keeps no isMainCharacter, so only
        // this class makes him the main character (BattlePlayer.IsMainCharacter), whom a wipe-out restores.
        var hero = Character("MainCharacter", prefabs, skills, ClassJob.王, 20, 10);
        // Image 0 and the isMainCharacter flag, set here on the prefab, are what mark this
        // character as the hero.
        hero.ImageNumber = 0;
        hero.isMainCharacter = true;
        // The hero knows the first hero spell (a heal) with two casts of level-1 MP.
        hero.BattleParameter.MP[0] = hero.BattleParameter.MaxMP[0] = 2;
        hero.BattleParameter.HeroMagic[0] = true;
        // The companions: the hidden けんせい, named on the equipment pages once he joins, and ゆうしゃ, whose
        // magic menu opens on the hero's school, knowing its first spell as the hero does.
        var second = Character("SecondCharacter", prefabs, skills, ClassJob.けんせい, 18, 9);
        var third = Character("ThirdCharacter", prefabs, skills, ClassJob.ゆうしゃ, 14, 9);
        // Like the hero, the third character gets two level-1 MP out of a maximum of two.
        third.BattleParameter.MP[0] = third.BattleParameter.MaxMP[0] = 2;
        third.BattleParameter.HeroMagic[0] = true;
        // Both companions share image 0 with the hero.
        second.ImageNumber = third.ImageNumber = 0;
        second.BattleParameter.Race = Race.じゅうじん;   // the race commands their tutorial hints name
        third.BattleParameter.Race = Race.エルフ;

        // PresetCharacters gets all four prefab characters and the scene.
        var presets = Ui.Add<PresetCharacters>("PresetCharacters");
        Ui.Fields(presets, "RPGSceneManager", scene, "defaultBattlePlayer", defaultPlayer, "MainCharacter", hero,
            "SecondCharacter", second, "ThirdCharacter", third);

        var mapManager = Ui.Add<MapManager>("MapManager");
        // The dungeon's contents are built by Dungeon.Fill, which is given the prefab holder for
        // anything kept outside the running scene.
        Dungeon.Fill(mapManager, scene, prefabs);

        // The walker has no parent and starts at Dungeon.StartPos, with movement speed 7 and
        // camera speed 10.
        var player = Walker<Player>("Player", null);
        Ui.Fields(player, "startPos", Dungeon.StartPos, "speed", 7f, "speedCamera", 10f);

        // Canvas children are drawn, and read by Runner.Screen, in the order they are created
        // here. A full-screen opaque Picture clears every text collected before it.
        var canvas = Ui.Obj("Canvas");
        // The dungeon's side panel is drawn first: the town's picture covers it.
        var subMenu = SubMenu(canvas, scene);

        // SaveManager is created here, but its fields are set only after Town has run, because it
        // needs town.Shop, which Town creates.
        var saveManager = Ui.Add<SaveManager>("SaveManager");
        var town = Ui.Add<Town>("Town", canvas);
        // MapChange is built before LoadMenu because LoadMenu takes it as an argument.
        var mapChange = MapChange(canvas, scene);
        var loadMenu = LoadMenu(canvas, scene, saveManager, battle, config, mapChange);
        // MonsterIndex is not placed under the canvas, while ItemIndex is placed there inactive.
        var monsterIndex = Ui.Add<MonsterIndex>("MonsterIndex");
        monsterIndex.EnemyList = new List<Enemy> { Data.Slime, Data.Ogre, Data.Chimera, Data.BossEnemy };
        var itemIndex = Ui.Add<ItemIndex>("ItemIndex", canvas, false);
        Ui.Fields(itemIndex, "RPGSceneManager", scene, "ItemListManager", itemList, "braveSword", Data.Sword, "oldSword", Data.OldSword);
        // Ui.Fill runs only after the fields it may read have been set.
        Ui.Fill(itemIndex);
        Town(town, scene, itemList, prefabs, initParameters, defaultPlayer, monsterIndex, itemIndex);

        Ui.Fields(saveManager, "RPGSceneManager", scene, "battleManager", battle, "shop", town.Shop,
            "PlayerImageManager", playerImages, "configManager", config);

        // The popup prefab lives under the inactive holder and has a RectTransform, an Animator,
        // AnimationDestroy, a text and an icon. PopupEffectManager receives it as newItemPrefab.
        var popupPrefab = Ui.Add<NewItemPopup>("NewItemPopup", prefabs);
        popupPrefab.gameObject.AddComponent<RectTransform>();
        popupPrefab.gameObject.AddComponent<Animator>();
        popupPrefab.gameObject.AddComponent<AnimationDestroy>();
        Ui.Fields(popupPrefab, "textMesh", Ui.Text("Text", popupPrefab.gameObject), "spriteRenderer", Ui.Add<SpriteRenderer>("Icon", popupPrefab.gameObject));
        var popups = Ui.Add<PopupEffectManager>("PopupEffectManager");
        Ui.Fields(popups, "RPGSceneManager", scene, "newItemPrefab", popupPrefab);

        var mainMenu = MainMenu(canvas, scene, saveManager, battle, config);   // a picture under the messages
        // ConfigManager gets the main menu only now, because the menu did not exist when its other
        // fields were set.
        Ui.Set(config, "mainMenu", mainMenu);
        var messageWindow = MessageWindow(canvas, scene);
        var messageBox = MessageBox(canvas, scene);
        var flash = Flash(canvas);
        var shortcut = ShortCut(canvas, scene);
        var dungeonMap = DungeonMap(canvas, scene, prefabs);
        var insertMovie = InsertMovie(canvas);
        var ending = Ending(canvas, prefabs);

        var battleSystem = BattleSystem(canvas, scene, prefabs);
        // The "EASY" label starts inactive, and the scene manager receives it as easyModeObj.
        var easy = Ui.Obj("EasyMode", canvas, false);
        Ui.Text("EasyModeText", easy, "EASY");

        // CanvasObj and CanvasScreenObj are both the same canvas.
        Ui.Fields(scene, "LoadMenu", loadMenu, "easyModeObj", easy, "CanvasObj", canvas, "CanvasScreenObj", canvas);
        scene.Player = player;
        scene.MapManager = mapManager;
        scene.MapChange = mapChange;
        scene.PresetCharacters = presets;
        scene.SaveManager = saveManager;
        scene.Town = town;
        scene.BattleManager = battle;
        scene.MagicManager = magic;
        scene.PlayerImageManager = playerImages;
        scene.ItemIndex = itemIndex;
        scene.InitParameterManager = initParameters;
        scene.PopupEffectManager = popups;
        scene.BattleSystem = battleSystem;
        scene.MonsterIndex = monsterIndex;
        scene.MainMenu = mainMenu;
        scene.SubMenu = subMenu;
        scene.MessageWindow = messageWindow;
        scene.MessageBox = messageBox;
        scene.Flash = flash;
        scene.ShortCutCommand = shortcut;
        scene.InsertMovie = insertMovie;
        insertMovie.RPGSceneManager = scene;   // the movie names the companions who joined
        scene.DungeonMap = dungeonMap;
        scene.Ending = ending;
    }

    static MapChange MapChange(GameObject canvas, RPGSceneManager scene)
    {
        // The main and sub texts sit under the separate Top and Bottom rects, while the save text
        // sits directly under MapChange.
        var change = Ui.Add<MapChange>("MapChange", canvas);
        var top = Ui.Add<RectTransform>("Top", change.gameObject);
        var bottom = Ui.Add<RectTransform>("Bottom", change.gameObject);
        Ui.Fields(change, "RPGSceneManager", scene, "top", top, "bottom", bottom,
            "mainText", Ui.Text("MainText", top.gameObject), "subText", Ui.Text("SubText", bottom.gameObject),
            "saveText", Ui.Text("SaveText", change.gameObject));
        return change;
    }

    /// <summary>The key guide: the key names the guide texts stand for, per control device.</summary>
    public static TextMeshKeyIcon KeyGuide(string name, GameObject parent)
    {
        var guide = Ui.Add<TextMeshKeyIcon>(name, parent);
        var hide = Ui.Text("TextHide", guide.gameObject);
        var open = Ui.Text("TextOpen", guide.gameObject);
        // Each key gives a list of three identical tags; for example, tags("up") gives "[up]"
        // three times. The guide therefore shows the bracketed key name whichever entry is used,
        // and Runner's tag stripping leaves it alone because it is not inside angle brackets.
        Func<string, List<string>> tags = k => new List<string> { "[" + k + "]", "[" + k + "]", "[" + k + "]" };
        Ui.Fields(guide, "textHide", hide, "textOpen", open,
            "keyIconTagTop", tags("up"), "keyIconTagBottom", tags("down"), "keyIconTagRight", tags("right"), "keyIconTagLeft", tags("left"),
            "keyIconTagDecide", tags("decide"), "keyIconTagCancel", tags("cancel"), "keyIconTagMenu", tags("menu"), "keyIconTagLook", tags("look"),
            "keyIconTagR", tags("r"), "keyIconTagL", tags("l"), "keyIconTagTopFR", tags("up"), "keyIconTagLeftFR", tags("left"),
            "keyIconTagDecideFR", tags("decide"), "keyIconTagLFR", tags("l"), "keyIconTagDecideDE", tags("decide"));
        return guide;
    }

    // ---------------------------------------------------------------- the title/load menu

    static LoadMenu LoadMenu(GameObject canvas, RPGSceneManager scene, SaveManager saveManager, BattleManager battle, ConfigManager config, MapChange mapChange)
    {
        var menu = Ui.Add<LoadMenu>("LoadMenu", canvas);
        var go = menu.gameObject;
        var version = Ui.Text("VersionText", go);
        var guide = KeyGuide("KeyGuide", go);

        // Every root is created under the LoadMenu object with the menu as its parent; the roots
        // after FirstMenuGroup are reached from its items or from other roots.
        var first = Ui.Root<LoadMenuRoot>("FirstMenuGroup", go, menu, scene);
        var controls = Ui.Root<MenuNewGameConfig>("NewGameConfig", go, menu, scene);
        var difficulty = Ui.Root<MenuNewGameEasyMode>("NewGameEasyMode", go, menu, scene);
        var size = Ui.Root<MenuRoot>("ScreenSize", go, menu, scene);

        var slots = Ui.Root<LoadMenuRoot>("LoadData", go, menu, scene);
        var confirmLoad = Ui.Root<ConfirmMenuRoot>("ConfirmLoad", go, menu, scene);
        // The auto-save slot is added to the first menu before the New Game item, so it comes
        // first in that root.
        var autoSlot = SaveSlot(first, SaveManager.FILE_NAME_AUTO, saveManager, battle, true);
        // New Game runs SelectNewGame and then moves to the control choice, then the difficulty
        // choice, then name entry.
        Ui.Item(first, "New Game", K.EventAndNext, controls, menu.SelectNewGame);
        Ui.Item(first, "Load", K.NextMenu, slots);
        Ui.Item(first, "Language", K.Event, null, menu.OnClickLanguage);
        Ui.Item(first, "Config", K.NextMenu, ConfigRoot("Config", go, menu, scene, config));
        Ui.Item(first, "Screen Size", K.NextMenu, size);
        Ui.Item(first, "Credits", K.NextMenu, CreditRoot("Credit", go, menu, scene));
        Ui.Item(first, "Quit", K.Event, null, menu.QuitGame);
        // The load list holds the auto-save slot and three numbered slots. Choosing any of them
        // moves to the confirmation root instead of loading at once.
        foreach (var file in new[] { SaveManager.FILE_NAME_AUTO, SaveManager.FILE_NAME_1, SaveManager.FILE_NAME_2, SaveManager.FILE_NAME_3 })
        {
            var slot = SaveSlot(slots, file, saveManager, battle, true);
            slot.GetComponent<MenuItem>().MoveTargetObj = confirmLoad;
        }
        Ui.Item(slots, "Back", K.BackMenu);
        // Loading another slot while a suspended game exists deletes the suspend: asked first.
        Ui.Item(confirmLoad, "LOADMENU_CONFIRM_DELETE_SUSPEND", K.Event, null, menu.DataLoad);
        Ui.Item(confirmLoad, "Back", K.BackMenu);

        Ui.Set(controls, "LoadMenu", menu);
        // Each of the three device items calls SetNewGameConfig and then opens the difficulty
        // menu.
        foreach (var device in new[] { "KEY_GAMEPAD", "KEY_KEYBOARD", "KEY_WASD" })
        {
            Ui.Item(controls, device, K.EventAndNext, difficulty, menu.SetNewGameConfig);
        }
        Ui.Set(difficulty, "LoadMenu", menu);
        // Both difficulty items call the same handler and name no next menu.
        Ui.Item(difficulty, "Normal", K.Event, null, menu.SetEasyMode);
        Ui.Item(difficulty, "Easy", K.Event, null, menu.SetEasyMode);

        // Each size item has two handlers, the size setter first and then ChangeScreenSize.
        Ui.Item(size, "480x270", K.Event, null, menu.SetSizeS, menu.ChangeScreenSize);
        Ui.Item(size, "960x540", K.Event, null, menu.SetSizeM, menu.ChangeScreenSize);
        Ui.Item(size, "1440x810", K.Event, null, menu.SetSizeL, menu.ChangeScreenSize);
        Ui.Item(size, "1920x1080", K.Event, null, menu.SetSizeLL, menu.ChangeScreenSize);
        Ui.Item(size, "Full Screen", K.Event, null, menu.SetSizeFull, menu.ChangeScreenSize);

        var nameInput = NameInput(go, menu, scene);

        // The name input is created last among LoadMenu's children and is handed over as
        // NameInputUI.
        Ui.Fields(menu, "rpgSceneManager", scene, "FirstMenuRoot", first, "saveManager", saveManager, "ConfigManager", config,
            "MapChange", mapChange, "versionText", version, "NameInputUI", nameInput);
        menu.TextMeshKeyIcon = guide;
        return menu;
    }

    // Name entry: a page tab menu, the character grid and its last item that confirms the name.
    const string PageJP1 = "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわをんー";
    const string PageJP2 = "アイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワヲンー";
    const string PageEN1 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ.-'!?abcdefghijklmnopqrstu";
    const string PageEN2 = "vwxyz0123456789&+:;()/=#ÀÂÇÉÈÊËÎÏÔÙÛÜäöüßñÑ¿¡áéíóú";

    static NameInputUI NameInput(GameObject parent, LoadMenu menu, RPGSceneManager scene)
    {
        // The confirmation root is created under the name-entry object, and the two input roots
        // that NameEntry stored are both pointed at it. Whichever way the name is typed, OK then
        // runs NewGame and Back returns to the input.
        var ui = NameEntry(parent, menu, scene, null);
        var confirm = Ui.Root<MenuRoot>("NameConfirm", ui.gameObject, menu, scene);
        Ui.Item(confirm, "OK", K.Event, null, menu.NewGame);
        Ui.Item(confirm, "Back", K.BackMenu);
        // Ui.Get reads fields that NameEntry has already set, so NameEntry must fill
        // textInputMenuRoot and menuRootDirectInput before this point.
        Ui.Set(Ui.Get(ui, "textInputMenuRoot"), "NextMenuRoot", confirm);
        Ui.Set(Ui.Get(ui, "menuRootDirectInput"), "nextMenuRoot", confirm);
        return ui;
    }

    // ---------------------------------------------------------------- the town

    static void Town(Town town, RPGSceneManager scene, ItemListManager itemList, GameObject prefabs, InitParameterManager parameters, BattlePlayer defaultPlayer,
        MonsterIndex monsters, ItemIndex items)
    {
        var go = town.gameObject;
        // The town menu starts inactive, and its full-screen picture covers the dungeon panel
        // drawn earlier on the canvas.
        var townMenu = Ui.Add<TownMenu>("TownMenu", go, false);
        Picture(townMenu.gameObject);
        var first = Ui.Root<MenuRoot>("TownMenuGroup", townMenu.gameObject, townMenu, scene);
        Ui.Item(first, "Guild", K.Event, null, town.EnterCharaMake);
        Ui.Item(first, "Shop", K.Event, null, town.EnterShop);
        Ui.Item(first, "Temple", K.Event, null, town.EnterTemple);
        Ui.Item(first, "Library", K.Event, null, town.EnterLibrary);
        Ui.Item(first, "Dungeon", K.Event, null, town.ExitTown);
        // The error message starts with empty text, which TextOf treats as nothing to draw.
        var error = Message("ErrorMessage", townMenu.gameObject, townMenu, scene, "");
        Ui.Fields(townMenu, "rpgSceneManager", scene, "FirstMenuRoot", first);
        townMenu.ErrorMessage = error;

        var guild = Ui.Add<Guild>("Guild", go);
        var guildPicture = Picture(Ui.Obj("CharaMakeDummy", guild.gameObject));   // each picture before the menus it shows under
        // Two inactive single-message menus: one tells the player the guild is not open, the other
        // is the brave message, and the guild switches between them.
        var notOpen = Ui.Add<Menu>("MenuIsNotOpen", guild.gameObject, false);
        var notOpenRoot = Message("NotOpenMessage", notOpen.gameObject, notOpen, scene, "GUILD_MESSAGE_NOT_OPEN");
        Ui.Fields(notOpen, "rpgSceneManager", scene, "FirstMenuRoot", notOpenRoot);
        var brave = Ui.Add<MenuBrave>("MenuBrave", guild.gameObject, false);
        var braveRoot = Message("BraveMessage", brave.gameObject, brave, scene, "GUILD_MESSAGE_BRAVE");
        Ui.Fields(brave, "rpgSceneManager", scene, "FirstMenuRoot", braveRoot);
        // The guild's CharaMake is given the parameter manager and the 1-HP default character as
        // its template.
        Ui.Fields(guild, "RPGSceneManager", scene, "CharaMakeDummy", guildPicture,
            "MenuIsNotOpen", notOpen, "MenuBrave", brave, "braveItem", Data.BraveItem,
            "CharaMake", CharaMake(guild.gameObject, scene, prefabs, parameters, defaultPlayer));

        // C# evaluates arguments from left to right, so the shop, temple and library pictures are
        // created before the Shop, Temple and Library menus. That puts each picture ahead of the
        // menus that show over it.
        Ui.Fields(town, "RPGSceneManager", scene, "ShopDummy", Picture(Ui.Obj("ShopDummy", go)), "TempleDummy", Picture(Ui.Obj("TempleDummy", go)),
            "LibraryDummy", Picture(Ui.Obj("LibraryDummy", go)), "TownMenu", townMenu, "Guild", guild, "Shop", Shop(go, scene, itemList),
            "Temple", Temple(go, scene), "Library", Library(go, scene, monsters, items));
    }
}
