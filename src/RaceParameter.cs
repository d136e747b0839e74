/*
 * Holds one race's editor-set data as a ScriptableObject: the command that selects it, localized
 * name and description keys, and a BattleParameter whose Data supplies the six starting stats.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RaceParameter")]
public class RaceParameter : ScriptableObject
{
    public SpecialCommand RaceCommand;
    [SerializeField] private string raceNameKey;
    [SerializeField] private string descriptionKey;    
    /// <summary>
    /// Looked up through Localize on every read.
    /// </summary>
    public string RaceName
    {
        get
        {
            return Localize.Get(raceNameKey, Local.OTHER);
        }
    }
    public string Description
    {
        get
        {
            return Localize.Get(descriptionKey, Local.OTHER);
        }
    }

    public BattleParameter InitialParameter;
    
    public int StrInit 
    {
        get { return InitialParameter.Data.str; }
    }
    public int VitInit 
    {
        get { return InitialParameter.Data.vit; }
    }
    public int AgiInit 
    {
        get { return InitialParameter.Data.agi; }
    }
    public int IqInit 
    {
        get { return InitialParameter.Data.iq; }
    }
    public int PieInit 
    {
        get { return InitialParameter.Data.pie; }
    }
    public int LucInit 
    {
        get { return InitialParameter.Data.luc; }
    }
    /// <summary>
    /// Uses the same index order as ClassParameter.InitParameter, str through luc for 0 to 5, and
    /// any other index returns 0. Each read goes through InitialParameter.Data, so that field must
    /// be assigned.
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
}
