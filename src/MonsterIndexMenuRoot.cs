using UnityEngine;

/// <summary>
/// MonsterIndexMenuRoot
/// 敵図鑑
/// </summary>
public class MonsterIndexMenuRoot : MenuRoot
{
	/// <summary>
	/// Library
	/// </summary>
	[SerializeField] Library Library;
	
	/// <summary>
	/// 図鑑管理
	/// </summary>
	[SerializeField] MonsterIndex MonsterIndex;
	
	/// <summary>
	/// 図鑑表示
	/// </summary>
	[SerializeField] MonsterIndexPage MonsterIndexPage;
	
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
			// Same paging bound as the item index, over the enemy list.
			return MonsterIndex.EnemyList.Count - ActiveItemCount;
		}
	}

	/// <summary>
	/// 表示中のリストの項目から指定した要素を出す
	/// </summary>
	/// <param name="idx"></param>
	/// <returns></returns>
	private Enemy GetEnemy(int idx)
	{
		// Rows past the end of the list return null.
		if (idx + Scroll < MonsterIndex.EnemyList.Count)
		{
			return MonsterIndex.EnemyList[idx + Scroll];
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

		// Unlike the item index, no seen count is shown here.
		Library.Message.text = Localize.Get("LIBRARY_MESSAGE6", Local.OTHER);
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
		SetMonsterIndexPage();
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
		SetMonsterIndexPage();
	}

	/// <summary>
	/// 表示設定
	/// </summary>
	private void SetMenuItemText()
	{
		for (int i = 0; i < MenuItems.Length; i++)
		{
			// 1-based row number including scroll offset.
			string number = (i + Scroll + 1).ToString() + ":<indent=20>";
			if (GetEnemy(i) == null)
			{
				MenuItems[i].Text = number + "？？？";
				MenuItems[i].TextObj.color = colorNotOpened;
			}
			else if (MonsterIndex.EnemyIndexLookList.Contains(GetEnemy(i)))
			{
				MenuItems[i].Text = number + GetEnemy(i).Name;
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
	/// 敵図鑑表示設定
	/// </summary>
	private void SetMonsterIndexPage()
	{
		// Leaves the previous page visible when the cursor is on an empty row.
		if (GetEnemy(_index) == null)
		{
			return;
		}

		MonsterIndexPage.SetText(
			GetEnemy(_index), 
			false, 
			!MonsterIndex.EnemyIndexList.Contains(GetEnemy(_index)),
			!MonsterIndex.EnemyIndexLookList.Contains(GetEnemy(_index)), 
			false
		);
		MonsterIndexPage.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// キャンセル
	/// </summary>
	public override void InputCancel()
	{
		// 親処理
		base.InputCancel();

		// Hide the page on leaving so it is not visible over other library menus.
		MonsterIndexPage.gameObject.SetActive(false);
	}

	/// <summary>
	/// 左送り
	/// </summary>
	public override void InputL()
	{
		// 親処理
		base.InputL();

		int beforeIndex = _index;

		// Left from the first page wraps to the last.
		if (Scroll == 0)
		{
			// 最下部
			Scroll = MaxScroll;
		}
		else
		{
			Scroll = Scroll - MenuItems.Length;
		}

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

		// Right from the last page wraps to the first; other values step a page.
		if (Scroll == MaxScroll)
		{
			// 最下部
			Scroll = 0;
		}
		else
		{
			Scroll = Scroll + MenuItems.Length;
		}

		// Keeps the same cursor row after paging.
		Index = beforeIndex;

		// 効果音
		AudioManager.PlayDecideSE();
	}
}
