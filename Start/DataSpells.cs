using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// The spells of the three lists (each spell class of src/ in one slot, with the fields its code
/// reads), the skills that open them (SkillManager's three magic skill lists, handed out by the
/// casting classes' SkillList), the spell book, and the armour, shield and helmet of the shop.
/// Slot i costs MP[i / 3]; skill k of a list opens slots 3k to 3k+2. The slots not named here keep
/// the plain single spells of Data.Make.
/// </summary>
public static partial class Data
{
    // The mage list.
    public static GroupAttackMagic GroupSpell;
    public static StatusDamageMagic SleepSpell;
    public static EscapeMagic EscapeSpell;
    public static AllAttackMagic AllAttackSpell;
    public static DebuffGroupMagic DebuffGroupSpell;
    public static ToushiMagic ToushiSpell;
    public static StatusDamageMagicAll ParalyzeAllSpell;
    public static DebuffAllMagic DebuffAllSpell;
    public static TeleportMagic TeleportSpell;
    public static FukitobashiMagic FukitobashiSpell;
    public static UnlockMagic UnlockSpell;
    public static LiftMagic LiftSpell;
    public static Trap LiftHole;
    public static StopMagic StopSpell;
    // The priest list.
    public static StatusRecoveryMagic CurePoisonSpell;
    public static BuffMagic BuffSpell;
    public static SelfRecoveryMagic SelfRecoverySpell;
    public static RebornMagic2 Reborn2Spell;
    public static AllRecoveryMagic AllRecoverySpell;
    public static BuffAllMagic BuffAllSpell;
    public static StatusRecoveryAllMagic CureAllSpell;
    public static KillDevilMagic KillDevilSpell;
    public static CureMagicPower CureMpSpell;
    public static BreathGuardMagic BreathGuardSpell;
    public static BuffResetMagic BuffResetSpell;
    public static RebornMagic RebornSpell;
    public static HpMpRecoverMagic HpMpSpell;
    public static PriestRecovery PriestRecoverySpell;
    public static CureMagicPowerAll CureMpAllSpell;
    public static HpMpRecoverMagicAll HpMpAllSpell;
    public static MiracleMagic MiracleSpell;
    // The hero list; the miracle draws from these four.
    public static StatusDamageAllMagic SleepAllSpell;
    public static FixedDamageAllMagic QuakeSpell;
    public static RebornMagicAll2 RebornAll2Spell;
    public static AllRebornMagic AllRebornSpell;
    public static StatusUp StatusUpSpell;

    /// <summary>Skill k of a list opens its slots 3k to 3k+2 (SkillManager's Mage/Priest/HeroMagicSkillList).</summary>
    public static List<Skill> MageSkills, PriestSkills, HeroSkills;
    public static BookItem Book;
    public static BookMagic BookSpell;
    public static Armor Armour;
    public static Shield WoodShield;
    public static Helmet Cap;

    /// <summary>The levels at which a casting class takes skills 0 to 5 of its list (1: with the class).</summary>
    static readonly int[] SpellLevels = { 1, 3, 4, 5, 6, 7 };

    static void MakeSpells()
    {
        GroupSpell = Spell<GroupAttackMagic>("GROUP_FIRE", BattleTarget.Enemy, "minDamage", 3, "maxDamage", 8);
        SleepSpell = Spell<StatusDamageMagic>("SLEEP", BattleTarget.Enemy, "Condition", Condition.ねむり);
        // The spells that move the party close the menu once cast (MainMenu.MagicCo); their effect waits for it to close.
        EscapeSpell = Spell<EscapeMagic>("ESCAPE", BattleTarget.None, "IsCloseMenu", true);
        AllAttackSpell = Spell<AllAttackMagic>("FIRE_ALL", BattleTarget.None, "minDamage", 4, "maxDamage", 10);
        DebuffGroupSpell = Spell<DebuffGroupMagic>("ARMOUR_DOWN", BattleTarget.Enemy, "statusType", StatusType.Defense, "buffRank", 1);
        ToushiSpell = Spell<ToushiMagic>("TOUSHI", BattleTarget.None, "battle", false);
        ParalyzeAllSpell = Spell<StatusDamageMagicAll>("PARALYZE_ALL", BattleTarget.None, "Condition", Condition.まひ);
        DebuffAllSpell = Spell<DebuffAllMagic>("SLOW_ALL", BattleTarget.None, "statusType", StatusType.Agi, "buffRank", 1);
        TeleportSpell = Spell<TeleportMagic>("TELEPORT", BattleTarget.None, "IsCloseMenu", true);
        FukitobashiSpell = Spell<FukitobashiMagic>("FUKITOBASHI", BattleTarget.Enemy);
        UnlockSpell = Spell<UnlockMagic>("UNLOCK", BattleTarget.None, "battle", false);
        // The spell rises only from under its hole, a trap of the floor above (Dungeon puts it on 2F, over 1F's (4,1)), seen from the start.
        LiftHole = Ui.Asset<TrapPoison>("HOLE", "trapName", "HOLE", "tileBase", Ui.Asset<Tile>("HOLE_FLAG"), "isOpen", true, "description", "HOLE_DESCRIPTION");
        LiftSpell = Spell<LiftMagic>("LIFT", BattleTarget.None, "battle", false, "IsCloseMenu", true, "trapHole", LiftHole);
        StopSpell = Spell<StopMagic>("STOP", BattleTarget.None);
        Slots(MageMagic, 3, GroupSpell, SleepSpell, EscapeSpell, AllAttackSpell, DebuffGroupSpell, ToushiSpell, ParalyzeAllSpell, DebuffAllSpell,
            TeleportSpell, FukitobashiSpell, UnlockSpell, LiftSpell, StopSpell);

        CurePoisonSpell = Spell<StatusRecoveryMagic>("CURE_POISON", BattleTarget.Party, "Condition", Condition.どく);
        BuffSpell = Spell<BuffMagic>("PROTECT", BattleTarget.Party, "statusType", StatusType.Defense, "buffRank", 1);
        SelfRecoverySpell = Spell<SelfRecoveryMagic>("SELF_HEAL", BattleTarget.None, "minRecover", 5, "maxRecover", 10);
        Reborn2Spell = Spell<RebornMagic2>("REVIVE_ONE_HP", BattleTarget.Party);
        AllRecoverySpell = Spell<AllRecoveryMagic>("HEAL_ALL", BattleTarget.None, "minRecover", 5, "maxRecover", 10);
        BuffAllSpell = Spell<BuffAllMagic>("PROTECT_ALL", BattleTarget.None, "statusType", StatusType.Defense, "buffRank", 1);
        // Its field action always refuses.
        CureAllSpell = Spell<StatusRecoveryAllMagic>("CURE_PARALYSIS_ALL", BattleTarget.None, "Condition", Condition.まひ, "field", false);
        // The kind of the floors' common monster, the slime.
        KillDevilSpell = Spell<KillDevilMagic>("BANISH", BattleTarget.Enemy, "enemyType", EnemyType.スライム);
        CureMpSpell = Spell<CureMagicPower>("MP_UP", BattleTarget.Party);
        BreathGuardSpell = Spell<BreathGuardMagic>("BREATH_GUARD", BattleTarget.None);
        BuffResetSpell = Spell<BuffResetMagic>("BUFF_RESET", BattleTarget.None);
        RebornSpell = Spell<RebornMagic>("REVIVE", BattleTarget.Party);
        HpMpSpell = Spell<HpMpRecoverMagic>("FULL_HEAL", BattleTarget.Party);
        PriestRecoverySpell = Spell<PriestRecovery>("PRIEST_HEAL", BattleTarget.Party,
            "singleMagic", (SingleRecoveryMagic)PriestMagic[0], "allRecoveryMagic", AllRecoverySpell);
        CureMpAllSpell = Spell<CureMagicPowerAll>("MP_UP_ALL", BattleTarget.None);
        HpMpAllSpell = Spell<HpMpRecoverMagicAll>("FULL_HEAL_ALL", BattleTarget.None);

        SleepAllSpell = Spell<StatusDamageAllMagic>("SLEEP_ALL", BattleTarget.None, "Condition", Condition.ねむり);
        QuakeSpell = Spell<FixedDamageAllMagic>("QUAKE", BattleTarget.None, "fixedDamage", 10, "se", new AudioClip("QuakeSE", 1f));
        RebornAll2Spell = Spell<RebornMagicAll2>("REVIVE_ALL_ONE_HP", BattleTarget.None);
        AllRebornSpell = Spell<AllRebornMagic>("REVIVE_ALL", BattleTarget.None);
        StatusUpSpell = Spell<StatusUp>("STRENGTH_UP", BattleTarget.Party, "statusNum", 0);
        // The miracle offers three of its four spells, one a row of its menu (BattleSystem.MiracleMagicMenu).
        MiracleSpell = Spell<MiracleMagic>("MIRACLE", BattleTarget.None,
            "miracleMagicList", new List<Magic> { SleepAllSpell, QuakeSpell, RebornAll2Spell, AllRebornSpell });
        Slots(PriestMagic, 1, CurePoisonSpell, BuffSpell, SelfRecoverySpell, Reborn2Spell, AllRecoverySpell, BuffAllSpell, CureAllSpell,
            KillDevilSpell, CureMpSpell, BreathGuardSpell, BuffResetSpell, RebornSpell, HpMpSpell, PriestRecoverySpell, CureMpAllSpell, HpMpAllSpell, MiracleSpell);
        Slots(HeroMagic, 3, SleepAllSpell, QuakeSpell, RebornAll2Spell, AllRebornSpell, StatusUpSpell);

        // The single attack spells name their target in their message.
        foreach (var spell in MageMagic)
        {
            if (spell is SingleAttackMagic) spell.BattleMessageKey = spell.name + "_MESSAGE";
        }

        MageSkills = SpellSkills("MAGE_SPELLS");
        PriestSkills = SpellSkills("PRIEST_SPELLS");
        HeroSkills = SpellSkills("HERO_SPELLS");
        Casts(ClassJob.まじゅつし, MageSkills, MagicClass.Mage);
        Casts(ClassJob.さむらい, MageSkills, MagicClass.Mage);
        Casts(ClassJob.そうりょ, PriestSkills, MagicClass.Priest);
        Casts(ClassJob.パラディン, PriestSkills, MagicClass.Priest);
        Casts(ClassJob.けんじゃ, PriestSkills, MagicClass.Priest);
        Casts(ClassJob.ゆうしゃ, HeroSkills, MagicClass.Hero);
        Casts(ClassJob.王, HeroSkills, MagicClass.Hero);

        // The book of the mage list's first slot (ItemListManager numbers and prices it, and ties it to its BookMagic).
        Book = Ui.Asset<BookItem>("BOOK");
        BookSpell = Ui.Asset<BookMagic>("BOOK_MAGIC");
        Armour = Ui.Asset<Armor>("LEATHER_ARMOUR", "nameItemKey", "LEATHER_ARMOUR", "descriptionKey", "LEATHER_ARMOUR_DESCRIPTION", "Money", 30, "Power", 2,
            "EquipClass", EveryClass());
        WoodShield = Ui.Asset<Shield>("WOOD_SHIELD", "nameItemKey", "WOOD_SHIELD", "descriptionKey", "WOOD_SHIELD_DESCRIPTION", "Money", 20, "Power", 1,
            "EquipClass", EveryClass());
        Cap = Ui.Asset<Helmet>("CAP", "nameItemKey", "CAP", "descriptionKey", "CAP_DESCRIPTION", "Money", 15, "Power", 1, "EquipClass", EveryClass());
    }

    static T Spell<T>(string key, BattleTarget target, params object[] fields) where T : Magic
    {
        var spell = Ui.Asset<T>(key, "magicNameKey", key, "descriptionKey", key + "_DESCRIPTION", "MagicBattleTarget", target);
        // A spell whose field action yields nothing is kept from the field menu (MainMenu unboxes the result).
        if (FieldYieldsNothing.Contains(typeof(T))) Ui.Set(spell, "field", false);
        if (ReadsMessage.Contains(typeof(T))) spell.BattleMessageKey = key + "_MESSAGE";
        return Ui.Fields(spell, fields);
    }

    static readonly HashSet<Type> FieldYieldsNothing = new HashSet<Type>
    {
        typeof(AllAttackMagic), typeof(AllRebornMagic), typeof(BreathGuardMagic), typeof(BuffAllMagic), typeof(BuffMagic), typeof(BuffResetMagic),
        typeof(CureMagicPowerAll), typeof(DebuffAllMagic), typeof(DebuffGroupMagic), typeof(FixedDamageAllMagic), typeof(FukitobashiMagic),
        typeof(GroupAttackMagic), typeof(HpMpRecoverMagicAll), typeof(KillDevilMagic), typeof(MiracleMagic), typeof(RebornMagicAll2),
        typeof(StatusDamageAllMagic), typeof(StatusDamageMagic), typeof(StatusDamageMagicAll), typeof(StopMagic),
    };

    static readonly HashSet<Type> ReadsMessage = new HashSet<Type>
    {
        typeof(AllAttackMagic), typeof(AllRebornMagic), typeof(BreathGuardMagic), typeof(BuffAllMagic), typeof(BuffMagic), typeof(BuffResetMagic),
        typeof(DebuffAllMagic), typeof(DebuffGroupMagic), typeof(FixedDamageAllMagic), typeof(FukitobashiMagic), typeof(GroupAttackMagic),
        typeof(KillDevilMagic), typeof(MiracleMagic), typeof(RebornMagic), typeof(RebornMagic2), typeof(StatusDamageAllMagic),
        typeof(StatusDamageMagic), typeof(StatusDamageMagicAll), typeof(StatusRecoveryAllMagic), typeof(StatusRecoveryMagic), typeof(StopMagic),
    };

    static void Slots(Magic[] list, int first, params Magic[] spells)
    {
        for (int i = 0; i < spells.Length; i++) list[first + i] = spells[i];
    }

    static List<Skill> SpellSkills(string key)
    {
        var skills = new List<Skill>();
        for (int k = 0; k < 6; k++)
        {
            skills.Add(Ui.Asset<Skill>(key + (k + 1), "skillNameKey", key + (k + 1), "descriptionKey", key + (k + 1) + "_DESCRIPTION"));
        }
        return skills;
    }

    /// <summary>The class takes the list's skills at SpellLevels, and its MP grows with that list.</summary>
    static void Casts(ClassJob job, List<Skill> skills, MagicClass magicClass)
    {
        var cls = Classes[(int)job];
        for (int k = 0; k < skills.Count; k++) cls.SkillList[SpellLevels[k]] = skills[k];
        cls.MpUpList.Add(magicClass);
    }

    static List<ClassJob> EveryClass() => new List<ClassJob>((ClassJob[])Enum.GetValues(typeof(ClassJob)));

    /// <summary>SkillManager's three magic skill lists.</summary>
    public static void MagicSkillLists(SkillManager manager)
    {
        Ui.Fields(manager, "MageMagicSkillList", new List<Skill>(MageSkills), "PriestMagicSkillList", new List<Skill>(PriestSkills),
            "HeroMagicSkillList", new List<Skill>(HeroSkills));
    }
}
