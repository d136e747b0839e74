/*
 * Holds a combatant's base stats, HP, condition and a turn and battle buff counter per stat, plus
 * virtual hooks that EnemyParameterBase overrides. Each derived stat such as STR adds a
 * level-scaled bonus from BuffRank to its Hosei value and floors the result at 1. HP and Condition
 * are coupled through their setters: HP reaching 0 sets Condition.し, and setting Condition.し
 * forces HP to 0.
 */
using UnityEngine;

[System.Serializable]
public class ParameterBase {
    public Condition Condition
    {
        get
        {
            return condition;
        }
        // Setting し on a living target zeroes HP; the HP setter then sets し again, but HP is
        // already 0, so the calls stop there. Other conditions never restore HP.
        set
        {
            if (value == Condition.し && HP != 0)
            {
                HP = 0;
            }
            condition = value;
        }
    }
    /// <summary>
    /// Defaults to 1, the same as MaxHP's default, so a new instance is neither dead nor above its
    /// maximum.
    /// </summary>
    [SerializeField]
    private int hp = 1;
    [SerializeField]
    private Condition condition;
    public int MaxHP = 1;
    [Min(1)]
    public int str = 1;
    [Min(1)]
    public int vit = 1;
    [Min(1)]
    public int agi = 1;
    [Min(1)]
    public int iq = 1;
    [Min(1)]
    public int pie = 1;
    [Min(1)]
    public int luc = 1;

    [Min(0)]
    public int Exp;

    /// <summary>
    /// Turn and battle counters are summed per stat and passed to BuffRank, which clamps the sum to
    /// -2..2.
    /// </summary>
    public int strBuffTurn;
    public int vitBuffTurn;
    public int agiBuffTurn;
    public int iqBuffTurn;
    public int pieBuffTurn;
    public int lucBuffTurn;
    public int atkBuffTurn;
    public int defBuffTurn;

    public int strBuffBattle;
    public int vitBuffBattle;
    public int agiBuffBattle;
    public int iqBuffBattle;
    public int pieBuffBattle;
    public int lucBuffBattle;
    public int atkBuffBattle;
    public int defBuffBattle;

    public virtual int Level
    {
        get
        {
            return 1;
        }
    }

    private bool back = false;
    public virtual bool Back
    {
        get
        {
            return back;
        }
        set
        {
            back = value;
        }
    }

    public virtual bool AttackBack
    {
        get
        {
            return Back;
        }
    }

    public virtual bool DeffenceBack
    {
        get
        {
            return Back;
        }
    }


    public virtual int HP
    {
        get
        {
            return hp;
        }

        // Clamps to 0..MaxHP. Example: with MaxHP 30, setting 45 stores 30 and setting -5 stores 0
        // and marks Condition.し. Raising HP from 0 again does not clear the condition.
        set
        {
            hp = Mathf.Clamp(value, 0, MaxHP);
            if (hp == 0)
            {
                Condition = Condition.し;
            }
        }
    }

    /// <summary>
    /// Only せきか and し count as dead; every other listed condition and any unlisted value return
    /// false.
    /// </summary>
    public virtual bool Dead
    {
        get
        {
            bool isDead = false;
            switch (Condition)
            {
                case Condition.ふつう:
                    isDead = false;
                    break;
                case Condition.どく:
                    isDead = false;
                    break;
                case Condition.まひ:
                    isDead = false;
                    break;
                case Condition.ねむり:
                    isDead = false;
                    break;
                case Condition.せきか:
                    isDead = true;
                    break;
                case Condition.ちんもく:
                    isDead = false;
                    break;
                case Condition.くらやみ:
                    isDead = false;
                    break;
                case Condition.のろい:
                    isDead = false;
                    break;
                case Condition.し:
                    isDead = true;
                    break;
            }
            return isDead;
        }
    }

    /// <summary>
    /// Builds a new array on each read in the fixed order str, vit, agi, iq, pie, luc, so writing
    /// to it changes no field; ParameterListHosei keeps the same order.
    /// </summary>
    public int[] ParameterList
    {
        get
        {
            return new int[]
            {
                str, vit, agi, iq, pie, luc
            };
        }
    }

    public int[] ParameterListHosei
    {
        get
        {
            return new int[]
            {
                StrHosei, VitHosei, AgiHosei, IqHosei, PieHosei, LucHosei
            };
        }
    }

    public virtual int StrHosei
    {
        get
        {
            return str;
        }
    }
    /// <summary>
    /// Example for an enemy at level 4: str 10 with strBuffTurn 1 and strBuffBattle 1 gives rank 2
    /// and a bonus of 8, so STR is 18.
    /// </summary>
    public virtual int STR
    {
        get
        {
            int str = StrHosei;
            int strBuff = strBuffTurn + strBuffBattle;
            return Mathf.Max(1, str + BuffRank(strBuff));
        }
    }

    public virtual int VitHosei
    {
        get
        {
            return vit;
        }
    }
    public virtual int VIT
    {
        get
        {
            int vit = VitHosei;
            int vitBuff = vitBuffTurn + vitBuffBattle;
            return Mathf.Max(1, vit + BuffRank(vitBuff));
        }
    }

    public virtual int AgiHosei
    {
        get
        {
            return agi;
        }
    }
    public virtual int AGI
    {
        get
        {
            int agi = AgiHosei;
            int agiBuff = agiBuffTurn + agiBuffBattle;
            return Mathf.Max(1, agi + BuffRank(agiBuff));
        }
    }

    public virtual int IqHosei
    {
        get
        {
            return iq;
        }
    }
    public virtual int IQ
    {
        get
        {
            int iq = IqHosei;
            int iqBuff = iqBuffTurn + iqBuffBattle;
            return Mathf.Max(1, iq + BuffRank(iqBuff));
        }
    }

    public virtual int PieHosei
    {
        get
        {
            return pie;
        }
    }
    public virtual int PIE
    {
        get
        {
            int pie = PieHosei;
            int pieBuff = pieBuffTurn + pieBuffBattle;
            return Mathf.Max(1, pie + BuffRank(pieBuff));
        }
    }

    public virtual int LucHosei
    {
        get
        {
            return luc;
        }
    }
    public virtual int LUC
    {
        get
        {
            int luc = LucHosei;
            int lucBuff = lucBuffTurn + lucBuffBattle;
            return Mathf.Max(1, luc + BuffRank(lucBuff));
        }
    }

    /// <summary>
    /// Builds on STR, which already includes the str buffs, then adds the atk bonus doubled.
    /// Example at level 4: STR 18 with atk rank -1 gives 18 + (-2 * 2) = 14.
    /// </summary>
    public virtual int Attack
    {
        get
        {
            int str = STR;
            int atkBuff = atkBuffTurn + atkBuffBattle;
            return Mathf.Max(1, str + BuffRank(atkBuff) * 2);
        }
    }

    public virtual int Defense
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Turns a rank into a bonus scaled by Level after clamping to -2..2, so a rank of 5 acts as 2.
    /// The negative side is half the positive: at level 7, -1 gives -(int)3.5 = -3 and -2 gives -7,
    /// while +1 gives 7 and +2 gives 14.
    /// </summary>
    protected int BuffRank(int buffRank)
    {
        buffRank = Mathf.Clamp(buffRank, -2, 2);
        switch (buffRank)
        {
            case -2:
                return -(int)(Level * 1);
            case -1:
                return -(int)(Level * 0.5f);
            case 0:
                return 0;
            case 1:
                return (int)(Level * 1);
            case 2:
                return Level * 2;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Calls the virtual ResetBuffBattle, so an enemy also gets its lucBuffBattle of -1 through
    /// this path.
    /// </summary>
    public virtual void ResetBuff()
    {
        ResetBuffTurn();
        ResetBuffBattle();
    }

    public virtual void ResetBuffTurn()
    {
        strBuffTurn = 0;
        vitBuffTurn = 0;
        agiBuffTurn = 0;
        iqBuffTurn = 0;
        pieBuffTurn = 0;
        lucBuffTurn = 0;

        atkBuffTurn = 0;
        defBuffTurn = 0;

    }


    public virtual void ResetBuffBattle()
    {
        strBuffBattle = 0;
        vitBuffBattle = 0;
        agiBuffBattle = 0;
        iqBuffBattle = 0;
        pieBuffBattle = 0;
        lucBuffBattle = 0;

        atkBuffBattle = 0;
        defBuffBattle = 0;
    }

    /// <summary>
    /// Neutral 1 for every type here; EnemyParameterBase replaces it with its tables.
    /// </summary>
    public virtual float MagicResistance(MagicType MagicType)
    {
        return 1;
    }

    public virtual float ConditionResistance(Condition Condition)
    {
        return 1;
    }
}
