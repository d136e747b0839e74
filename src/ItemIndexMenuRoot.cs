using UnityEngine;

/// <summary>
/// ItemIndexMenuRoot
/// アイテム図鑑
/// </summary>
public class ItemIndexMenuRoot : MenuRoot
{
	/// <summary>
	/// Library
	/// </summary>
	[SerializeField] Library Library;
	
	/// <summary>
	/// 図鑑管理
	/// </summary>
	[SerializeField] ItemIndex ItemIndex;
	
	/// <summary>
	/// 閲覧済み色
	/// </summary>
	[SerializeField] Color colorOpened;
	
	/// <summary>
	/// 未閲覧
	/// </summary>
	[SerializeField] Color colorNotOpened;

	/// <summary>
	/// 最大スクロール値
	/// </summary>
	protected override int MaxScroll
	{
		get
		{
			// Can go negative if the catalogue is shorter than the visible rows.
			return ItemIndex.ItemList.Count - ActiveItemCount;
		}
	}

	/// <summary>
	/// 表示中のリストの項目から指定した要素を出す
	/// </summary>
	/// <param name="idx"></param>
	/// <returns></returns>
	private Item GetItem(int idx)
	{
		// Rows past the end of the catalogue return null and are shown as ？？？.
		if (idx + Scroll < ItemIndex.ItemList.Count)
		{
			return ItemIndex.ItemList[idx + Scroll];
		}
		
		return null;
	}

	/// <summary>
	/// ChangeMenuRoot
	/// </summary>
	public override void ChangeMenuRoot()
	{
		// 親処理
		base.ChangeMenuRoot();

		// Shows seen count over catalogue size, e.g. 45/120.
		Library.Message.text = Localize.Get("LIBRARY_MESSAGE7", Local.OTHER) + ItemIndex.ItemIndexList.Count.ToString() + "/" + ItemIndex.ItemList.Count.ToString();
	}
	
	/// <summary>
	/// インデックス設定
	/// </summary>
	protected override void IndexSetting()
	{
		// 親処理
		base.IndexSetting();

		// 表示設定
		SetMenuItemText();

		// パーツ入れ替え
		ItemIndex.UpdateDescription(GetItem(_index));
	}

	/// <summary>
	/// スクロールセット
	/// </summary>
	/// <param name="value"></param>
	protected override void ScrollSet(int value)
	{
		// 親処理
		base.ScrollSet(value);

		// 表示設定
		SetMenuItemText();
		
		// パーツ入れ替え
		ItemIndex.UpdateDescription(GetItem(_index));
	}

	/// <summary>
	/// 表示設定
	/// </summary>
	private void SetMenuItemText()
	{
		for (int i = 0; i < MenuItems.Length; i++)
		{
			// Row numbers are 1-based and include the scroll offset: row 0 at scroll 10 shows 11.
			string number = (i + Scroll + 1).ToString() + ":<indent=20>";
			if (GetItem(i) == null)
			{
				MenuItems[i].Text = number + "？？？";
				MenuItems[i].TextObj.color = colorNotOpened;
			}
			else if (ItemIndex.ItemIndexList.Contains(GetItem(i)))
			{
				MenuItems[i].Text = number + GetItem(i).NameItem;
				MenuItems[i].TextObj.color = colorOpened;
			}
			else
			{
				MenuItems[i].Text = number + "？？？";
				MenuItems[i].TextObj.color = colorNotOpened;
			}
		}
	}

	/// <summary>
	/// 左送り
	/// </summary>
	public override void InputL()
	{
		// 親処理
		base.InputL();

		int beforeIndex = _index;

		// Paging left from the top wraps to the last page.
		if (Scroll == 0)
		{
			// 最下部
			Scroll = MaxScroll;
		}
		else
		{
			// Steps back one full page; a result below zero is left for the base Scroll setter to
			// handle.
			Scroll = Scroll - MenuItems.Length;
		}

		// Restores the cursor row so paging keeps the same line selected.
		Index = beforeIndex;

		// 効果音
		AudioManager.PlayDecideSE();
	}

	/// <summary>
	/// 右送り
	/// </summary>
	public override void InputR()
	{
		// 親処理
		base.InputR();

		int beforeIndex = _index;

		// Wrap only happens on exact equality with MaxScroll.
		if (Scroll == MaxScroll)
		{
			// 最下部
			Scroll = 0;
		}
		else
		{
			// Steps forward one full page.
			Scroll = Scroll + MenuItems.Length;
		}

		Index = beforeIndex;

		// 効果音
		AudioManager.PlayDecideSE();
	}
}
