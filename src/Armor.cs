using UnityEngine;

/// <summary>
/// Armorクラス＝防御ユニット
/// </summary>
[CreateAssetMenu(menuName = "Item/Armor")]
public class Armor : Item
{
	/// <summary>
	/// Construct
	/// </summary>
	public Armor()
	{

	}

	/// <summary>
	/// 防御力
	/// </summary>
	public int Power;

	/// <summary>
	/// 他の種族が装備できない
	/// </summary>
	[SerializeField] private bool isSensei;
	
	/// <summary>
	/// HP回復する
	/// </summary>
	public bool IsHealing;

	/// <summary>
	/// 種族による特殊技
	/// </summary>
	[SerializeField] private SpecialCommand raceCommand;

	/// <summary>
	/// 職業による特殊技
	/// </summary>
	[SerializeField] private SpecialCommand classCommand;

	/// <summary>
    /// アイテムの種類
    /// </summary>
	public override ItemKind ItemKind
	{
		get
		{
			// Armor always reports Armor regardless of base class state.
			return ItemKind.Armor;
		}
	}

	/// <summary>
	/// 他の種族が装備できない
	/// </summary>
	public bool IsSensei
	{
		// Read-only to callers; set only through the serialized field in the asset.
		get { return isSensei; }
	}

	/// <summary>
	/// 種族による特殊技
	/// </summary>
	public SpecialCommand RaceCommand
	{
		get { return raceCommand; }
	}

	/// <summary>
	/// 職業による特殊技
	/// </summary>
	public SpecialCommand ClassCommand
	{
		get { return classCommand; }
	}

	/// <summary>
	/// アイテム詳細説明
	/// </summary>
	public override string DescriptionDetail 
	{
		get 
		{ 
			// Power is shown in full-width digits after a full-width plus, then the base
			// description follows after a full-width space.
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
			// Status text lists only defence and the two damage guards; the description and other
			// flags are left out.
			string text = Localize.Get("DEFENSE_SHORT", Local.OTHER) + "＋" + StringWidthConverter.ConvertToFullWidth(Power.ToString());
			// Each guard adds its own label, so an item with both shows two tags in a fixed order,
			// magic first.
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
