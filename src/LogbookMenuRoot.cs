/*
 * A library menu entry that pages through a chosen logbook's localized text keys one at a time in
 * the shared message box, then closes itself. The cursor index selects one of six key lists, and
 * the decide coroutine moves to the next page on each decide or cancel press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LogbookMenuRoot
/// </summary>
public class LogbookMenuRoot : MenuRoot
{
	/// <summary>
	/// TextMeshKeyIcon
	/// </summary>
	[SerializeField] private TextMeshKeyIcon TextMeshKeyIcon;

	/// <summary>
	/// ログ1
	/// </summary>
	[SerializeField] private List<string> logbook1;
	
	/// <summary>
	/// ログ2
	/// </summary>
	[SerializeField] private List<string> logbook2;
	
	/// <summary>
	/// ログ3
	/// </summary>
	[SerializeField] private List<string> logbook3;
	
	/// <summary>
	/// ログ4
	/// </summary>
	[SerializeField] private List<string> logbook4;
	
	/// <summary>
	/// ログ5
	/// </summary>
	[SerializeField] private List<string> logbook5;
		
	/// <summary>
	/// ログ6
	/// </summary>
	[SerializeField] private List<string> logbook6;
    
	/// <summary>
	/// 表示中のログ
	/// </summary>
	private List<string> LogbookKey
	{
		get
		{
			switch (_index)
			{
				case 0:
					return logbook1;
				case 1:
					return logbook2;
				case 2:
					return logbook3;
				case 3:
					return logbook4;
				case 4:
					return logbook5;
				case 5:
					return logbook6;
				default:
					// Any index outside 0 to 5 falls back to the first log.
					return logbook1;
			}
		}
	}

	/// <summary>
	/// ChangeMenuRoot
	/// </summary>
	public override void ChangeMenuRoot()
	{
		base.ChangeMenuRoot();

		// 操作説明
		TextMeshKeyIcon.text = Localize.Get("LIBRARY_MESSAGE8", Local.OTHER);	
	}

	public override IEnumerator InputDecideCo()
	{
		for (int i = 0; i < LogbookKey.Count; i++)
		{
			// 効果音
			AudioManager.PlayDecideSE();

			TextMeshKeyIcon.text = Localize.Get(LogbookKey[i], Local.OTHER);

			// Waiting one frame stops the press that opened or advanced the log from also ending
			// the wait below.
			yield return null;

			// キー入力受付
			while (PlayerInputManager.IsInputEnable
				&& !PlayerInputManager.DecideTriggered 
				&& !PlayerInputManager.CancelTriggered)
			{
				yield return null;
			}
		}

		yield return null;

		// After the last page, or straight away for an empty list, the menu leaves through the
		// cancel path.
		InputCancel();
	}
}
