/// <summary>
/// Holds one input choice: the command, target indices, magic class, number, item and display name.
/// </summary>
public struct InputCommand
{
    public SelectedCommand SelectedCommand { get; set; }
    public int Target { get; set; }
    public int TargetParty { get; set; }
    public int TargetEnemy { get; set; }
    public MagicClass MagicClass { get; set; } 
    public int Number { get; set; }
    public Item Item { get; set; }
    public string CommandName { get; set; }

}
