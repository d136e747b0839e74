/*
 * Holds the inspector-filled list for each item kind. At Start it gives every item an index number
 * offset by its kind, and sets each book's magic, level, price and class from the book's position
 * in its list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ItemListManager
/// </summary>
public class ItemListManager : MonoBehaviour
{
    /// <summary>
    /// ふくろ表示
    /// </summary>
    [SerializeField] private string text;

    /// <summary>
    /// RPGSceneManager
    /// </summary>
    public RPGSceneManager RPGSceneManager;

	/// <summary>
	/// NormalItemリスト
	/// </summary>
    public List<NormalItem> NormalItems;
    
    /// <summary>
	/// BookItemリスト
	/// </summary>
    public List<BookItem> BookItems;
    
	/// <summary>
	/// BookMagicリスト
	/// </summary>
    public List<BookMagic> BookMagics;

    /// <summary>
    /// Weaponリスト
    /// </summary>
    public List<Weapon> Weapons = new List<Weapon>();

	/// <summary>
	/// Armorリスト
	/// </summary>
	public List<Armor> Armors = new List<Armor>();

	/// <summary>
	/// Shieldリスト
	/// </summary>
	public List<Shield> Shields = new List<Shield>();
	
	/// <summary>
	/// Helmetリスト
	/// </summary>
	public List<Helmet> Helmets = new List<Helmet>();

	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
		// インデックス用番号想定
		for (int i = 0; i < NormalItems.Count; i++)
		{
			NormalItems[i].ItemNumber = i;
		}
		for (int i = 0; i < BookItems.Count; i++)
		{
			// Books are laid out in blocks of 18 per magic class, three per level. Index 25 gives
			// class value 1, slot j = 7, level 7 / 3 + 1 = 3, price 300 and ItemNumber 1025.
			MagicClass magicClass = (MagicClass)(i / 18);
			int j = i % 18;
			int magicLevel = j / 3 + 1;

			BookItems[i].ItemNumber = i + 1000;
			// BookMagics must be at least as long as BookItems, and each class's magic list needs
			// at least 18 entries, because j runs from 0 to 17.
			BookItems[i].Magic = BookMagics[i];
			BookMagics[i].Magic = RPGSceneManager.MagicManager.MagicList(magicClass)[j];
			BookItems[i].Money = magicLevel * 100;
			BookItems[i].MagicLevel = magicLevel;
			BookItems[i].MagicClass = magicClass;
		}
		for (int i = 0; i < Weapons.Count; i++)
		{
			Weapons[i].ItemNumber = i + 2000;
		}
		for (int i = 0; i < Shields.Count; i++)
		{
			Shields[i].ItemNumber = i + 3000;
		}
		for (int i = 0; i < Armors.Count; i++)
		{
			Armors[i].ItemNumber = i + 4000;
		}
		for (int i = 0; i < Helmets.Count; i++)
		{
			Helmets[i].ItemNumber = i + 5000;
		}
	}
}
