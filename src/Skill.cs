/*
 * Holds a skill asset whose name and description are looked up from localization keys on every
 * read. SkillName adds a ★ prefix when IsInheritable is set; SkillNameNoStar never adds it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Skill")]
public class Skill : ScriptableObject
{
    [SerializeField]
    private string skillNameKey;
    [SerializeField]
    private string skillName;
    public bool IsInheritable;

    /// <summary>
    /// Assigned at runtime by SkillManager.Start from the asset's position in its SkillNumberList.
    /// </summary>
    public int SkillNumber;

    public string SkillName
    {
        get
        {
            if (IsInheritable)
            {
                return "★" + Localize.Get(skillNameKey, Local.OTHER);
            }
            else
            {
                return Localize.Get(skillNameKey, Local.OTHER);
            }
        }
    }

    public string SkillNameNoStar
    {
        get
        {
            return Localize.Get(skillNameKey, Local.OTHER);
        }
    }

    [SerializeField]
    private string descriptionKey;
    public string Description
    {
        get
        {
            return Localize.Get(descriptionKey, Local.OTHER);
        }
    }
}
