using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weaponクラス＝武器ユニット
/// </summary>
[CreateAssetMenu(menuName = "Item/Weapon")]
public class Weapon : Item
{
	/// <summary>
	/// Construct
	/// </summary>
	public Weapon()
	{

	}

	/// <summary>
	/// 武器の種別（必中など）
	/// </summary>
	public WeaponKind WeaponKind;

	/// <summary>
	/// 攻撃力
	/// </summary>
	public int Power;

	/// <summary>
	/// 武器画像
	/// </summary>
	public Sprite WeaponImage;

	/// <summary>
	/// 攻撃効果音
	/// </summary>
	public AudioClip AttackSE;

	/// <summary>
    /// アイテムの種類
    /// </summary>
	public override ItemKind ItemKind
	{
		get
		{
			return ItemKind.Weapon;
		}
	}

	/// <summary>
	/// 攻撃時の状態異常
	/// </summary>
	[SerializeField] private Condition conditionAttack;
	
	/// <summary>
	/// 攻撃時の状態異常
	/// </summary>
	public Condition ConditionAttack
	{
		get
		{
			return conditionAttack;
		}
	}

	/// <summary>
	/// 攻撃エフェクト
	/// </summary>
	public GameObject effectObj;

	/// <summary>
	/// 攻撃エフェクト
	/// </summary>
	public GameObject BattleEffect
	{
		get
		{
			return effectObj;
		}
	}

	/// <summary>
	/// 攻撃メッセージキー
	/// </summary>
	[SerializeField] string battleMessageKey;

	/// <summary>
	/// 攻撃メッセージ
	/// </summary>
	public string BattleMessage
	{
		// Looked up each read, so a missing key yields whatever Localize returns for it.
		get { return Localize.Get(battleMessageKey, Local.OTHER); }
	}

	/// <summary>
	/// 先生武器と対等な扱いを受ける
	/// </summary>
	[SerializeField] bool isSensei;
	
	/// <summary>
	/// 相打ち可能
	/// </summary>
	[SerializeField] bool isTouteki;

	/// <summary>
	/// 攻撃時の特別有利
	/// </summary>
	public List<EnemyType> SpecialAttackTypes = new List<EnemyType>();

	/// <summary>
	/// 先生武器と対等な扱いを受ける
	/// </summary>
	public bool IsSensei
	{
		// Read-only view of the serialized flag.
		get { return isSensei; }
	}
	
	/// <summary>
	/// 相打ち可能
	/// </summary>
	public bool IsTouteki
	{
		// True if either the asset flag is set or the weapon kind itself is Touteki.
		get { return isTouteki || WeaponKind == WeaponKind.Touteki; }
	}

	/// <summary>
	/// アイテム詳細説明
	/// </summary>
	public override string DescriptionDetail 
	{
		get 
		{ 
			// Detail reuses the status text so attack is always listed before the description.
			string text = DescriptionStatus;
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
			// Weapons show only attack power, with no guard tags.
			return Localize.Get("ATTACK_SHORT", Local.OTHER) + "＋" + StringWidthConverter.ConvertToFullWidth(Power.ToString()); 
		}
	}
}
