using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The race and class commands' own fields (the target each acts on, the spell it casts, its
/// effect), the skills the classes learn by level (a ★ one is kept on a class change), the three
/// commands SkillManager hands out for its skills, and the rod and katana that the mage's and the
/// samurai's commands act with.
/// </summary>
public static partial class Data
{
    public static Skill Denkou, Mamonoyobi, Exorcism, UpStr, UpAgi, UpIq, UpPie;
    public static SpecialCommand ThiefCommand, MamonoyobiCommand;
    public static Weapon Rod, Katana;

    /// <summary>After the races, classes and spells are made: each command's fields, the skills and the two weapons.</summary>
    static void MakeCommands()
    {
        // The guild's bonus points (5 to 10) always cover five points over the races' 8.
        Needs(ClassJob.にんじゃ, "AgiInit", 11, "LucInit", 10);
        Needs(ClassJob.さむらい, "StrInit", 11, "VitInit", 10);
        Needs(ClassJob.パラディン, "StrInit", 10, "PieInit", 11);
        Needs(ClassJob.けんじゃ, "IqInit", 11, "PieInit", 10);

        var explorer = Classes[(int)ClassJob.たんけんか].ClassCommand;
        var sageMagic = Ui.Asset<SageCommandMagic>("SAGE_COMMAND_MAGIC", "magicNameKey", "SAGE_COMMAND_MAGIC", "BattleMessageKey", "SAGE_COMMAND_MAGIC_MESSAGE", "flash", true);
        var magics = new Dictionary<System.Type, Magic>
        {
            // The elf's meditation: a point of MP back in each level, on herself.
            { typeof(CommandElf), Ui.Asset<CureMagicPower>("MEISOU", "magicNameKey", "MEISOU") },
            { typeof(CommandPriest), Ui.Asset<PriestCommandMagic>("PRIEST_COMMAND_MAGIC", "magicNameKey", "PRIEST_COMMAND_MAGIC",
                "BattleMessageKey", "PRIEST_COMMAND_MAGIC_MESSAGE", "flash", true) },
            // The paladin looks into the enemy it aims at, as the explorer does.
            { typeof(CommandPaladin), Ui.Asset<MagicSpecialCommand>("PALADIN_COMMAND_MAGIC", "magicNameKey", "PALADIN_COMMAND_MAGIC", "specialCommand", explorer) },
            { typeof(CommandSage), sageMagic },
            { typeof(CommandSage2), sageMagic },
        };
        // Only these aim at the enemy the player picks; the rest act on their own or on everyone.
        var aimed = new[] { typeof(CommandHeroRace), typeof(CommandFighter), typeof(CommandExplorer), typeof(CommandPaladin) };
        ThiefCommand = Command(typeof(CommandThief), "COMMAND_THIEF");
        MamonoyobiCommand = Command(typeof(CommandExplorerRace), "COMMAND_MAMONOYOBI");
        var commands = new List<SpecialCommand> { ThiefCommand, MamonoyobiCommand };
        foreach (var race in Races) commands.Add(race.RaceCommand);
        foreach (var job in Classes) commands.Add(job.ClassCommand);
        foreach (var command in commands)
        {
            var type = command.GetType();
            command.BattleTarget = System.Array.IndexOf(aimed, type) >= 0 ? BattleTarget.Enemy : BattleTarget.None;
            if (magics.TryGetValue(type, out var magic)) Ui.Fields(command, "magic", magic, "color", Color.white);
            // The ninja's ailments; an enemy cures the last three with its item (EnemyItem).
            if (type == typeof(CommandNinja)) Ui.Set(command, "conditionList", new List<Condition> { Condition.ねむり, Condition.まひ, Condition.どく, Condition.ちんもく, Condition.くらやみ });
        }

        Denkou = SkillAsset("DENKOU", false);
        Mamonoyobi = SkillAsset("MAMONOYOBI", false);
        Exorcism = SkillAsset("EXORCISM", false);
        UpStr = SkillAsset("UP_STR", true);
        UpAgi = SkillAsset("UP_AGI", true);
        UpIq = SkillAsset("UP_IQ", true);
        UpPie = SkillAsset("UP_PIE", true);
        Skills = new List<Skill> { Denkou, Mamonoyobi, Exorcism, UpStr, UpAgi, UpIq, UpPie };
        // SkillList is read by level: the entry at 1 comes with the class, the one at 2 with the first level up.
        Learns(ClassJob.王, 2, Denkou);            // the hero takes on the hero race's lightning
        Learns(ClassJob.せんし, 2, UpStr);
        Learns(ClassJob.まじゅつし, 2, UpIq);
        Learns(ClassJob.そうりょ, 2, UpPie);
        Learns(ClassJob.たんけんか, 1, Mamonoyobi);  // the explorer calls monsters as its race command
        Learns(ClassJob.たんけんか, 2, Exorcism);    // and steals as its class command from level 2
        Learns(ClassJob.にんじゃ, 2, UpAgi);
        Learns(ClassJob.さむらい, 2, UpStr);
        Learns(ClassJob.パラディン, 2, UpPie);
        Learns(ClassJob.けんじゃ, 2, UpIq);

        Rod = Ui.Asset<Weapon>("ROD", "nameItemKey", "ROD", "descriptionKey", "ROD_DESCRIPTION", "Money", 40, "Power", 1, "WeaponKind", WeaponKind.Rod,
            "Magic", MageMagic[0], "EquipClass", new List<ClassJob> { ClassJob.まじゅつし, ClassJob.けんじゃ, ClassJob.けんせい });
        Katana = Ui.Asset<Weapon>("KATANA", "nameItemKey", "KATANA", "descriptionKey", "KATANA_DESCRIPTION", "Money", 80, "Power", 4, "WeaponKind", WeaponKind.Katana,
            "EquipClass", new List<ClassJob> { ClassJob.さむらい, ClassJob.けんせい });
    }

    static void Needs(ClassJob job, params object[] pairs)
    {
        Ui.Fields(Classes[(int)job], pairs);
    }

    static Skill SkillAsset(string key, bool inheritable)
    {
        return Ui.Asset<Skill>("SKILL_" + key, "skillNameKey", "SKILL_" + key, "descriptionKey", "SKILL_" + key + "_DESCRIPTION", "IsInheritable", inheritable);
    }

    static void Learns(ClassJob job, int level, Skill skill) => Classes[(int)job].SkillList[level] = skill;

    /// <summary>The skills SkillManager reads, and the commands it hands out for three of them.</summary>
    public static void SkillFields(SkillManager manager)
    {
        Ui.Fields(manager, "denkou", Denkou, "heroRaceCommand", Races[(int)Race.にんげん].RaceCommand,
            "mamonoyobi", Mamonoyobi, "mamonoyobiCommand", MamonoyobiCommand,
            "exorcism", Exorcism, "exorcismCommand", ThiefCommand,
            "upStr", UpStr, "upAgi", UpAgi, "upIq", UpIq, "upPie", UpPie);
        MoreSkillFields(manager);
    }

    /// <summary>Every effect a command shows (BattleEffect, BattleEffectUp, ...) is the one effect prefab.</summary>
    static void CommandEffects(SpecialCommand command)
    {
        foreach (var f in command.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (f.FieldType == typeof(GameObject)) f.SetValue(command, Effect);
        }
    }
}
