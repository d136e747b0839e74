/*
 * Holds the three spell tables and maps a MagicClass to its table or label. Start stamps each
 * asset with its class and slot index, so MagicClass and MagicNum are only valid after it has run.
 */
using UnityEngine;

public class MagicManager : MonoBehaviour
{
    public Magic[] MageMagic = new Magic[18];
    public Magic[] PriestMagic = new Magic[18];
    public Magic[] HeroMagic = new Magic[18];

    [SerializeField]
    private string text;

    /// <summary>
    /// Unknown classes fall back to the Mage table.
    /// </summary>
    public Magic[] MagicList(MagicClass magicClass) => magicClass switch
    {
        MagicClass.Mage => MageMagic,
        MagicClass.Priest => PriestMagic,
        MagicClass.Hero => HeroMagic,
        _ => MageMagic,
    };

    public string MagicClassName(MagicClass magicClass) => magicClass switch
    {
        MagicClass.Mage => "まほう",
        MagicClass.Priest => "きせき",
        MagicClass.Hero => "ゆうき",
        _ => "",
    };

    void Start()
    {
        // All three arrays are indexed by MageMagic's length, so each needs that many non-null
        // entries. An asset placed in two tables keeps the values written last.
        for (int i = 0; i < MageMagic.Length; i++)
        {
            MageMagic[i].MagicClass = MagicClass.Mage;
            PriestMagic[i].MagicClass = MagicClass.Priest;
            HeroMagic[i].MagicClass = MagicClass.Hero;

            MageMagic[i].MagicNum = i;
            PriestMagic[i].MagicNum = i;
            HeroMagic[i].MagicNum = i;
        }
    }
}
