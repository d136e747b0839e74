using System.Collections.Generic;

/// <summary>
/// The skills SkillManager reads besides those of DataCommands.cs, each in the SkillList of a
/// class at a level the trial's floors reach (8 at most, some twenty wins over 2F's chimeras): the
/// fighter's (from 3: a guild-made fighter changes class with nothing to keep), the explorer's and
/// the ninja's free levels, the second companion's けんせい, the third companion's ゆうしゃ at 2, and
/// the casting classes at 8. A ★ one is kept on a class change.
/// </summary>
public static partial class Data
{
    /// <summary>SkillManager's field for each skill made here.</summary>
    static readonly Dictionary<string, Skill> SkillsByField = new Dictionary<string, Skill>();

    /// <summary>After MakeCommands: each skill, learnt by its class at its level.</summary>
    static void MakeSkills()
    {
        SkillsByField.Clear();
        Learns(ClassJob.せんし, 3, ManagerSkill("upVit", "UP_VIT", true));
        Learns(ClassJob.せんし, 4, ManagerSkill("specialOrga", "SPECIAL_ORGA"));
        Learns(ClassJob.せんし, 5, ManagerSkill("specialGolem", "SPECIAL_GOLEM"));
        Learns(ClassJob.せんし, 6, ManagerSkill("specialMetal", "SPECIAL_METAL"));
        Learns(ClassJob.せんし, 7, ManagerSkill("specialDemon", "SPECIAL_DEMON"));

        Learns(ClassJob.たんけんか, 3, ManagerSkill("visibleTrap", "VISIBLE_TRAP"));
        Learns(ClassJob.たんけんか, 4, ManagerSkill("autoMapping", "AUTO_MAPPING"));
        Learns(ClassJob.たんけんか, 5, ManagerSkill("getTreasure", "GET_TREASURE"));
        Learns(ClassJob.たんけんか, 6, ManagerSkill("getDoubleItem", "GET_DOUBLE_ITEM"));
        Learns(ClassJob.たんけんか, 7, ManagerSkill("hpInspect", "HP_INSPECT"));

        Learns(ClassJob.にんじゃ, 1, ManagerSkill("openDoor", "OPEN_DOOR"));
        Learns(ClassJob.にんじゃ, 3, ManagerSkill("notSensei", "NOT_SENSEI"));
        Learns(ClassJob.にんじゃ, 4, ManagerSkill("upRunRate", "UP_RUN_RATE"));
        Learns(ClassJob.にんじゃ, 5, ManagerSkill("upLuc", "UP_LUC", true));
        Learns(ClassJob.にんじゃ, 6, ManagerSkill("medicine", "MEDICINE"));
        Learns(ClassJob.にんじゃ, 7, ManagerSkill("kubikiri", "KUBIKIRI"));

        Learns(ClassJob.けんせい, 1, ManagerSkill("equipSword", "EQUIP_SWORD"));
        Learns(ClassJob.けんせい, 2, ManagerSkill("firstAttack", "FIRST_ATTACK"));
        Learns(ClassJob.けんせい, 3, ManagerSkill("doubleAttack", "DOUBLE_ATTACK"));
        Learns(ClassJob.けんせい, 4, ManagerSkill("kouretsu", "KOURETSU"));
        Learns(ClassJob.けんせい, 5, ManagerSkill("equipAx", "EQUIP_AX"));
        Learns(ClassJob.けんせい, 6, ManagerSkill("guardSilent", "GUARD_SILENT"));
        Learns(ClassJob.けんせい, 7, ManagerSkill("equipShield", "EQUIP_SHIELD"));
        Learns(ClassJob.ゆうしゃ, 2, ManagerSkill("upAll", "UP_ALL", true));

        // The casters' levels up to 7 are their spells' and stat up's: theirs come at 8.
        Learns(ClassJob.まじゅつし, 8, ManagerSkill("doubleMP", "DOUBLE_MP", true));
        Learns(ClassJob.そうりょ, 8, ManagerSkill("allRecoveryMagic", "ALL_RECOVERY_MAGIC", true));
        Learns(ClassJob.パラディン, 8, ManagerSkill("fukkatsu", "FUKKATSU"));
        Learns(ClassJob.けんじゃ, 8, ManagerSkill("guardMagic", "GUARD_MAGIC"));
        Learns(ClassJob.さむらい, 8, ManagerSkill("guardBreath", "GUARD_BREATH"));
        Learns(ClassJob.王, 8, ManagerSkill("equipArmor", "EQUIP_ARMOR"));
    }

    /// <summary>A skill for SkillManager's field, numbered with the others.</summary>
    static Skill ManagerSkill(string field, string key, bool inheritable = false)
    {
        var skill = SkillAsset(key, inheritable);
        SkillsByField[field] = skill;
        Skills.Add(skill);
        return skill;
    }

    /// <summary>SkillManager's fields for the skills made here.</summary>
    static void MoreSkillFields(SkillManager manager)
    {
        foreach (var pair in SkillsByField) Ui.Set(manager, pair.Key, pair.Value);
    }
}
