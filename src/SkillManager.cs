/*
 * Holds skill and special-command assets set in the inspector and answers whether a character or
 * the party has a given skill. Checks that take a BattleParameterBase look only in that
 * character's Skills list. Checks that take a party array are true when any non-null, living
 * member has the skill. Three properties return the heroRaceCommand, mamonoyobiCommand and
 * exorcismCommand assets. At Start, every Skill in SkillNumberList receives its list index as
 * SkillNumber.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    [SerializeField]
    private Skill fukkatsu;

    [SerializeField]
    private Skill equipSword;
    [SerializeField]
    private Skill equipAx;
    [SerializeField]
    private Skill equipShield;
    [SerializeField]
    private Skill equipArmor;

    [SerializeField]
    private Skill getTreasure;
    [SerializeField]
    private Skill upRunRate;
    [SerializeField]
    private Skill visibleTrap;
    [SerializeField]
    private Skill openDoor;
    [SerializeField]
    private Skill notSensei;
    [SerializeField]
    private Skill getDoubleItem;
    [SerializeField]
    private Skill allRecoveryMagic;
    [SerializeField]
    private Skill guardSilent;
    [SerializeField]
    private Skill autoMapping;

    [SerializeField]
    private Skill kubikiri;
    [SerializeField]
    private Skill kouretsu;
    [SerializeField]
    private Skill doubleAttack;
    [SerializeField]
    private Skill firstAttack;
    [SerializeField]
    private Skill doubleMP;
    [SerializeField]
    private Skill upStr;
    [SerializeField]
    private Skill upVit;
    [SerializeField]
    private Skill upAgi;
    [SerializeField]
    private Skill upIq;
    [SerializeField]
    private Skill upPie;
    [SerializeField]
    private Skill upLuc;
    [SerializeField]
    private Skill upAll;
    [SerializeField]
    private Skill denkou;
    [SerializeField]
    private SpecialCommand heroRaceCommand;

    [SerializeField]
    private Skill mamonoyobi;
    [SerializeField]
    private SpecialCommand mamonoyobiCommand;

    [SerializeField]
    private Skill specialOrga;
    [SerializeField]
    private Skill specialGolem;
    [SerializeField]
    private Skill specialMetal;
    [SerializeField]
    private Skill specialDemon;
    [SerializeField]
    private Skill guardBreath;
    [SerializeField]
    private Skill guardMagic;

    [SerializeField]
    private Skill exorcism;
    [SerializeField]
    private SpecialCommand exorcismCommand;

    [SerializeField]
    private Skill hpInspect;
    [SerializeField]
    private Skill medicine;

    public List<SpecialCommand> SpecialCommandList = new();



    /// <summary>
    /// The order of this list defines each skill's SkillNumber, so reordering its entries renumbers
    /// the skills.
    /// </summary>
    [SerializeField]
    private List<Skill> SkillNumberList = new List<Skill>();
    public List<Skill> MageMagicSkillList = new List<Skill>();
    public List<Skill> PriestMagicSkillList = new List<Skill>();
    public List<Skill> HeroMagicSkillList = new List<Skill>();

    /// <summary>
    /// Writes SkillNumber into the shared Skill assets, so the numbers are set only once this Start
    /// has run. If a skill appears twice, the later index overwrites the earlier one.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < SkillNumberList.Count; i++)
        {
            SkillNumberList[i].SkillNumber = i;
        }
    }

    /// <summary>
    /// Null slots and dead members are skipped, so a skill held only by a dead member counts as
    /// absent. With no living members the result is false. The scan stops at the first living
    /// holder.
    /// </summary>
    private bool PartyContainsSkill(BattlePlayer[] party, Skill skill)
    {
        bool result = false;
        for (int i = 0; i < party.Length; i++)
        {
            if (party[i] != null && !party[i].BattleParameter.Dead)
            {
                if (party[i].BattleParameter.Skills.Contains(skill))
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    public bool IsFukkatsu(BattleParameterBase battleParameter)
    {
        // List.Contains compares against this exact Skill asset. A different asset with the same
        // name key does not count.
        return battleParameter.Skills.Contains(fukkatsu);
    }
    /// <summary>
    /// Unlike the party-wide checks, the per-character checks do not look at the Dead flag.
    /// </summary>
    public bool IsEnableEqipSword(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(equipSword);
    }
    public bool IsEnableEqipAx(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(equipAx);
    }
    public bool IsEnableEqipShield(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(equipShield);
    }
    public bool IsEnableEqipArmor(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(equipArmor);
    }
    /// <summary>
    /// Party-wide check: true while at least one living member holds getTreasure.
    /// </summary>
    public bool IsHighProbabilityGetTreasure(BattlePlayer[] party)
    {
        return PartyContainsSkill(party, getTreasure);
    }
    public bool IsUpRunRate(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(upRunRate);
    }
    /// <summary>
    /// Party-wide: true only while a living member holds visibleTrap.
    /// </summary>
    public bool IsVisibleTrap(BattlePlayer[] party)
    {
        return PartyContainsSkill(party, visibleTrap);
    }
    public bool IsEnableOpenDoor(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(openDoor);
    }
    /// <summary>
    /// Party-wide: true only while a living member holds notSensei.
    /// </summary>
    public bool IsNotSensei(BattlePlayer[] party)
    {
        return PartyContainsSkill(party, notSensei);
    }
    /// <summary>
    /// Party-wide: true only while a living member holds getDoubleItem.
    /// </summary>
    public bool IsEnableGetDoubleItem(BattlePlayer[] party)
    {
        return PartyContainsSkill(party, getDoubleItem);
    }
    public bool IsAllRecoveryMagic(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(allRecoveryMagic);
    }
    public bool IsGuardSilent(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(guardSilent);
    }
    /// <summary>
    /// Party-wide: true only while a living member holds autoMapping.
    /// </summary>
    public bool IsEnableAutoMapping(BattlePlayer[] party)
    {
        return PartyContainsSkill(party, autoMapping);
    }
    public bool IsEnableKubikiri(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(kubikiri);
    }
    public bool IsEnableAttackFromKouretsu(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(kouretsu);
    }
    public bool IsEnableDoubleAttack(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(doubleAttack);
    }
    public bool IsEnableFirstAttack(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(firstAttack);
    }
    /// <summary>
    /// Checks only the given character's own Skills list.
    /// </summary>
    public bool IsDoubleMP(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(doubleMP);
    }
    public bool IsUpStr(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(upStr);
    }
    public bool IsUpVit(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(upVit);
    }
    public bool IsUpAgi(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(upAgi);
    }
    public bool IsUpIq(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(upIq);
    }
    public bool IsUpPie(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(upPie);
    }
    public bool IsUpLuc(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(upLuc);
    }
    public bool IsUpAll(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(upAll);
    }
    public bool IsDenkou(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(denkou);
    }
    /// <summary>
    /// Returns the serialized asset as is. It is null if none was assigned in the inspector.
    /// </summary>
    public SpecialCommand HeroRaceCommand
    {
        get
        {
            return heroRaceCommand;
        }
    }
    public bool IsMamonoyobi(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(mamonoyobi);
    }
    /// <summary>
    /// Returns the serialized mamonoyobiCommand asset unchanged.
    /// </summary>
    public SpecialCommand MamonoyobiCommand
    {
        get
        {
            return mamonoyobiCommand;
        }
    }
    public bool IsSpecialOrga(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(specialOrga);
    }
    public bool IsSpecialGolem(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(specialGolem);
    }
    public bool IsSpecialMetal(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(specialMetal);
    }
    public bool IsSpecialDemon(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(specialDemon);
    }
    public bool IsGuardBreath(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(guardBreath);
    }
    public bool IsGuardMagic(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(guardMagic);
    }
    public bool IsExorcism(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(exorcism);
    }
    /// <summary>
    /// Returns the serialized exorcismCommand asset unchanged.
    /// </summary>
    public SpecialCommand ExorcismCommand
    {
        get
        {
            return exorcismCommand;
        }
    }
    /// <summary>
    /// Party-wide: true while a living member holds hpInspect. Null and dead slots are ignored.
    /// </summary>
    public bool IsHpInspect(BattlePlayer[] party)
    {
        return PartyContainsSkill(party, hpInspect);
    }
    /// <summary>
    /// Per-character check against the given character's Skills list only.
    /// </summary>
    public bool IsMedicine(BattleParameterBase battleParameter)
    {
        return battleParameter.Skills.Contains(medicine);
    }
}
