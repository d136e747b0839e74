using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Itemクラス＝アイテムの特性情報
/// </summary>
public class Item : ScriptableObject
{
	/// <summary>
	/// アイテム名キー
	/// </summary>
	[SerializeField] public string nameItemKey;
	
	/// <summary>
	/// 説明キー
	/// </summary>
	[SerializeField] public string descriptionKey;

	/// <summary>
	/// お値段
	/// </summary>
	public int Money;

	/// <summary>
	/// 売却額
	/// </summary>
	public int MoneySell
	{
		get
		{
			// Easy mode sells for two thirds, otherwise a third, with integer division rounding
			// down: Money 100 gives 66 or 33, Money 2 gives 1 or 0.
			if (GameManager.IsEasyMode)
			{
				// Multiply first so the fraction is not lost: 100 * 2 / 3 = 66, whereas 100 / 3 *
				// 2 = 66 only by chance.
				return Money * 2 / 3;
			}
			return Money / 3;
		}
	}
	
	/// <summary>
	/// アイコン画像
	/// </summary>
	public Sprite Icon;

	/// <summary>
	/// 魔法
	/// </summary>
	public Magic Magic;

	/// <summary>
	/// 魔方陣(全体魔法)
	/// </summary>
	public Magic MagicAll;

	/// <summary>
	/// インデックス用number
	/// </summary>
	public int ItemNumber;

	/// <summary>
    /// アイテムの種類
    /// </summary>
	public virtual ItemKind ItemKind
	{
		get
		{
			return ItemKind.Item;
		}
	}

	/// <summary>
	/// 装備できるクラス
	/// </summary>
	public List<ClassJob> EquipClass = new List<ClassJob>();

	/// <summary>
	/// アイテム名
	/// </summary>
	public virtual string NameItem
	{
		get
		{
			// Name and description are looked up by key at read time, so they follow the current
			// language.
			return Localize.Get(nameItemKey, Local.OTHER);
		}
	}

	/// <summary>
	/// 説明
	/// </summary>
	public virtual string Description 
	{
		get 
		{ 
			return Localize.Get(descriptionKey, Local.OTHER); 
		}
	}

	/// <summary>
	/// アイテム詳細説明
	/// </summary>
	public virtual string DescriptionDetail 
	{
		get 
		{ 
			// Subclasses override these two to prefix stats; the base just returns the
			// description.
			return Description; 
		}
	}

	/// <summary>
	/// ステータス説明
	/// </summary>
	public virtual string DescriptionStatus
	{
		get 
		{ 
			return Description; 
		}
	}
	
	/// <summary>
	/// 魔法ダメージ軽減
	/// </summary>
	public bool IsCutMagicDamage;
	
	/// <summary>
	/// 息魔法ダメージ軽減
	/// </summary>
	public bool IsCutBreathDamage;

	/// <summary>
	/// 特殊防御
	/// </summary>
	public List<Condition> GuardConditons;

	/// <summary>
	/// 呪い防御
	/// </summary>
	[SerializeField] protected bool isGuardDrain;

	/// <summary>
	/// 呪い防御
	/// </summary>
	public bool IsGuardDrain
	{
		get { return isGuardDrain; }
	}
}
