/*
 * Holds a battler's stats, equipment, learned magic and skills, and recomputes battle values from
 * them each time they are read. The computed getters draw on three sources: the equipped Weapon,
 * Shield, Armor and Helmet; the SkillManager's checks on this battler; and race and class tables
 * taken from the scene's InitParameterManager and cached on first use. TotalExp's curve turns
 * experience into a level, and reading Level also clamps Exp. The overridden reset methods clear
 * the per-battle and per-turn flags. CopyTo moves the lasting state into another instance, then
 * clears that instance's buffs and cached lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BattleParameterBase : ParameterBase
{
    //technical
    public List<Skill> Skills = new List<Skill>();
    public List<Skill> SkillsKeisho = new List<Skill>();
    public SkillManager SkillManager;

    //General
    [Min(0)] public int[] MP = new int[6];
    /// <summary>
    /// MP and MaxMP have six slots each. MaxMPHosei doubles MaxMP slot by slot, and CopyTo walks
    /// MP's length when it copies both arrays.
    /// </summary>
    [Min(0)] public int[] MaxMP = new int[6];
    public ClassJob ClassJob;
    public Race Race;
    /// <summary>
    /// Each magic array holds 18 flags. MagicMasterNum reads them three per level, so level 0 uses
    /// indexes 0–2 and level 5 uses indexes 15–17.
    /// </summary>
    public bool[] MageMagic = new bool[18];
    public bool[] PriestMagic = new bool[18];
    public bool[] HeroMagic = new bool[18];
    public bool BreathGurad { get; set; } = false;
    
    /// <summary>
    /// Cached on first use. ResetManager clears it, so the next read searches the scene again.
    /// </summary>
    private InitParameterManager initParameterManager;
    public InitParameterManager InitParameterManager
    {
        get
        {
            if (initParameterManager == null)
            {
                // GameObject.Find returns null when no active object has this name, so an active
                // scene object named InitParameterManager carrying that component must exist.
                initParameterManager = GameObject.Find("InitParameterManager").GetComponent<InitParameterManager>();
            }
            return initParameterManager;
        }
    }

    /// <summary>
    /// Only the race default is cached. The armor and skill overrides below are checked again on
    /// every read.
    /// </summary>
    private SpecialCommand raceCommand;
    public SpecialCommand RaceCommand
    {
        get
        {
            // Priority order: a command from the equipped Armor wins, then the two SkillManager
            // checks, then the race default. SkillManager is used here without a null check.
            if (Armor != null && Armor.RaceCommand != null)
            {
                return Armor.RaceCommand;
            }
            if (SkillManager.IsDenkou(this))
            {
                return SkillManager.HeroRaceCommand;
            }
            if (SkillManager.IsMamonoyobi(this))
            {
                return SkillManager.MamonoyobiCommand;
            }
            if (raceCommand == null)
            {
                raceCommand = RaceParameter.RaceCommand;
            }

            return raceCommand;
        }
    }

    private RaceParameter raceParameter;
    public RaceParameter RaceParameter
    {
        get
        {
            if (raceParameter == null)
            {
                // The Race enum value is the index into RaceParameters, so the table order must
                // match the enum. The result stays cached after Race changes until ResetManager
                // runs.
                raceParameter = InitParameterManager.RaceParameters[(int)Race];
            }
            return raceParameter;
        }
    }

    private SpecialCommand classCommand;
    public SpecialCommand ClassCommand
    {
        get 
        {
            // Follows RaceCommand's order: the Armor override first, then the SkillManager check,
            // then the cached class default.
            if (Armor != null && Armor.ClassCommand != null)
            {
                return Armor.ClassCommand;
            }
            if (SkillManager.IsExorcism(this))
            {
                return SkillManager.ExorcismCommand;
            }
            if (classCommand == null)
            {
                classCommand = ClassParameter.ClassCommand;
            }

            return classCommand;
        } 
    }
    private ClassParameter classParameter;
    
    public ClassParameter ClassParameter
    {
        get
        {
            if (classParameter == null)
            {
                // Indexed by the ClassJob enum value and cached until ResetManager runs.
                classParameter = InitParameterManager.ClassParameters[(int)ClassJob];
            }
            return classParameter;
        }
    }

    public override bool AttackBack
    {
        get
        {
            // Returns true only when Back is true, the SkillManager check fails, and the weapon,
            // if there is one, is neither Bow nor Touteki.
            if (SkillManager.IsEnableAttackFromKouretsu(this)) return false;
            if (AttackWeapon == null)
            {
                return Back;
            }
            if (AttackWeapon.WeaponKind == WeaponKind.Bow)
            {
                return false;
            }
            if (AttackWeapon.WeaponKind == WeaponKind.Touteki)
            {
                return false;
            }
            return Back;
        }
    }
    //Status
    public int ExpDrain = 0;
    public void ExpReflesh()
    {
        // Caps Exp at the level-99 total so Level's search always stops. The Level getter calls
        // this, so reading Level can lower Exp.
        Exp = Mathf.Min(Exp, TotalExp(99));
    }

    public int TotalExp(int level)
    {
        // Reads the class table directly rather than the cached ClassParameter, so the current
        // ClassJob is always used.
        int levelUpExpBase = InitParameterManager.ClassParameters[(int)ClassJob].LevelUpExpBase;
        int exp = 0;
        // Levels 2 and 3 cost 10% and 40% of the base. Levels 4 to 15 cost the base times 1.9 per
        // level above 4. With a base of 1000: level 2 is 100, level 3 is 400, level 4 is 1000, and
        // level 5 is about 1900.
        if (level <= 1) 
        { 
            exp = 0; 
        }
        else if (level == 2) 
        {
            exp = (int)(levelUpExpBase * 0.1f);
        }
        else if (level == 3) 
        {
            exp = (int)(levelUpExpBase * 0.4f);
        }
        else if (level <= 15)
        {
            exp = (int)(levelUpExpBase * Mathf.Pow(1.9f, (level - 4)));
        }
        else
        {
            // The step past level 15 is the 15-to-16 gap of the geometric curve, base × (1.9^12 −
            // 1.9^11). From the level-15 total the curve therefore grows by this fixed amount per
            // level instead of by 1.9 times.
            int oneExp = (int)(levelUpExpBase * (Mathf.Pow(1.9f, 12) - Mathf.Pow(1.9f, 11)));

            exp = (int)(levelUpExpBase * Mathf.Pow(1.9f, 11)) + oneExp * (level - 15);
        }
        
        return exp;
    }
    
    public override  int Level
    {
        get 
        {
            // Searches up from level 1 for the first level whose total is above Exp. With a base
            // of 1000 and Exp 450, TotalExp(4) = 1000 is above 450, so the result is level 3.
            // Because ExpReflesh caps Exp, the search ends by level 99.
            int level = 1;
            ExpReflesh();
            while (true)
            {
                if (TotalExp(level + 1) > Exp)
                {
                    break;
                }
                level++;
            }
            return Mathf.Min(level, 99);
        }
    }

    public int NextExp
    {
        get 
        {
            // At the cap there is no next level. Otherwise this is the experience still needed:
            // 1000 − 450 = 550 in the example above.
            if (Level >= 99)
            {
                return 0;
            }
            return TotalExp(Level + 1) - Exp;
        }
    }

    public int[] MaxMPHosei
    {
        get
        {
            // When the skill check passes, returns a new array with each slot doubled, so 5
            // becomes 10. Otherwise returns the MaxMP array itself, so writing to the result
            // changes MaxMP.
            if (SkillManager.IsDoubleMP(this))
            {
                int[] ret = new int[6];
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = MaxMP[i] * 2;
                }
                return ret;
            }
            return MaxMP;
        }
    }

    public Weapon AttackWeapon;
    public Shield Shield;
    public Armor Armor;
    public Helmet Helmet;
    /// <summary>
    /// Selects which equipment slot CursedPower and CursedEquip read while Condition is のろい.
    /// </summary>
    public ItemKind CursedItem;

    public override int StrHosei
    {
        get
        {
            // The base value gains 5 from the stat's own skill and 3 from IsUpAll, and both can
            // apply: str 10 with both becomes 18. Each stat getter below works the same way, and a
            // null SkillManager leaves the base value unchanged.
            int str = this.str;
            if (SkillManager != null && SkillManager.IsUpStr(this))
            {
                str += 5;
            }
            if (SkillManager != null && SkillManager.IsUpAll(this))
            {
                str += 3;
            }

            return str;
        }
    }
    public override int VitHosei
    {
        get
        {
            int vit = this.vit;
            if (SkillManager != null && SkillManager.IsUpVit(this))
            {
                vit += 5;
            }
            if (SkillManager != null && SkillManager.IsUpAll(this))
            {
                vit += 3;
            }

            return vit;
        }
    }
    public override int AgiHosei
    {
        get
        {
            int agi = this.agi;
            if (SkillManager != null && SkillManager.IsUpAgi(this))
            {
                agi += 5;
            }
            if (SkillManager != null && SkillManager.IsUpAll(this))
            {
                agi += 3;
            }

            return agi;
        }
    }
    public override int IqHosei
    {
        get
        {
            int iq = this.iq;
            if (SkillManager != null && SkillManager.IsUpIq(this))
            {
                iq += 5;
            }
            if (SkillManager != null && SkillManager.IsUpAll(this))
            {
                iq += 3;
            }

            return iq;
        }
    }
    public override int PieHosei
    {
        get
        {
            int pie = this.pie;
            if (SkillManager != null && SkillManager.IsUpPie(this))
            {
                pie += 5;
            }
            if (SkillManager != null && SkillManager.IsUpAll(this))
            {
                pie += 3;
            }

            return pie;
        }
    }
    public override int LucHosei
    {
        get
        {
            int luc = this.luc;
            if (SkillManager != null && SkillManager.IsUpLuc(this))
            {
                luc += 5;
            }
            if (SkillManager != null && SkillManager.IsUpAll(this))
            {
                luc += 3;
            }

            return luc;
        }
    }
    public int CursedPower
    {
        get
        {
            // Nonzero only under Condition.のろい. It is then the Power of the item in the slot
            // CursedItem names; ItemKind.Item and any other kind give 0.
            if(Condition == Condition.のろい)
            {
                switch (CursedItem)
                {
                    case ItemKind.Item:
                        return 0;
                    case ItemKind.Weapon:
                        return AttackWeapon.Power;
                    case ItemKind.Shield:
                        return Shield.Power;
                    case ItemKind.Armor:
                        return Armor.Power;
                    case ItemKind.Helmet:
                        return Helmet.Power;
                    default:
                        return 0;
                }
            }

            return 0;
        }
    }

    public Item CursedEquip
    {
        get
        {
            // Uses CursedPower's slot mapping but returns the item itself. Returns null outside
            // のろい and for kinds that are not equipment.
            if (Condition == Condition.のろい)
            {
                switch (CursedItem)
                {
                    case ItemKind.Item:
                        return null;
                    case ItemKind.Weapon:
                        return AttackWeapon;
                    case ItemKind.Shield:
                        return Shield;
                    case ItemKind.Armor:
                        return Armor;
                    case ItemKind.Helmet:
                        return Helmet;
                    default:
                        return null;
                }
            }

            return null;
        }
    }
    public bool[] MagicList(MagicClass magicClass)
    {
        // Any other MagicClass value falls back to the mage flags, as in the two methods below.
        switch (magicClass)
        {
            case MagicClass.Mage:
                return MageMagic;
            case MagicClass.Priest:
                return PriestMagic;
            case MagicClass.Hero:
                return HeroMagic;
            default:
                return MageMagic;
        }
    }

    public int MagicMasterNum(MagicClass magicClass, int level)
    {
        bool[] magics = null;
        switch (magicClass)
        {
            case MagicClass.Mage:
                magics = MageMagic;
                break;
            case MagicClass.Priest:
                magics = PriestMagic;
                break;
            case MagicClass.Hero:
                magics = HeroMagic;
                break;
            default:
                magics = MageMagic;
                break;
        }

        int masterNum = 0;
        // Counts the set flags among the three for this level, so the result is 0 to 3. With
        // 18-entry arrays, level must be 0 to 5 or the index is out of range.
        if (magics[level * 3])
        {
            masterNum ++;
        }
        if (magics[level * 3 + 1])
        {
            masterNum ++;
        }
        if (magics[level * 3 + 2])
        {
            masterNum ++;
        }

        return masterNum;
    }
    public int MagicMasterNumAll(int level)
    {
        
        // Adds the three class counts, so one level gives 0 to 9.
        return
            MagicMasterNum(MagicClass.Mage, level) +
            MagicMasterNum(MagicClass.Priest, level) +
            MagicMasterNum(MagicClass.Hero, level);
    }

    public bool IsMasterMagic(MagicClass magicClass)
    {
        bool ret = false;
        bool[] magics = null;
        switch (magicClass)
        {
            case MagicClass.Mage:
                magics = MageMagic;
                break;
            case MagicClass.Priest:
                magics = PriestMagic;
                break;
            case MagicClass.Hero:
                magics = HeroMagic;
                break;
            default:
                magics = MageMagic;
                break;
        }

        // Returns true on the first set flag. An array with no flags set gives false.
        for (int i = 0; i < magics.Length; i++)
        {
            if (magics[i])
            {
                ret = true;
                break;
            }
        }
        
        return ret;
    }



    public bool IsActiveInTimeStop { get; set; } = false;
    
    public bool IsCutBreathDamage
    {
        get
        {
            // A passing SkillManager guard returns true at once. Otherwise any equipped Shield,
            // Armor or Helmet with the flag is enough, and empty slots are skipped.
            if (SkillManager.IsGuardBreath(this)) return true;
            bool ret = false;
            if (Shield != null)
            {
                ret = ret || Shield.IsCutBreathDamage;
            }

            if (Armor != null)
            {
                ret = ret || Armor.IsCutBreathDamage;
            }

            if (Helmet != null)
            {
                ret = ret || Helmet.IsCutBreathDamage;
            }
            return ret;
        }
    }

    public bool IsCutMagicDamage
    {
        get
        {
            // Follows IsCutBreathDamage's rule, using the magic guard check and the magic flags.
            if (SkillManager.IsGuardMagic(this)) return true;
            bool ret = false;
            if (Shield != null)
            {
                ret = ret || Shield.IsCutMagicDamage;
            }

            if (Armor != null)
            {
                ret = ret || Armor.IsCutMagicDamage;
            }

            if (Helmet != null)
            {
                ret = ret || Helmet.IsCutMagicDamage;
            }
            return ret;
        }
    }

    /// <summary>
    /// IsDefense and IsMamonoyobi are cleared every turn and every battle. IsUsedOnsoku is cleared
    /// only at battle reset, where MeisouNum is also set back to 1.
    /// </summary>
    public bool IsDefense { get; set; } = false;
    public bool IsMamonoyobi { get; set; } = false;
    public bool IsUsedOnsoku { get; set; } = false;
    public int MeisouNum { get; set; }
    


    public bool IsGuardCondition(Condition condition)
    {
        bool ret = false;
        if (Shield != null)
        {
            // Any equipped piece that lists the condition in GuardConditons guards against it.
            ret = ret || Shield.GuardConditons.Contains(condition);
        }
        if (Armor != null)
        {
            ret = ret || Armor.GuardConditons.Contains(condition);
        }
        if (Helmet != null)
        {
            ret = ret || Helmet.GuardConditons.Contains(condition);
        }
        // The skill adds a guard for ちんもく only. IsGuardSilent is still called whatever condition
        // is passed in.
        if (SkillManager.IsGuardSilent(this) && condition == Condition.ちんもく)
        {
            ret = true;
        }
        return ret;
    }

    public bool IsHealing
    {
        get
        {
            if (Armor == null) return false;
            return Armor.IsHealing;
        }
    }

    public bool IsGuardDrain
    {
        get
        {
            // No SkillManager check applies here; only the equipment flags count.
            bool ret = false;
            if (Shield != null)
            {
                ret = ret || Shield.IsGuardDrain;
            }

            if (Armor != null)
            {
                ret = ret || Armor.IsGuardDrain;
            }

            if (Helmet != null)
            {
                ret = ret || Helmet.IsGuardDrain;
            }
            return ret;
        }
    }

    public bool IsSensei
    {
        get
        {
            // An empty weapon slot gives false. IsSenseiMagic below uses the same rule for the
            // armor.
            if (AttackWeapon == null) return false;
            return AttackWeapon.IsSensei;
        }
    }
    public bool IsSenseiMagic
    {
        get
        {
            if (Armor == null) return false;
            return Armor.IsSensei;
        }
    }

    //個別計算
    public override int Attack
    {
        get
        {
            // Adds weapon Power and the class atkHosei to STR, then two per BuffRank step of the
            // turn and battle attack buffs, with a minimum of 1. For example, STR 10, Power 5,
            // atkHosei 2 and a BuffRank of 1 give 19.
            int attack = 0;
            if (AttackWeapon != null)
            {
                attack = AttackWeapon.Power;
            }
            int str = STR + attack;
            int buffTurn = atkBuffTurn + atkBuffBattle;
            str += ClassParameter.atkHosei;

            return Mathf.Max(1, str + BuffRank(buffTurn) * 2);
        }
    }

    public override int Defense
    {
        get
        {
            // Sums the Power of Shield, Armor and Helmet, with empty slots counting 0, then adds
            // two per BuffRank step of the defense buffs, with a minimum of 0. No stat enters this
            // value.
            int defense_shield = 0;
            int defense_armer = 0;
            int defense_helmet = 0;
            if (Shield != null)
            {
                defense_shield = Shield.Power;
            }
            if (Armor != null)
            {
                defense_armer = Armor.Power;
            }
            if (Helmet != null)
            {
                defense_helmet = Helmet.Power;
            }

            int defense = defense_shield + defense_armer + defense_helmet;
            int equipHosei = 0;
            int buffTurn = defBuffTurn + defBuffBattle + equipHosei;
            return Mathf.Max(0, defense + BuffRank(buffTurn) * 2);
        }
    }

    public override void ResetBuffBattle()
    {
        // The base reset runs first, then the per-battle flags declared in this class are cleared.
        base.ResetBuffBattle();
        BreathGurad = false;
        IsActiveInTimeStop = false;
        IsDefense = false;
        IsMamonoyobi = false;
        IsUsedOnsoku = false;
        MeisouNum = 1;
    }

    public override void ResetBuffTurn()
    {
        // Clears only the per-turn flags. IsActiveInTimeStop, IsUsedOnsoku, BreathGurad and
        // MeisouNum carry over between turns.
        base.ResetBuffTurn();
        IsDefense = false;
        IsMamonoyobi = false;
    }

    public void ResetManager()
    {
        // Clearing every cached lookup makes the next reads find the scene manager again and use
        // the tables for the current Race and ClassJob.
        initParameterManager = null;
        raceCommand = null;
        raceParameter = null;
        classCommand = null;
        classParameter = null;
    }

    //クラスの特定フィールドをコピー
    public virtual void CopyTo(BattleParameterBase dest)
    {
        // SkillManager, the equipment and the Skill entries are shared by reference. dest keeps
        // its own list and array instances, which are overwritten in place.
        dest.SkillManager = SkillManager;
        dest.ClassJob = ClassJob;
        dest.Race = Race;
        dest.Skills.Clear();
        for (int i = 0; i < Skills.Count; i++)
        {
            dest.Skills.Add(Skills[i]);
        }
        dest.SkillsKeisho.Clear();
        for (int i = 0; i < SkillsKeisho.Count; i++)
        {
            dest.SkillsKeisho.Add(SkillsKeisho[i]);
        }

        dest.MaxHP = MaxHP;
        dest.HP = HP;
        dest.Condition = Condition;
        // Loops over this MP's length, so dest's arrays must be at least as long. dest.MaxMP is
        // raised to MP when MP is higher: MP 7 with MaxMP 5 gives a dest MaxMP of 7.
        for (int i = 0; i < MP.Length; i++)
        {
            dest.MP[i] = MP[i];
            dest.MaxMP[i] = MP[i] < MaxMP[i] ? MaxMP[i] : MP[i];
        }

        // MageMagic's length bounds all three copies, so the other arrays on both sides must be at
        // least that long.
        for (int i = 0; i < MageMagic.Length; i++)
        {
            dest.MageMagic[i] = MageMagic[i];
            dest.PriestMagic[i] = PriestMagic[i];
            dest.HeroMagic[i] = HeroMagic[i];
        }

        dest.str = str;
        dest.iq = iq;
        dest.pie = pie;
        dest.vit = vit;
        dest.agi = agi;
        dest.luc = luc;
        dest.Exp = Exp;
        dest.ExpDrain = ExpDrain;
        dest.AttackWeapon = AttackWeapon;
        dest.Shield = Shield;
        dest.Armor = Armor;
        dest.Helmet = Helmet;
        dest.CursedItem = CursedItem;

        // Runs after the copy so dest starts without buffs. ResetManager then drops caches that
        // may belong to dest's earlier Race or ClassJob.
        dest.ResetBuff();
        dest.ResetManager();
    }
}
