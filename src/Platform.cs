/// <summary>
/// Store the build is for. Steam (0) detects the language; any other uses Japanese.
/// </summary>
public enum Platform
{
    Steam,
    DLsite,
}
