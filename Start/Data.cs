using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data in its plainest working form: the race and class tables, the spell slots, the
/// skills, blank character images, a few items and one enemy group. Names are Localize keys; with
/// the header-only CSV they show as themselves.
/// </summary>
public static partial class Data
{
    public static List<ClassParameter> Classes;
    public static List<RaceParameter> Races;
    public static Magic[] MageMagic, PriestMagic, HeroMagic;
    public static NormalItem Herb, BraveItem, InochinoTama, Torch, MapScroll, Incense;
    public static LightMagic LightSpell;
    public static MapMagic MapSpell;
    public static Weapon Sword, OldSword;
    public static Enemy Slime, Ogre;
    public static EncounterEnemies SlimeEncounter, OgreEncounter;
    static PlayerImages Images;
    public static List<Skill> Skills;
    /// <summary>Every asset made here; Easy Save saves them by reference through its table.</summary>
    public static readonly List<UnityEngine.Object> Assets = new List<UnityEngine.Object>();

    public static void Make()
    {
        // Once per process, as asset files exist once; again only after the host reset destroyed them.
        if (Classes != null && Classes[0] != null)
        {
            // Easy Save's reference table belongs to the scene: filled again on every build.
            foreach (var asset in Assets) ES3Internal.ES3ReferenceMgr.Add(asset);
            EnsureEffect();
            return;
        }
        Assets.Clear();
        ES3Internal.ES3ReferenceMgr.Clear();

        Races = new List<RaceParameter>();
        var raceCommands = new[] { typeof(CommandHuman), typeof(CommandAnthro), typeof(CommandElf), typeof(CommandHeroRace) };
        foreach (Race race in Enum.GetValues(typeof(Race)))
        {
            int i = (int)race;
            if (i != Races.Count) continue; // aliases share a value: one entry per value
            var command = Command(raceCommands[Math.Min(i, raceCommands.Length - 1)], "RACE_" + race);
            var stats = new BattleParameterBase { Race = race, MaxHP = 10, HP = 10, str = 8, vit = 8, agi = 8, iq = 8, pie = 8, luc = 8 };
            Races.Add(Ui.Asset<RaceParameter>(race.ToString(), "RaceCommand", command, "raceNameKey", race.ToString(), "descriptionKey", race + "_DESCRIPTION",
                "InitialParameter", Ui.Asset<BattleParameter>(race + "_PARAMETER", "Data", stats)));
        }

        Classes = new List<ClassParameter>();
        foreach (ClassJob job in Enum.GetValues(typeof(ClassJob)))
        {
            int i = (int)job;
            if (i != Classes.Count) continue;
            var command = Command(ClassCommandType(job), "CLASS_" + job);
            // The first classes take anyone, the hidden ones (けんせい on) 10 in every stat; MakeCommands sets the rest.
            int need = i >= (int)ClassJob.けんせい ? 10 : 0;
            Classes.Add(Ui.Asset<ClassParameter>(job.ToString(), "ClassJob", job, "classJobNameKey", job.ToString(), "descriptionKey", job + "_DESCRIPTION",
                "defaultColor", new int[4], "LevelUpExpBase", 100, "ClassCommand", command, "atkHosei", 1,
                "hpGrowthRate", ClassParameter.HpGrowthRate.普通, "enableEquipWepon", new List<Sprite>(),
                "SkillList", new List<Skill>(new Skill[100]),
                "StrInit", need, "VitInit", need, "AgiInit", need, "IqInit", need, "PieInit", need, "LucInit", need));
        }

        MageMagic = Spells(typeof(SingleAttackMagic), "MAGE_MAGIC", "minDamage", "maxDamage",
            "MagicBattleTarget", BattleTarget.Enemy, "MagicFieldTarget", MagicFieldTarget.None, "field", false);
        PriestMagic = Spells(typeof(SingleRecoveryMagic), "PRIEST_MAGIC", "minRecover", "maxRecover",
            "MagicBattleTarget", BattleTarget.Party, "MagicFieldTarget", MagicFieldTarget.Party);
        HeroMagic = Spells(typeof(SingleRecoveryMagic), "HERO_MAGIC", "minRecover", "maxRecover",
            "MagicBattleTarget", BattleTarget.Party, "MagicFieldTarget", MagicFieldTarget.Party);

        // Mage slots 1 and 2: the light and mapping spells the shortcut commands look for.
        LightSpell = Ui.Asset<LightMagic>("LIGHT", "magicNameKey", "LIGHT", "descriptionKey", "LIGHT_DESCRIPTION", "lightSize", 3f, "battle", false,
            "MagicFieldTarget", MagicFieldTarget.None);   // lights the floor: no member to pick
        MapSpell = Ui.Asset<MapMagic>("MAPPING", "magicNameKey", "MAPPING", "descriptionKey", "MAPPING_DESCRIPTION", "battle", false,
            "MagicFieldTarget", MagicFieldTarget.None);
        MageMagic[1] = LightSpell;
        MageMagic[2] = MapSpell;
        MakeSpells();

        MakeCommands();
        MakeSkills();

        Herb = Ui.Asset<NormalItem>("HERB", "nameItemKey", "HERB", "descriptionKey", "HERB_DESCRIPTION", "Money", 10, "Magic", PriestMagic[0]);
        BraveItem = Ui.Asset<NormalItem>("BRAVE_ITEM", "nameItemKey", "BRAVE_ITEM", "descriptionKey", "BRAVE_ITEM_DESCRIPTION", "Money", 20);
        InochinoTama = Ui.Asset<NormalItem>("INOCHINOTAMA", "nameItemKey", "INOCHINOTAMA", "descriptionKey", "INOCHINOTAMA_DESCRIPTION", "Money", 500);
        Torch = Ui.Asset<NormalItem>("TORCH", "nameItemKey", "TORCH", "descriptionKey", "TORCH_DESCRIPTION", "Money", 15, "Magic", LightSpell);
        MapScroll = Ui.Asset<NormalItem>("MAP_SCROLL", "nameItemKey", "MAP_SCROLL", "descriptionKey", "MAP_SCROLL_DESCRIPTION", "Money", 30, "Magic", MapSpell);
        Incense = Ui.Asset<NormalItem>("INCENSE", "nameItemKey", "INCENSE", "descriptionKey", "INCENSE_DESCRIPTION", "Money", 40,
            "Magic", Ui.Asset<MayokeMagic>("MAYOKE", "magicNameKey", "MAYOKE", "descriptionKey", "MAYOKE_DESCRIPTION", "countMayoke", 100, "battle", false,
                "MagicFieldTarget", MagicFieldTarget.None));   // repels on the floor: no member to pick
        Sword = Ui.Asset<Weapon>("SWORD", "nameItemKey", "SWORD", "descriptionKey", "SWORD_DESCRIPTION", "Money", 50, "Power", 3,
            "EquipClass", new List<ClassJob>((ClassJob[])Enum.GetValues(typeof(ClassJob))));

        OldSword = Ui.Asset<Weapon>("OLD_SWORD", "nameItemKey", "OLD_SWORD", "descriptionKey", "OLD_SWORD_DESCRIPTION", "Money", 0, "Power", 1);
        Images = BlankImages();

        var slimeData = new EnemyParameterBase { level = 1, MaxHP = 6, HP = 6, str = 5, vit = 3, agi = 3, iq = 3, pie = 3, luc = 3, Exp = 10, EnemyType = EnemyType.スライム };
        var drops = new Item[8];
        for (int i = 0; i < drops.Length; i++) drops[i] = Herb;
        drops[7] = InochinoTama;   // the temple's revive needs one
        Slime = Ui.Asset<Enemy>("SLIME", "NameKey", "SLIME", "Sprite", Blank(), "Data", slimeData, "Money", 5, "DropItemList", drops,
            "Action", new List<EnemyAction> { Ui.Asset<EnemyAttack>("SLIME_ATTACK") });
        SlimeEncounter = Encounter("SLIME_ENCOUNTER", Group("SLIME_GROUP", Slime, 2, 2, new Vector3(-1, 0, 0), new Vector3(1, 0, 0)));

        // The ogre that guards a corner of 2F: one, far stronger than a new party.
        var ogreData = new EnemyParameterBase { level = 10, MaxHP = 500, HP = 500, str = 60, vit = 30, agi = 30, iq = 3, pie = 3, luc = 3, Exp = 500, EnemyType = EnemyType.ひとがた };
        Ogre = Ui.Asset<Enemy>("OGRE", "NameKey", "OGRE", "Sprite", Blank(), "Data", ogreData, "Money", 50, "DropItemList", drops,
            "Action", new List<EnemyAction> { Ui.Asset<EnemyAttack>("OGRE_ATTACK") });
        OgreEncounter = Encounter("OGRE_ENCOUNTER", Group("OGRE_GROUP", Ogre, 1, 1, Vector3.zero));
        MakeDungeonItems();
        MakeEnemies();

        foreach (var asset in Assets) ES3Internal.ES3ReferenceMgr.Add(asset);
        EnsureEffect();
    }

    static Type ClassCommandType(ClassJob job)
    {
        switch (job)
        {
            case ClassJob.ゆうしゃ: case ClassJob.王: return typeof(CommandHero);
            case ClassJob.まじゅつし: return typeof(CommandMage);
            case ClassJob.そうりょ: return typeof(CommandPriest);
            case ClassJob.たんけんか: return typeof(CommandExplorer);
            case ClassJob.にんじゃ: return typeof(CommandNinja);
            case ClassJob.さむらい: return typeof(CommandSamurai);
            case ClassJob.パラディン: return typeof(CommandPaladin);
            case ClassJob.けんじゃ: return typeof(CommandSage);
            case ClassJob.けんせい: return typeof(CommandSage2);
            default: return typeof(CommandFighter);   // せんし, and the monsters' row
        }
    }

    static SpecialCommand Command(Type type, string key)
    {
        return (SpecialCommand)Ui.Asset(type, key, "commandNameKey", key, "descriptionBattleKey", key + "_BATTLE", "descriptionFieldKey", key + "_FIELD");
    }

    static Magic[] Spells(Type type, string key, string minField, string maxField, params object[] more)
    {
        var spells = new Magic[18];
        for (int i = 0; i < spells.Length; i++)
        {
            spells[i] = (Magic)Ui.Asset(type, key + (i + 1), "magicNameKey", key + (i + 1), "descriptionKey", key + (i + 1) + "_DESCRIPTION",
                minField, 2 + i, maxField, 6 + 2 * i);
            Ui.Fields(spells[i], more);
        }
        return spells;
    }

    /// <summary>
    /// The one battle effect prefab (spells, weapons, commands instantiate it): an object that
    /// removes itself when its animation ends. Kept out of play under an inactive holder that
    /// scene loads keep; made again after the host reset destroyed it.
    /// </summary>
    static GameObject Effect;

    static void EnsureEffect()
    {
        if (Effect != null) return;
        var holder = new GameObject("DataPrefabs");
        holder.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(holder);
        Effect = Ui.Obj("BattleEffect", holder);
        Effect.AddComponent<Animator>();
        Effect.AddComponent<AnimationDestroy>();
        foreach (var asset in Assets)
        {
            if (asset is Magic magic) magic.BattleEffect = Effect;
            else if (asset is Weapon weapon) weapon.effectObj = Effect;
            else if (asset is SpecialCommand command) CommandEffects(command);
        }
        Ui.Set(RebornSpell, "BattleEffect2", Effect);   // the revive's second effect, on its caster
        EnemyEffects(holder);
    }

    /// <summary>A blank readable sprite, the placeholder for missing art.</summary>
    public static Sprite Blank()
    {
        var texture = new Texture2D(2, 2);
        return Sprite.Create(texture, new Rect(0f, 0f, 2, 2), new Vector2(0.5f, 0.5f), 16);
    }

    static PlayerImages BlankImages()
    {
        var images = Ui.Asset<PlayerImages>("BlankImages");
        foreach (var f in typeof(PlayerImages).GetFields())
        {
            if (f.FieldType == typeof(Sprite)) f.SetValue(images, Blank());
        }
        return images;
    }

    /// <summary>Six distinct palette colours per race.</summary>
    static Color[] Palette(float shift)
    {
        var colors = new Color[6];
        for (int i = 0; i < colors.Length; i++) colors[i] = new Color(shift, (i + 1) / 8f, 0.5f, 1f);
        return colors;
    }

    /// <summary>The engine's deserializer fills every nested table; the same blank set sits in every slot.</summary>
    public static void FillImages(PlayerImageManager manager)
    {
        Make();
        var raceImage = new PlayerImageManager.ClassImage[4];
        for (int r = 0; r < raceImage.Length; r++)
        {
            raceImage[r] = new PlayerImageManager.ClassImage();
            for (int c = 0; c < raceImage[r].classImage.Length; c++) raceImage[r].classImage[c] = Images;
        }
        var list = new PlayerImageManager.RaceImages[6];
        for (int n = 0; n < list.Length; n++)
        {
            list[n] = new PlayerImageManager.RaceImages();
            for (int r = 0; r < list[n].RaceImage.Length; r++) list[n].RaceImage[r] = new PlayerImageManager.ClassImage();
        }
        Ui.Fields(manager, "RaceImage", raceImage, "RaceImagesList", list,
            "colorsHuman", Palette(0.1f), "colorsBeastman", Palette(0.2f), "colorsElf", Palette(0.3f));
    }

    public static void FillParameters(InitParameterManager manager)
    {
        Make();
        manager.ClassParameters = new List<ClassParameter>(Classes);
        manager.RaceParameters = new List<RaceParameter>(Races);
    }
}
