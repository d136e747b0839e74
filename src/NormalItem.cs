using UnityEngine;

/// <summary>
/// NormalItemクラス＝ふつーのアイテム
/// </summary>
[CreateAssetMenu(menuName = "Item/Normal Item")]
public class NormalItem : Item
{
	/// <summary>
    /// アイテムの種類
    /// </summary>
	public override ItemKind ItemKind
	{
		get
		{
			// Same kind as the base, kept explicit.
			return ItemKind.Item;
		}
	}
}
