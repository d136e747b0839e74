using UnityEngine;

/// <summary>
/// Shieldクラス＝防御ユニット
/// </summary>
[CreateAssetMenu(menuName = "Item/Shield")]
public class Shield : Item
{
	/// <summary>
	/// Construct
	/// </summary>
	public Shield()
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
			// All shields, rings included, report Shield.
			return ItemKind.Shield;
		}
	}

	/// <summary>
	/// 指輪（表示面で違いを出す）
	/// </summary>
	public bool isYubiwa;

	/// <summary>
	/// アイテム詳細説明
	/// </summary>
	public override string DescriptionDetail 
	{
		get 
		{ 
			// Rings share this text; isYubiwa does not change it here.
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
			// Status shows defence plus magic and breath guard tags, same as Armor and Helmet.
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
