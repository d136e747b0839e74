/*
 * Holds one party member's battle parameters and applies the rules that change them outside
 * combat: equipment eligibility, recovery in town or in a dungeon, curse handling, level-up growth
 * and class change. Scene services are found lazily: RPGSceneManager through the GameObject named
 * RPGScene, and PlayerImages through PlayerImageManager, each cached on first use. Level-up and
 * class change both grant skills from the class's SkillList by level and adjust the per-slot MP
 * arrays. ClassChange ends by calling RefleshStatus, removing equipment that is free to remove,
 * and clearing the cached images so the next PlayerImages read reloads them.
 */
using System;
using UnityEngine;

public class BattlePlayer : MonoBehaviour
{
   
    public BattleParameter InitialBattleParameter;
    /// <summary>
    /// Every method in this class reads and writes BattleParameter; InitialBattleParameter is not
    /// touched here.
    /// </summary>
    public BattleParameterBase BattleParameter;
    public string charaName;

    public InputCommand PreInputCommand;

    private RPGSceneManager rpgSceneManager;
    public string CharaName
    {
        get
        {
            return charaName;
        }
        set
        {
            charaName = value;
        }
    }

    public RPGSceneManager RPGSceneManager
    {
        get
        {
            if (rpgSceneManager == null)
            {
                // Found by scene object name once and then cached; a scene without an object named
                // RPGScene makes this throw on first access.
                rpgSceneManager = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();
            }
            return rpgSceneManager;
        }
    }
    private SkillManager SkillManager
    {
        get
        {
            return RPGSceneManager.SkillManager;
        }
    }
    private PlayerImages playerImages;
    public PlayerImages PlayerImages
    {
        get
        {
            // Lazy load. ClassChange sets playerImages to null so that the next read here rebuilds
            // the images for the new class.
            if (playerImages == null)
            {
                RefleshPlayerImages();
            }
            return playerImages;
        }
    }
    public void RefleshPlayerImages()
    {
        PlayerImageManager playerImageManager = GameObject.Find("PlayerImageManager").GetComponent<PlayerImageManager>();
        playerImages = playerImageManager.PlayerImagesSet(this);
    }

    public void Init()
    {
        // Writes the getter's result back into the field, so a character whose ClassJob is 王 keeps
        // isMainCharacter true even after a later class change.
        IsMainCharacter = IsMainCharacter;
        // Inclusive of Level, so a level-3 character is given the existing, non-null SkillList
        // entries 0 through 3; entries already in Skills are not added again.
        for(int i=0; i<=BattleParameter.Level; i++)
        {
            Skill s = null;
            if (BattleParameter.ClassParameter.SkillList.Count > i)
            {
                s = BattleParameter.ClassParameter.SkillList[i];
            }
            if (s != null && !BattleParameter.Skills.Contains(s))
            {
                BattleParameter.Skills.Add(s);
            }
        }
        // Only caps the values at 999 and never raises them; MaxHP is capped before HP.
        BattleParameter.MaxHP = Mathf.Min(BattleParameter.MaxHP, 999);
        BattleParameter.HP = Mathf.Min(BattleParameter.HP, 999);
    }

    public int ImageNumber = -1;


    public bool isMainCharacter = false;
    public bool IsMainCharacter
    {
        // True for class 王 whatever the field holds, so setting the property to false does not
        // clear main status for that class.
        get { return BattleParameter.ClassJob == ClassJob.王 || isMainCharacter; }
        set
        {
            isMainCharacter = value;
        }
    }

    public bool IsSecondCharacter = false;
    public bool IsThirdCharacter = false;

    /// <summary>
    /// そのアイテムが装備可能か調べます
    /// </summary>
    /// <param name="item">アイテム</param>
    public bool IsEnableEquip(Item item)
    {
        // Compares exact runtime types, so only items whose type is exactly NormalItem are
        // rejected here.
        if (item.GetType() == typeof(NormalItem))
        {
            return false;
        }
        bool isEnableEquip = item.EquipClass.Contains(BattleParameter.ClassJob);

        // 戦士用の装備の場合特別装備の確認を行う
        if (item.EquipClass.Contains(ClassJob.せんし))
        {
            switch (item.ItemKind)
            {
                case ItemKind.Weapon:
                    if (((Weapon)item).WeaponKind == WeaponKind.Sword)
                    {
                        isEnableEquip |= RPGSceneManager.SkillManager.IsEnableEqipSword(BattleParameter);
                    }
                    else if (((Weapon)item).WeaponKind == WeaponKind.Ax)
                    {
                        isEnableEquip |= RPGSceneManager.SkillManager.IsEnableEqipAx(BattleParameter);
                    }
                    break;
                case ItemKind.Armor:
                    isEnableEquip |= RPGSceneManager.SkillManager.IsEnableEqipArmor(BattleParameter);
                    break;
                case ItemKind.Shield:
                    isEnableEquip |= RPGSceneManager.SkillManager.IsEnableEqipShield(BattleParameter);
                    break;
            }
        }

        return isEnableEquip;
    }

    public bool IsEnableChangeClass(ClassJob classJob)
    {
        // Looks up the target class's parameters by the enum's integer value and lets that class
        // decide whether this character qualifies.
        return BattleParameter.InitParameterManager.ClassParameters[(int)classJob].EnableChangeClass(BattleParameter);
    }

    public string ReturnTown()
    {
        string result = "";
        // Refills each MP slot to MaxMPHosei; the loop is bounded by MaxMPHosei's length, so MP
        // must have at least that many slots.
        for (int i = 0; i < BattleParameter.MaxMPHosei.Length; i++)
        {
            BattleParameter.MP[i] = BattleParameter.MaxMPHosei[i];
        }

        // Returns a message only when a dead member is revived; every other path returns an empty
        // string. A dead member without the revive check stays dead with HP unchanged.
        if (BattleParameter.Condition == Condition.し)
        {
            if (SkillManager.IsFukkatsu(BattleParameter))
            {
                // 蘇生効果のある魔法を覚えていて、まだ未使用の場合死んでいてもいきなり蘇生します
                result += Localize.Get("TOWN_MESSAGE8", Local.OTHER).Replace("{name}", charaName);
                BattleParameter.HP = BattleParameter.MaxHP;
                // CursedItem equal to ItemKind.Item means no slot is cursed, so the revived member
                // returns as normal. Otherwise the curse is restored along with life.
                if (BattleParameter.CursedItem != ItemKind.Item)
                {
                    BattleParameter.Condition = Condition.のろい;
                }
                else
                {
                    BattleParameter.Condition = Condition.ふつう;
                }
            }
        }
        else if (BattleParameter.Condition == Condition.どく || BattleParameter.Condition == Condition.のろい)
        {
            // Poisoned or cursed members are healed but keep their condition, as do petrified
            // members in the next branch.
            BattleParameter.HP = BattleParameter.MaxHP;
        }
        else if (BattleParameter.Condition == Condition.せきか)
        {
            BattleParameter.HP = BattleParameter.MaxHP;
        }
        else
        {
            BattleParameter.HP = BattleParameter.MaxHP;
            BattleParameter.Condition = Condition.ふつう;
        }

        return result;
    }
    
    /// <summary>
    /// Same as ReturnTown without the revival: MP is always refilled, but members in Condition.せきか
    /// or Condition.し get no HP and keep their condition.
    /// </summary>
    public void CureInDungeon()
    {
        for (int i = 0; i < BattleParameter.MaxMPHosei.Length; i++)
        {
            BattleParameter.MP[i] = BattleParameter.MaxMPHosei[i];
        }

        if (BattleParameter.Condition == Condition.どく || BattleParameter.Condition == Condition.のろい)
        {
            BattleParameter.HP = BattleParameter.MaxHP;
        }
        else if (BattleParameter.Condition == Condition.せきか || BattleParameter.Condition == Condition.し)
        {

        }
        else
        {
            BattleParameter.HP = BattleParameter.MaxHP;
            BattleParameter.Condition = Condition.ふつう;
        }
    }

    /// <summary>
    /// Unconditional full restore: all MP slots, full HP, and condition reset to ふつう whatever it
    /// was, including death.
    /// </summary>
    public void Cure()
    {
        for (int i = 0; i < BattleParameter.MaxMPHosei.Length; i++)
        {
            BattleParameter.MP[i] = BattleParameter.MaxMPHosei[i];
        }
        BattleParameter.HP = BattleParameter.MaxHP;
        BattleParameter.Condition = Condition.ふつう;
    }

    public bool IsCursed(ItemKind itemKind)
    {
        // A cursed slot only counts while the condition is のろい, and the ItemKind.Item sentinel is
        // never cursed. With condition のろい and CursedItem Shield, only IsCursed(ItemKind.Shield)
        // is true.
        if (BattleParameter.Condition != Condition.のろい)
        {
            return false;
        }

        if (itemKind == ItemKind.Item)
        {
            return false;
        }

        return itemKind == BattleParameter.CursedItem;
    }

    public void CureCurse()
    {
        if (BattleParameter.Condition != Condition.のろい)
        {
            return;
        }

        // 呪い状態を解除
        BattleParameter.Condition = Condition.ふつう;
        BattleParameter.CursedItem = ItemKind.Item;
        // Also empties the battle manager's CursedItems list, which is held outside this
        // character.
        RPGSceneManager.BattleManager.CursedItems.Clear();

    }
    
    /// <summary>
    /// Moves each equipped item back into BattleManager.Items unless its slot is cursed. The
    /// optional shield and armor are kept if they are the very objects equipped (reference
    /// comparison), and ClassChange uses this to keep two specific items equipped.
    /// </summary>
    public void RemoveEquip(Shield notRemoveShield = null, Armor notRemoveArmor = null)
    {
        // 装備解除
        if (BattleParameter.AttackWeapon != null)
        {
            if (!IsCursed(ItemKind.Weapon))
            {
                RPGSceneManager.BattleManager.Items.Add(BattleParameter.AttackWeapon);
                BattleParameter.AttackWeapon = null;
            }
        }
        if (BattleParameter.Shield != null)
        {
            if (!IsCursed(ItemKind.Shield) && notRemoveShield != BattleParameter.Shield)
            {
                RPGSceneManager.BattleManager.Items.Add(BattleParameter.Shield);
                BattleParameter.Shield = null;
            }
        }
        if (BattleParameter.Armor != null)
        {
            if (!IsCursed(ItemKind.Armor) && notRemoveArmor != BattleParameter.Armor)
            {
                RPGSceneManager.BattleManager.Items.Add(BattleParameter.Armor);
                BattleParameter.Armor = null;
            }
        }
        if (BattleParameter.Helmet != null)
        {
            if (!IsCursed(ItemKind.Helmet))
            {
                RPGSceneManager.BattleManager.Items.Add(BattleParameter.Helmet);
                BattleParameter.Helmet = null;
            }
        }
    }
    // レベルアップ時のステータスの更新
    public void LevelUpStatusUpdate(int newLevel)
    {
        // HPの決定部分
        int maxHp = 10;
        // Max HP is rerolled from 10 over every level, not added to the old value. With VitHosei
        // 10 the square-root term is exactly 10 and cancels, leaving a random 1 to hpGrowthRate+1
        // per level before truncation; with VitHosei 4 the term is about 6.32, so each level loses
        // about 3.68 and the total can shrink.
        for (int i = 0; i < newLevel; i++)
        {
            UnityEngine.Random.Range(1, (int)BattleParameter.ClassParameter.hpGrowthRate + 1);
            maxHp = maxHp + (int)(UnityEngine.Random.Range(1f, (int)BattleParameter.ClassParameter.hpGrowthRate + 1f) + Mathf.Sqrt(BattleParameter.VitHosei * 10f) - 10f);
        }
        maxHp = Mathf.Min(maxHp, 999);
        // An old MaxHP of 999 or more is set to 999. A higher roll raises MaxHP and keeps the
        // damage taken: MaxHP 50, HP 40 and a roll of 60 give HP 50. Otherwise both rise by
        // exactly 1.
        if (BattleParameter.MaxHP >= 999)
        {
            BattleParameter.MaxHP = 999;
        }
        else if (BattleParameter.MaxHP < maxHp)
        {
            int sub_hp = BattleParameter.MaxHP - BattleParameter.HP;
            BattleParameter.MaxHP = maxHp;
            BattleParameter.HP = BattleParameter.MaxHP - sub_hp;
        }
        else
        {
            BattleParameter.MaxHP += 1;
            BattleParameter.HP += 1;
        }

        // Each stat can rise by at most 1 per level and never past newLevel + 24, capped at 99; at
        // newLevel 5 the ceiling is 29.
        int level = Mathf.Min(newLevel + 24, 99);
        // 各パラメータの成長
        if (BattleParameter.str < level && BattleParameter.ClassParameter.IsGrowingStr(newLevel)) BattleParameter.str += 1;
        if (BattleParameter.vit < level && BattleParameter.ClassParameter.IsGrowingVit(newLevel)) BattleParameter.vit += 1;
        if (BattleParameter.agi < level && BattleParameter.ClassParameter.IsGrowingAgi(newLevel)) BattleParameter.agi += 1;
        if (BattleParameter.iq < level && BattleParameter.ClassParameter.IsGrowingIq(newLevel)) BattleParameter.iq += 1;
        if (BattleParameter.pie < level && BattleParameter.ClassParameter.IsGrowingPie(newLevel)) BattleParameter.pie += 1;
        if (BattleParameter.luc < level && BattleParameter.ClassParameter.IsGrowingLuc(newLevel)) BattleParameter.luc += 1;

        // 特性追加部分
        bool isLearnSkill = false;
        Skill skill = null;

        // Only the SkillList entry at exactly newLevel is considered; lower entries missed earlier
        // are added by Init or RefleshStatus instead.
        if (BattleParameter.ClassParameter.SkillList.Count > newLevel && BattleParameter.ClassParameter.SkillList[newLevel] != null)
        {
            skill = BattleParameter.ClassParameter.SkillList[newLevel];
            if (!BattleParameter.Skills.Contains(skill))
            {
                isLearnSkill = true;
                BattleParameter.Skills.Add(skill);
            }
        }

        int learnCount = 0;

        if (isLearnSkill && skill != null)
        {
            //既に特性にある呪文をここで習得する（全体が3までは）
            if (RPGSceneManager.SkillManager.MageMagicSkillList.Contains(skill))
            {
                // Each magic skill owns three consecutive spell slots starting at index * 3.
                // Learning the skill grants the first of them, so a skill at list index 2 unlocks
                // slot 6.
                int index = RPGSceneManager.SkillManager.MageMagicSkillList.IndexOf(skill);
                if (!BattleParameter.MageMagic[index * 3])
                {
                    BattleParameter.MageMagic[index * 3] = true;
                    learnCount++;
                }
            }
            if (RPGSceneManager.SkillManager.PriestMagicSkillList.Contains(skill))
            {
                int index = RPGSceneManager.SkillManager.PriestMagicSkillList.IndexOf(skill);
                if (!BattleParameter.PriestMagic[index * 3])
                {
                    BattleParameter.PriestMagic[index * 3] = true;
                    learnCount++;
                }
            }
            if (RPGSceneManager.SkillManager.HeroMagicSkillList.Contains(skill))
            {
                int index = RPGSceneManager.SkillManager.HeroMagicSkillList.IndexOf(skill);
                if (!BattleParameter.HeroMagic[index * 3])
                {
                    BattleParameter.HeroMagic[index * 3] = true;
                    learnCount++;
                }
            }
        }

        // 所持している特性の魔法を覚えていなかったら、低い確率で覚えて行く
        for (int i = 0; i < RPGSceneManager.MagicManager.MageMagic.Length; i++)
        {
            // The three loops share learnCount with the grants above, so at most three spells are
            // learned per level across all schools.
            if (learnCount >= 3)
            {
                break;
            }
            // The chance is the clamped value out of 20, since Random.Range(0, 20) on ints returns
            // 0 to 19. With IqHosei 8, slot 3 and nothing learned yet: 2 + 8 - 3 = 7, a 35%
            // chance; after one spell, 7 - 5 = 2, or 10%. i / 3 maps the spell slot to the skill
            // that owns it.
            if (BattleParameter.Skills.Contains(RPGSceneManager.SkillManager.MageMagicSkillList[i / 3]) && !BattleParameter.MageMagic[i] && Mathf.Clamp(2+BattleParameter.IqHosei - i - learnCount * 5, 0, 19) > UnityEngine.Random.Range(0, 20))
            {
                BattleParameter.MageMagic[i] = true;
                learnCount++;
            }
        }
        for (int i = 0; i < RPGSceneManager.MagicManager.PriestMagic.Length; i++)
        {
            if (learnCount >= 3)
            {
                break;
            }
            if (BattleParameter.Skills.Contains(RPGSceneManager.SkillManager.PriestMagicSkillList[i / 3]) && !BattleParameter.PriestMagic[i] && Mathf.Clamp(2+BattleParameter.PieHosei - i - learnCount * 5, 0, 19) > UnityEngine.Random.Range(0, 20))
            {
                BattleParameter.PriestMagic[i] = true;
                learnCount++;
            }
        }
        for (int i = 0; i < RPGSceneManager.MagicManager.HeroMagic.Length; i++)
        {
            if (learnCount >= 3)
            {
                break;
            }
            // Hero spells use the integer average of IqHosei and PieHosei in place of a single
            // stat.
            if (BattleParameter.Skills.Contains(RPGSceneManager.SkillManager.HeroMagicSkillList[i / 3]) && !BattleParameter.HeroMagic[i] && Mathf.Clamp(2 + (BattleParameter.IqHosei+ BattleParameter.PieHosei)/2 - i - learnCount * 5, 0, 19) > UnityEngine.Random.Range(0, 20))
            {
                BattleParameter.HeroMagic[i] = true;
                learnCount++;
            }
        }

        // MP決定
        for (int i = 0; i < BattleParameter.MaxMP.Length; i++)
        {
            // MaxMP slots at 9 or above stop growing. Only the first school in the order Mage,
            // Priest, Hero that is both in MpUpList and held as a skill is checked, and here the
            // skill list is indexed by the MP slot i directly.
            if (BattleParameter.MaxMP[i] < 9)
            {
                // 職業のMPアップに魔術師が含まれている場合
                if (BattleParameter.ClassParameter.MpUpList.Contains(MagicClass.Mage) && BattleParameter.Skills.Contains(RPGSceneManager.SkillManager.MageMagicSkillList[i]))
                {
                    // Grows by 1 when MaxMP[i] + 2i is below newLevel: slot 1 with MaxMP 2 at
                    // newLevel 5 gives 4 < 5, so it becomes 3.
                    if (BattleParameter.MaxMP[i] + i * 2 < newLevel)
                    {
                        int hosei = BattleParameter.MaxMPHosei[i];

                        BattleParameter.MaxMP[i] += 1;

                        // Current MP rises by however much MaxMPHosei changed after the increment,
                        // so the gap between current and maximum is kept.
                        BattleParameter.MP[i] += BattleParameter.MaxMPHosei[i] - hosei;
                    }
                }
                else if (BattleParameter.ClassParameter.MpUpList.Contains(MagicClass.Priest) && BattleParameter.Skills.Contains(RPGSceneManager.SkillManager.PriestMagicSkillList[i]))
                {
                    if (BattleParameter.MaxMP[i] + i * 2 < newLevel)
                    {
                        int hosei = BattleParameter.MaxMPHosei[i];

                        BattleParameter.MaxMP[i] += 1;

                        BattleParameter.MP[i] += BattleParameter.MaxMPHosei[i] - hosei;
                    }
                }
                else if (BattleParameter.ClassParameter.MpUpList.Contains(MagicClass.Hero) && BattleParameter.Skills.Contains(RPGSceneManager.SkillManager.HeroMagicSkillList[i]))
                {
                    if (BattleParameter.MaxMP[i] + i * 2 < newLevel)
                    {
                        int hosei = BattleParameter.MaxMPHosei[i];

                        BattleParameter.MaxMP[i] += 1;

                        BattleParameter.MP[i] += BattleParameter.MaxMPHosei[i] - hosei;
                    }
                }
            }
        }

        // 成り立ちの達人MPアップ
        for (int i = 0; i < BattleParameter.MaxMP.Length; i++)
        {
            if (BattleParameter.MaxMP[i] < 9)
            {
                // Raises MaxMP and MP together to the MagicMasterNumAll floor for that slot; this
                // raise is not capped at 9.
                if (BattleParameter.MaxMP[i] < BattleParameter.MagicMasterNumAll(i))
                {
                    int subNum = BattleParameter.MagicMasterNumAll(i) - BattleParameter.MaxMP[i];
                    BattleParameter.MaxMP[i] += subNum;
                    BattleParameter.MP[i] += subNum;
                }
            }
        }
    }

    // 転職時のステータス計算
    public int ClassChangeParameter(ClassJob newClassJob, int i)
    {
        // Returns the larger of two values: the average of the current stat and the race's initial
        // value (never above the current stat), and the higher of the new class's and the race's
        // initial values. Current 18, race 8, class 12 gives min(13, 18) = 13 against 12, so 13.
        // Current 10 gives 9 against 12, so 12.
        return Mathf.Max(Mathf.Min( (BattleParameter.ParameterList[i] + BattleParameter.RaceParameter.InitParameter(i)) / 2, BattleParameter.ParameterList[i]), Mathf.Max(BattleParameter.InitParameterManager.ClassParameters[(int)newClassJob].InitParameter(i), BattleParameter.RaceParameter.InitParameter(i)));
    }
    // 転職
    public void ClassChange(ClassJob newClassJob, Skill keishoSkill)
    {
        // No-op for the same class or for any condition other than ふつう, so nothing is reset in
        // those cases.
        if (BattleParameter.ClassJob == newClassJob)
        {
            return;
        }
        if (BattleParameter.Condition != Condition.ふつう)
        {
            return;
        }

        // 前の職業のパラメータを継承
        BattleParameter.ClassJob = newClassJob;
        // Rebuilt on each change: the chosen skill first, then every inheritable skill from the
        // old class.
        BattleParameter.SkillsKeisho.Clear();
        if (keishoSkill != null)
        {
            BattleParameter.SkillsKeisho.Add(keishoSkill);
        }

        for (int i = 0; i < BattleParameter.Skills.Count;i++)
        {
            if (BattleParameter.Skills[i].IsInheritable)
            {
                BattleParameter.SkillsKeisho.Add(BattleParameter.Skills[i]);
            }
        }
        // Exp is reset and Skills is emptied here, and Skills is refilled only from SkillsKeisho
        // below and then by RefleshStatus.
        BattleParameter.Skills.Clear();
        BattleParameter.Exp = 0;

        BattleParameter.ResetManager();

        // レベルは引き継がない
        // HPは引き継がない
        // 各パラメータの成長
        BattleParameter.str = ClassChangeParameter(newClassJob, 0);
        BattleParameter.vit = ClassChangeParameter(newClassJob, 1);
        BattleParameter.agi = ClassChangeParameter(newClassJob, 2);
        BattleParameter.iq = ClassChangeParameter(newClassJob, 3);
        BattleParameter.pie = ClassChangeParameter(newClassJob, 4);
        BattleParameter.luc = ClassChangeParameter(newClassJob, 5);

        // レベル1からスタートなのでMPも半分にして成り立ち達人を再計算する
        for (int i = 0; i < BattleParameter.MaxMP.Length; i++)
        {
            // Halves each slot, rounding up, but not below the MagicMasterNumAll floor: 5 becomes
            // 3 and 4 becomes 2. MP is refilled to match.
            BattleParameter.MaxMP[i] = Mathf.Max((BattleParameter.MaxMP[i] + 1) / 2, BattleParameter.MagicMasterNumAll(i));
            BattleParameter.MP[i] = BattleParameter.MaxMPHosei[i];
        }

        // 転職の特殊スキルは最後に登録
        for (int i = 0; i < BattleParameter.SkillsKeisho.Count; i++)
        {
            BattleParameter.Skills.Add(BattleParameter.SkillsKeisho[i]);
        }

        // Runs after the inherited skills are in, so the new class's level-based skills are added
        // after them and the class's starting spell and minimum MP are applied.
        RefleshStatus();

        RemoveEquip(RPGSceneManager.BattleManager.Shiawase, RPGSceneManager.BattleManager.Shuurengi);
        // Clears the cached images so the next PlayerImages read picks up the new class.
        playerImages = null;
    }

    // ステータス画面で再計算させるメソッド
    public void RefleshStatus()
    {
        // ステータス画面で計算し直す場合以下を計算する
        // 現在のレベルまでに覚えるはずの特性を覚えていない場合、覚えさせておく
        for (int i = 0; i <= BattleParameter.Level; i++)
        {
            // Any index past the end of SkillList is skipped.
            if (BattleParameter.ClassParameter.SkillList.Count > i && BattleParameter.ClassParameter.SkillList[i] != null && !BattleParameter.Skills.Contains(BattleParameter.ClassParameter.SkillList[i]))
            {
                BattleParameter.Skills.Add(BattleParameter.ClassParameter.SkillList[i]);
            }
        }
        // Each listed class is given spell slot 0 of one school, a MaxMP[0] of at least 2 (or 1
        // for さむらい and パラディン), and a full MP[0]. けんじゃ gets the same as そうりょ, and other classes are
        // left unchanged.
        switch (BattleParameter.ClassJob)
        {
            case ClassJob.そうりょ:
                BattleParameter.PriestMagic[0] = true;
                BattleParameter.MaxMP[0] = Mathf.Max(2, BattleParameter.MaxMP[0]);
                BattleParameter.MP[0] = BattleParameter.MaxMP[0];
                break;
            case ClassJob.まじゅつし:
                BattleParameter.MageMagic[0] = true;
                BattleParameter.MaxMP[0] = Mathf.Max(2, BattleParameter.MaxMP[0]);
                BattleParameter.MP[0] = BattleParameter.MaxMP[0];
                break;
            case ClassJob.けんじゃ:
                BattleParameter.PriestMagic[0] = true;
                BattleParameter.MaxMP[0] = Mathf.Max(2, BattleParameter.MaxMP[0]);
                BattleParameter.MP[0] = BattleParameter.MaxMP[0];
                break;
            case ClassJob.さむらい:
                BattleParameter.MageMagic[0] = true;
                BattleParameter.MaxMP[0] = Mathf.Max(1, BattleParameter.MaxMP[0]);
                BattleParameter.MP[0] = BattleParameter.MaxMP[0];
                break;
            case ClassJob.パラディン:
                BattleParameter.PriestMagic[0] = true;
                BattleParameter.MaxMP[0] = Mathf.Max(1, BattleParameter.MaxMP[0]);
                BattleParameter.MP[0] = BattleParameter.MaxMP[0];
                break;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
