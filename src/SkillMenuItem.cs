/// <summary>
/// One row of the skill menus. A struct, so a default value can be filled in and added to a list.
/// </summary>
public struct SkillMenuItem
{
    public int Level;
    public string SkillName;
    public string SkillDescription;
    public bool Contain;
}
