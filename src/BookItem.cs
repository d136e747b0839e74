/*
 * A spell-learning book item whose name and description come from localized templates, filled with
 * the linked magic's name, a localized class label and the magic level. The magic, class and level
 * are assigned from outside rather than stored on the asset, so these text getters depend on those
 * fields being set first.
 */
using UnityEngine;

/// <summary>
/// Bookクラス＝魔法を覚えるためのアイテム
/// </summary>
[CreateAssetMenu(menuName = "Item/Book")]
public class BookItem : Item
{
	/// <summary>
	/// Construct
	/// </summary>
	public BookItem()
	{

	}

	/// <summary>
	/// 魔法クラス
	/// </summary>
	public MagicClass MagicClass;

	/// <summary>
	/// 魔法クラス名
	/// </summary>
	string MagicClassName
	{
		get
		{
			switch (MagicClass)
			{
				case MagicClass.Mage:
					return Localize.Get("MAINMENU_MAGIC_MAGE", Local.OTHER);
				case MagicClass.Priest:
					return Localize.Get("MAINMENU_MAGIC_PRIEST", Local.OTHER);
				case MagicClass.Hero:
					return Localize.Get("MAINMENU_MAGIC_HERO", Local.OTHER);
				default:
					// Any class without its own case gives an empty label, which leaves the {type}
					// slot blank in the description.
					return "";
			}
		}
	}

	/// <summary>
	/// 魔法レベル
	/// </summary>
	public int MagicLevel;

	/// <summary>
    /// アイテムの種類
    /// </summary>
	public override ItemKind ItemKind
	{
		get
		{
			return ItemKind.Item;
		}
	}

	/// <summary>
	/// アイテム名
	/// </summary>
	public override string NameItem
	{
		get
		{
			return Localize.Get("ITEM_BOOK_NAME", Local.OTHER).Replace("{magic}", Magic.Name);
		}
	}

	/// <summary>
	/// 説明
	/// </summary>
	public override string Description
	{
		get
		{
			return Localize.Get("ITEM_BOOK_DESC", Local.OTHER).Replace("{magic}", Magic.Name).Replace("{type}", MagicClassName).Replace("{level}", MagicLevel.ToString());
		}
	}
}
