using UnityEngine;

/// <summary>
/// Library
/// 図書館
/// </summary>
public class Library : Menu
{
	/// <summary>
	/// MessageText
	/// </summary>
	public TextMeshKeyIcon Message;

	/// <summary>
	/// ChangeMenuItem
	/// </summary>
	/// <param name="menuRoot">MenuRoot</param>
	protected override void ChangeMenuItem(MenuRoot menuRoot)
	{
		// 親処理
		base.ChangeMenuItem(menuRoot);

		// Only the top-level menu sets this message; sub-menus set their own.
		if (menuRoot == FirstMenuRoot)
		{
			Message.text = Localize.Get("LIBRARY_MESSAGE5", Local.OTHER);
		}
	}
}
