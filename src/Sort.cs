/// <summary>
/// Bundles a player flag, an agility value and a number, all set by the constructor.
/// </summary>
internal class Sort
{
    public bool Player { get; set; }
    public int Agi { get; set; }
    public int Number { get; set; }
    public Sort(bool player,int agi,int number)
    {
        this.Player = player;
        Agi = agi;
        Number = number;
    }
}
