/// <summary>
/// Whether the shop is buying from or selling to the player.
/// </summary>
public enum ShopMode
{
    buy,
    sell,
}
