/// <summary>
/// Battle command, in the order of the command menu rows. None is no command.
/// </summary>
public enum SelectedCommand
{
    Attack,
    Magic,
    RaceCommand,
    ClassCommand,
    Item,
    Run,
    None,
}
