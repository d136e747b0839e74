/*
 * Defines enemy data in two layers. EnemyParameterBase extends ParameterBase with a stored level,
 * a defense value, an EnemyType and an AutoHeal value, and looks up float factors per MagicType or
 * Condition from fixed tables keyed by EnemyType. Enemy is a ScriptableObject asset that bundles
 * those parameters with display data, EnemyAction entries, money and drop items. Enemy.Clone
 * builds a runtime copy through EnemyParameterBase.CopyTo, so the copy's HP and condition can
 * change without altering the asset's Data. Level feeds the inherited BuffRank, so every buff on
 * an enemy scales with its level, and experience and drop odds both depend on
 * GameManager.IsEasyMode.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so an Enemy asset can hold it inline as its Data field, together with the public
/// fields inherited from ParameterBase.
/// </summary>
[System.Serializable]
public class EnemyParameterBase : ParameterBase {
    /// <summary>
    /// Backing value for the Level override. The inherited BuffRank reads Level, so raising this
    /// widens every buff and debuff step on this enemy.
    /// </summary>
    public int level;
    /// <summary>
    /// Min(1) only limits the value entered in the inspector; Defense still floors its own result
    /// at 0 after debuffs.
    /// </summary>
    [Min(1)]
    public int defense;
    /// <summary>
    /// Selects the table row used by MagicResistance and ConditionResistance; an EnemyType not
    /// named in a switch falls back to 1.
    /// </summary>
    public EnemyType EnemyType;
    /// <summary>
    /// Carried to copies by CopyTo.
    /// </summary>
    public int AutoHeal;

    /// <summary>
    /// Returns the serialized level instead of the base class's fixed 1, which is what makes buff
    /// sizes level-dependent for enemies.
    /// </summary>
    public override int Level
    {
        get
        {
            return level;
        }
    }

    /// <summary>
    /// The base Defense is always 0. This version adds a buff term to the stored defense and floors
    /// the sum at 0 rather than 1, so a heavy debuff can leave an enemy with no defense at all.
    /// </summary>
    public override int Defense
    {
        get
        {
            int defense = this.defense;
            int defBuff = 0;
            // The rank is the turn and battle counters summed; BuffRank clamps it to -2..2 before
            // converting. Example: level 6 with defBuffTurn 1 and defBuffBattle 1 gives rank 2,
            // BuffRank returns 12, so defense 8 becomes 8 + 24 = 32.
            int defBuffRank = defBuffTurn + defBuffBattle + defBuff;
            // The buff step is doubled, as in Attack. At level 6 with rank -2 the step is -6,
            // doubled to -12, so defense 8 gives -4 and Mathf.Max returns 0.
            return Mathf.Max(0, defense + BuffRank(defBuffRank) * 2);
        }
    }

    /// <summary>
    /// Copies stats, HP, condition, type, level, experience and AutoHeal into an existing instance.
    /// Buff counters and the Back flag are not copied, so dest keeps its own, and a newly
    /// constructed dest has them all at 0.
    /// </summary>
    public virtual void CopyTo(EnemyParameterBase dest)
    {
        // MaxHP must come before HP: the HP setter clamps to dest's current MaxHP, which is 1 on a
        // new instance, so copying HP first would cut it to 1.
        dest.MaxHP = MaxHP;
        // If the copied HP is 0 the setter already gives dest Condition.し; the next line then
        // overwrites the condition with the source's value.
        dest.HP = HP;
        // Goes through the Condition setter, so copying Condition.し also forces dest's HP to 0.
        dest.Condition = Condition;
        dest.defense = defense;
        dest.EnemyType = EnemyType;
        dest.str = str;
        dest.iq = iq;
        dest.pie = pie;
        dest.vit = vit;
        dest.agi = agi;
        dest.luc = luc;
        // Reads the Level property rather than the field, so a subclass override of Level decides
        // the copied value.
        dest.level = Level;
        dest.Exp = Exp;
        dest.AutoHeal = AutoHeal;
    }

    /// <summary>
    /// The base reset clears every battle counter first, and only then is the enemy-specific
    /// starting value applied; in the reverse order the -1 would be wiped.
    /// </summary>
    public override void ResetBuffBattle()
    {
        base.ResetBuffBattle();
        // Each reset leaves an enemy one LUC rank down. Example: level 10, luc 5, lucBuffTurn 0:
        // BuffRank(-1) returns -(int)(10 * 0.5) = -5, so LUC is Mathf.Max(1, 0) = 1. A turn buff
        // of +1 brings the rank back to 0.
        lucBuffBattle = -1;
    }

    /// <summary>
    /// Returns a factor for a MagicType against this enemy's EnemyType, read from fixed tables
    /// whose values are 0, 0.5, 1 and 2. The parameter shares its type's name, so MagicType.メラ and
    /// the like resolve to enum members while the bare name is the argument.
    /// </summary>
    public override float MagicResistance(MagicType MagicType)
    {
        // Stays 1 for any MagicType other than the five tested below and for any EnemyType a
        // switch does not list.
        float resistance = 1;
        // Each branch is one table column. In all five, メタル gets 0, ボス gets 0.5 and マーサ gets 1.
        if (MagicType == MagicType.メラ)
        {
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 1;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    // In the メラ column this is the only entry besides メタル and ボス that differs from
                    // 1.
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 1;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 1;
                    break;
                case EnemyType.こおり:
                    resistance = 1;
                    break;
                case EnemyType.かみなり:
                    resistance = 1;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0.5f;
                    break;
                case EnemyType.マーサ:
                    resistance = 1;
                    break;
            }
        }
        else if (MagicType == MagicType.ほのお)
        {
            // In the ほのお column, しょくぶつ, こんちゅう, アンデッド and こおり get 2, and すいせい, あくま, ドラゴン, ほのお and
            // ボス get 0.5. Example: an enemy of EnemyType こおり returns 2 for MagicType.ほのお.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 1;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 2;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 2;
                    break;
                case EnemyType.アンデッド:
                    resistance = 2;
                    break;
                case EnemyType.すいせい:
                    resistance = 0.5f;
                    break;
                case EnemyType.あくま:
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 0.5f;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 0.5f;
                    break;
                case EnemyType.こおり:
                    resistance = 2;
                    break;
                case EnemyType.かみなり:
                    resistance = 1;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0.5f;
                    break;
                case EnemyType.マーサ:
                    resistance = 1;
                    break;
            }
        }
        else if (MagicType == MagicType.こおり)
        {
            // In the こおり column, スライム, しょくぶつ, こんちゅう, ドラゴン and ほのお get 2, and あくま, こおり and ボス get
            // 0.5.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 2;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 1;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 2;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 2;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 2;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 2;
                    break;
                case EnemyType.こおり:
                    resistance = 0.5f;
                    break;
                case EnemyType.かみなり:
                    resistance = 1;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0.5f;
                    break;
                case EnemyType.マーサ:
                    resistance = 1;
                    break;
            }
        }
        else if (MagicType == MagicType.かみなり)
        {
            // In the かみなり column, すいせい and ひこう get 2, and あくま, かみなり and ボス get 0.5.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 1;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 2;
                    break;
                case EnemyType.あくま:
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 1;
                    break;
                case EnemyType.ひこう:
                    resistance = 2;
                    break;
                case EnemyType.ほのお:
                    resistance = 1;
                    break;
                case EnemyType.こおり:
                    resistance = 1;
                    break;
                case EnemyType.かみなり:
                    resistance = 0.5f;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0.5f;
                    break;
                case EnemyType.マーサ:
                    resistance = 1;
                    break;
            }
        }
        else if (MagicType == MagicType.せい)
        {
            // In the せい column, アンデッド and あくま get 2; あくま, which gets 0.5 in the other four
            // columns, is reversed here.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 1;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 2;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 2;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 1;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 1;
                    break;
                case EnemyType.こおり:
                    resistance = 1;
                    break;
                case EnemyType.かみなり:
                    resistance = 1;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0.5f;
                    break;
                case EnemyType.マーサ:
                    resistance = 1;
                    break;
            }
        }
        return resistance;
    }

    /// <summary>
    /// Same layout as MagicResistance, keyed by Condition. The parameter named Condition hides the
    /// inherited Condition property here, so every test compares the argument, not this enemy's
    /// current condition.
    /// </summary>
    public override float ConditionResistance(Condition Condition)
    {
        // Stays 1 for any Condition beyond the nine tested and for any unlisted EnemyType.
        float resistance = 1;
        // In all nine branches メタル and ボス get 0, including Condition.ふつう, whose column is
        // otherwise all 1.
        if (Condition == Condition.ふつう)
        {
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 1;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 1;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 1;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 1;
                    break;
                case EnemyType.こおり:
                    resistance = 1;
                    break;
                case EnemyType.かみなり:
                    resistance = 1;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 1;
                    break;
            }
        }
        else if (Condition == Condition.まひ)
        {
            // In the まひ column, まじゅう and ひこう get 2, かみなり gets 0, and ぶっしつ, あくま, ドラゴン, ほのお and こおり
            // get 0.5.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 2;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 0.5f;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 0.5f;
                    break;
                case EnemyType.ひこう:
                    resistance = 2;
                    break;
                case EnemyType.ほのお:
                    resistance = 0.5f;
                    break;
                case EnemyType.こおり:
                    resistance = 0.5f;
                    break;
                case EnemyType.かみなり:
                    resistance = 0;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 1;
                    break;
            }
        }
        else if (Condition == Condition.どく)
        {
            // In the どく column, まじゅう, ひとがた and マーサ get 2, and ぶっしつ, アンデッド, あくま, ドラゴン, ほのお, こおり and
            // かみなり get 0.5.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 2;
                    break;
                case EnemyType.ひとがた:
                    resistance = 2;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 0.5f;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 0.5f;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 0.5f;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 0.5f;
                    break;
                case EnemyType.こおり:
                    resistance = 0.5f;
                    break;
                case EnemyType.かみなり:
                    resistance = 0.5f;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 2;
                    break;
            }
        }
        else if (Condition == Condition.ねむり)
        {
            // In the ねむり column, ぶっしつ, ほのお, こおり and かみなり also get 0, まじゅう gets 2, and しょくぶつ,
            // アンデッド, あくま and ひこう get 0.5. Example: EnemyType ほのお returns 0 for Condition.ねむり.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 2;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 0;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 0.5f;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 0.5f;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 1;
                    break;
                case EnemyType.ひこう:
                    resistance = 0.5f;
                    break;
                case EnemyType.ほのお:
                    resistance = 0;
                    break;
                case EnemyType.こおり:
                    resistance = 0;
                    break;
                case EnemyType.かみなり:
                    resistance = 0;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 1;
                    break;
            }
        }
        else if (Condition == Condition.せきか)
        {
            // In the せきか column, マーサ joins ぶっしつ, ほのお, こおり and かみなり at 0, and あくま and ドラゴン get 0.5.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 0;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 0.5f;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 0;
                    break;
                case EnemyType.こおり:
                    resistance = 0;
                    break;
                case EnemyType.かみなり:
                    resistance = 0;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 0;
                    break;
            }
        }
        else if (Condition == Condition.ちんもく)
        {
            // In the ちんもく column, ひとがた and マーサ get 2, and ぶっしつ, ドラゴン, ほのお, こおり and かみなり get 0.5.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 2;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 0.5f;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 1;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 0.5f;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 0.5f;
                    break;
                case EnemyType.こおり:
                    resistance = 0.5f;
                    break;
                case EnemyType.かみなり:
                    resistance = 0.5f;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 2;
                    break;
            }
        }
        else if (Condition == Condition.くらやみ)
        {
            // In the くらやみ column, ひとがた and マーサ get 2, and ぶっしつ, しょくぶつ, ドラゴン, ひこう, ほのお, こおり and
            // かみなり get 0.5.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 2;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 0.5f;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 0.5f;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 1;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 0.5f;
                    break;
                case EnemyType.ひこう:
                    resistance = 0.5f;
                    break;
                case EnemyType.ほのお:
                    resistance = 0.5f;
                    break;
                case EnemyType.こおり:
                    resistance = 0.5f;
                    break;
                case EnemyType.かみなり:
                    resistance = 0.5f;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 2;
                    break;
            }
        }
        else if (Condition == Condition.のろい)
        {
            // In the のろい column only メタル, ボス and マーサ differ from 1, all at 0.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 1;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 1;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 1;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 1;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 1;
                    break;
                case EnemyType.こおり:
                    resistance = 1;
                    break;
                case EnemyType.かみなり:
                    resistance = 1;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 0;
                    break;
            }
        }
        else if (Condition == Condition.し)
        {
            // In the し column, アンデッド and マーサ join メタル and ボス at 0, and ぶっしつ, あくま, ほのお, こおり and
            // かみなり get 0.5.
            switch (EnemyType)
            {
                case EnemyType.スライム:
                    resistance = 1;
                    break;
                case EnemyType.まじゅう:
                    resistance = 1;
                    break;
                case EnemyType.ひとがた:
                    resistance = 1;
                    break;
                case EnemyType.ぶっしつ:
                    resistance = 0.5f;
                    break;
                case EnemyType.しょくぶつ:
                    resistance = 1;
                    break;
                case EnemyType.こんちゅう:
                    resistance = 1;
                    break;
                case EnemyType.アンデッド:
                    resistance = 0;
                    break;
                case EnemyType.すいせい:
                    resistance = 1;
                    break;
                case EnemyType.あくま:
                    resistance = 0.5f;
                    break;
                case EnemyType.ドラゴン:
                    resistance = 1;
                    break;
                case EnemyType.ひこう:
                    resistance = 1;
                    break;
                case EnemyType.ほのお:
                    resistance = 0.5f;
                    break;
                case EnemyType.こおり:
                    resistance = 0.5f;
                    break;
                case EnemyType.かみなり:
                    resistance = 0.5f;
                    break;
                case EnemyType.メタル:
                    resistance = 0;
                    break;
                case EnemyType.ボス:
                    resistance = 0;
                    break;
                case EnemyType.マーサ:
                    resistance = 0;
                    break;
            }
        }
        return resistance;
    }

}

/// <summary>
/// Asset type created from Unity's Create menu. One asset holds an enemy's stats in Data plus its
/// name key, sprite, actions, money and drops; Clone returns a copy whose Data is separate from the
/// asset's.
/// </summary>
[CreateAssetMenu(menuName = "Enemy/Enemy")]
public class Enemy : ScriptableObject {
    /// <summary>
    /// Initialized so a newly created instance, as in Clone, already has a list to add to.
    /// </summary>
    public List<EnemyAction> Action = new List<EnemyAction>();
    /// <summary>
    /// Resolved through Localize from NameKey with Local.OTHER on every read, so a change to
    /// NameKey shows at once.
    /// </summary>
    public string Name {
        get {
            return Localize.Get(NameKey, Local.OTHER);
        }
    }
    /// <summary>
    /// Doubles Data.Exp in easy mode and reads the mode on each call. Example: Exp 15 yields 30 in
    /// easy mode and 15 otherwise.
    /// </summary>
    public int GetExp {
        get {
            if (GameManager.IsEasyMode) {
                return Data.Exp * 2;
            }
            return Data.Exp;
        }
    }
    public string NameKey;
    public Sprite Sprite;
    public bool IsFlip;
    public Item DropItemRare;
    public Item DropItemSuperRare;
    /// <summary>
    /// Eight slots by default. GetItem picks among all slots with equal chance, so a slot left
    /// unset is a possible result.
    /// </summary>
    public Item[] DropItemList = new Item[8];
    public float hpPos = -1.125f;
    public int Money;
    /// <summary>
    /// Per-enemy stats; Clone copies them into a new EnemyParameterBase instead of sharing this
    /// one.
    /// </summary>
    public EnemyParameterBase Data;
    /// <summary>
    /// When set, GetItem drops half of the ordinary results; rare and super-rare drops are
    /// unaffected.
    /// </summary>
    public bool IsDropRateLow = false;

    /// <summary>
    /// Rolls one drop. The roll space is 128 normally and 64 in easy mode, and only its lowest
    /// values select special drops, so easy mode doubles both special chances. Normal: super rare
    /// 1/128, rare 4/128, ordinary 123/128. Easy: 1/64, 4/64, 59/64. Can return null.
    /// </summary>
    public Item GetItem()
    {
        int range;
        if (GameManager.IsEasyMode)
        {
            range = 64;
        }
        else
        {
            range = 128;
        }
        // Unity's integer Random.Range excludes its upper bound, so v runs from 0 to range - 1.
        int v = UnityEngine.Random.Range(0, range);
        if (v == 0)
        {
            return DropItemSuperRare;
        }
        else if (v <= 4)
        {
            // Reached for v from 1 to 4, four values of the range.
            return DropItemRare;
        }
        else
        {
            // Every slot is equally likely whether or not it holds an item; the roll needs at
            // least one slot to index.
            int index = UnityEngine.Random.Range(0, DropItemList.Length);
            Item item = DropItemList[index];
            // The slot is chosen before the coin flip, so both draws are consumed either way.
            // Example: in normal mode with IsDropRateLow set, the ordinary branch yields its slot
            // 123/256 of the time, about 48%.
            if (IsDropRateLow && UnityEngine.Random.Range(0, 2) == 0)
            {
                return null;
            }
            return item;
        }
    }

    /// <summary>
    /// Returns a new Enemy whose Data is its own EnemyParameterBase, so HP and condition changes on
    /// the copy leave this object's Data as it was. The Action list and drop array are new
    /// containers holding the same entries as this one.
    /// </summary>
    public virtual Enemy Clone()
    {
        // CreateInstance runs field initializers, so n starts with an empty Action list and an
        // eight-slot DropItemList, both refilled or replaced below.
        Enemy n = ScriptableObject.CreateInstance<Enemy>();
        n.Data = new EnemyParameterBase();
        // CopyTo carries no buff counters, so the clone's buffs start at 0 whatever this Data
        // currently holds.
        Data.CopyTo(n.Data);
        n.NameKey = NameKey;
        n.Sprite = Sprite;
        n.IsFlip = IsFlip;
        n.Money = Money;
        n.IsDropRateLow = IsDropRateLow;

        n.Action.Clear();
        for (int i = 0; i < Action.Count; i++)
        {
            n.Action.Add(Action[i]);
        }

        // Copies by index into a new array sized to match this list.
        n.DropItemList = new Item[DropItemList.Length];
        for (int i = 0; i < DropItemList.Length; i++)
        {
            n.DropItemList[i] = DropItemList[i];
        }
        n.DropItemRare = DropItemRare;
        n.DropItemSuperRare = DropItemSuperRare;
        n.hpPos = hpPos;


        return n;
    }
}
