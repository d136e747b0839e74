/*
 * A helmet item that adds a defense value and formats it for menus. The detail text puts the
 * full-width bonus before the description, and the status text follows the bonus with guard labels
 * for the magic and breath flags it inherits from Item.
 */
using UnityEngine;

/// <summary>
/// Helmetクラス＝防御ユニット
/// </summary>
[CreateAssetMenu(menuName = "Item/Helmet")]
public class Helmet : Item
{
	/// <summary>
	/// Construct
	/// </summary>
	public Helmet()
	{

	}

	/// <summary>
	/// 防御力
	/// </summary>
	public int Power;

	/// <summary>
    /// アイテムの種類
    /// </summary>
	public override ItemKind ItemKind
	{
		get
		{
			return ItemKind.Helmet;
		}
	}

	/// <summary>
	/// アイテム詳細説明
	/// </summary>
	public override string DescriptionDetail 
	{
		get 
		{ 
			// With Power 12 this gives the localized defense label, then "＋１２", then a full-width
			// space and the description.
			string text = Localize.Get("DEFENSE_SHORT", Local.OTHER) + "＋" + StringWidthConverter.ConvertToFullWidth(Power.ToString());
			text += "　" + Description;
			return text;
		}
	}

	/// <summary>
	/// ステータス説明
	/// </summary>
	public override string DescriptionStatus
	{
		get 
		{ 
			string text = Localize.Get("DEFENSE_SHORT", Local.OTHER) + "＋" + StringWidthConverter.ConvertToFullWidth(Power.ToString());
			if (IsCutMagicDamage)
			{
				text += "　" + Localize.Get("ITEM_SPELL_GURAD", Local.OTHER);
			}
			if (IsCutBreathDamage)
			{
				text += "　" + Localize.Get("ITEM_BREATH_GURAD", Local.OTHER);
			}
			return text; 
		}
	}
}
