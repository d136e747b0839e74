/// <summary>
/// Whom a spell or command is aimed at in battle.
/// </summary>
public enum BattleTarget
{
    Enemy,
    Party,
    None,
}
