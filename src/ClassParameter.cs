/*
 * Holds one class's editor-set data as a ScriptableObject asset. It stores the class's enum value,
 * localized name and description keys, starting stat requirements, growth rates, learnable magic
 * and skill lists and equippable weapon sprites. The six Init values serve both as the numbers
 * shown through InitParameter and InitParameterString and as the minimums EnableChangeClass checks
 * against a character's stats. On level-up, each IsGrowing method rolls its own random number
 * through Growth, so several stats can rise together or none can.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "ClassParameter")]
public class ClassParameter : ScriptableObject
{
    /// <summary>表示されるEnum</summary>
    public ClassJob ClassJob;
    /// <summary>振り分ける名前</summary>
    [SerializeField] private string classJobNameKey;
    /// <summary>
    /// 上段：上から左列、中列、右列<br />
    /// 下段：上から左前、左後、右前、右後<br />
    /// </summary>
    public int[] defaultColor = new int[4];
    /// <summary>このMPに到達するとこの魔法使用可能</summary>
    public List<MagicClass> MpUpList = new List<MagicClass>();
    /// <summary>このIqに到達するとこのスキル使用可能</summary>
    public List<Skill> SkillList = new List<Skill>();
    public int LevelUpExpBase;    
    public SpecialCommand ClassCommand;
    public int atkHosei;
    /// <summary>
    /// Each member has an explicit integer value, so casting a member to int gives 12, 10, 8, 6 or
    /// 4 rather than its position.
    /// </summary>
    public enum HpGrowthRate
    {
        すごく上がりやすい = 12,
        上がりやすい = 10,
        普通 = 8,
        上がりにくい = 6,
        すごく上がりにくい = 4,
    }
    /// <summary>こういうことできるよ説明</summary>
    [SerializeField] private string descriptionKey;
    /// <summary>装備可能な武器一覧</summary>
    [SerializeField] private List<Sprite> enableEquipWepon;
    /// <summary>
    /// Looked up through Localize on every read, so it follows the current language with no cached
    /// copy.
    /// </summary>
    public string ClassJobName
    {
        get
        {
            return Localize.Get(classJobNameKey, Local.OTHER); ;
        }
    }
    public string Description
    {
        get
        {
            return Localize.Get(descriptionKey, Local.OTHER);
        }
    }
    public List<Sprite> EnableEquipWeapon 
    {
        get { return enableEquipWepon; } 
    }

    public int StrInit;
    public int VitInit;
    public int AgiInit;
    public int IqInit;
    public int PieInit;
    public int LucInit;

    [SerializeField] private StatusGrowthRate StrRate;
    [SerializeField] private StatusGrowthRate VitRate;
    [SerializeField] private StatusGrowthRate AgiRate;
    [SerializeField] private StatusGrowthRate IqRate;
    [SerializeField] private StatusGrowthRate PieRate;
    [SerializeField] private StatusGrowthRate LucRate;
    public HpGrowthRate hpGrowthRate;


    /// <summary>
    /// Indexes 0 to 5 map to str, vit, agi, iq, pie and luc, the same order
    /// RaceParameter.InitParameter uses, and any other index gives 0.
    /// </summary>
    public int InitParameter(int num)
    {
        switch (num)
        {
            case 0: return StrInit;                
            case 1: return VitInit;
            case 2: return AgiInit;
            case 3: return IqInit;
            case 4: return PieInit;
            case 5: return LucInit;
            default: return 0;
        }
    }
    /// <summary>
    /// A zero value shows as a hyphen, which also covers indexes outside 0 to 5, since
    /// InitParameter returns 0 for them.
    /// </summary>
    public string InitParameterString(int num)
    {
        if(InitParameter(num) == 0)
        {//0のとき
            return "-";
        }
        else
        {//-値とか+値の時
            return InitParameter(num).ToString();
        }
    }
    /// <summary>
    /// Every one of the six stats must be at least this class's Init value; ties pass, and a single
    /// stat below its minimum is enough to refuse.
    /// </summary>
    public bool EnableChangeClass(BattleParameterBase BattleParameterBase)
    {
        bool a = StrInit <= BattleParameterBase.str;
        bool b = VitInit <= BattleParameterBase.vit;
        bool c = AgiInit <= BattleParameterBase.agi;
        bool d = IqInit <= BattleParameterBase.iq;
        bool e = PieInit <= BattleParameterBase.pie;
        bool f = LucInit <= BattleParameterBase.luc;
        return a && b && c&& d&& e&& f;
    }

    // Level上がったとき上昇ステータスを決める
    private enum StatusGrowthRate
    {
        上がりやすい,
        普通,
        上がりにくい,
    }
    /// <summary>
    /// n is 0 to 3, because the integer Random.Range excludes its upper bound, so growth chances
    /// are 3 in 4, 2 in 4 and 1 in 4 for the three rates. For ClassJob.けんせい, n drops by one when a
    /// 0-to-9 roll is below level, which happens half the time at level 5 and every time from level
    /// 10 on. A lowered n makes the easy rate always pass and lifts the other two to 3 in 4 and 2
    /// in 4.
    /// </summary>
    private bool Growth(StatusGrowthRate statusGrowthRate, int level)
    {
        int n = UnityEngine.Random.Range(0, 4);
        //けんせいの上昇を優しくする
        if (ClassJob == ClassJob.けんせい && level > UnityEngine.Random.Range(0, 10))
            n--;
        switch (statusGrowthRate)
        {
            case StatusGrowthRate.上がりやすい: return n <= 2;
            case StatusGrowthRate.普通: return n <= 1;
            case StatusGrowthRate.上がりにくい: return n <= 0;
            default: return n <= 0;
        }
    }
    public bool IsGrowingStr(int level)
    {
        return Growth(StrRate, level);
    }
    public bool IsGrowingVit(int level)
    {
        return Growth(VitRate, level);
    }
    public bool IsGrowingAgi(int level)
    {
        return Growth(AgiRate, level);
    }
    public bool IsGrowingIq(int level)
    {
        return Growth(IqRate, level);
    }
    public bool IsGrowingPie(int level)
    {
        return Growth(PieRate, level);
    }
    public bool IsGrowingLuc(int level)
    {
        return Growth(LucRate, level);
    }
}
