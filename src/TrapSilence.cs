/*
 * A trap asset that silences the party. It shows the trap's name and stops with a no-effect
 * message if the active map has defence. Otherwise it collects one line for each member changed to
 * ちんもく. The flash, the sub menu refresh and the collected lines appear only when at least one
 * member was changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "Trap/Silence")]
public class TrapSilence : Trap
{
	/// <summary>
	/// Silences every member in the ふつう condition that does not guard against ちんもく. Each affected
	/// member gets one message line.
	/// </summary>
	public override IEnumerator OnTile(RPGSceneManager manager)
	{
		yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE11", Local.OTHER).Replace("{name}", this.TrapName), null, true, false);
		// Unlike the poison trap, this defence branch shows its message with no 0.8 s delay first.
		if (manager.ActiveMap.IsDeffence)
		{
			yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE12", Local.OTHER), null, true, false);
			yield break;
		}
		List<string> messageList = new List<string>();
		for (int i = 0; i < manager.BattleManager.Party.Length; i++)
		{
			BattlePlayer battlePlayer = manager.BattleManager.Party[i];
			if (battlePlayer != null)
			{
				if (battlePlayer.BattleParameter.Condition == Condition.ふつう && !battlePlayer.BattleParameter.IsGuardCondition(Condition.ちんもく))
				{
					messageList.Add(Localize.Get("TRAP_MESSAGE16", Local.OTHER).Replace("{name}", battlePlayer.charaName));
					// The line is built before the condition changes. Members who are already
					// silenced are skipped because they are no longer ふつう.
					battlePlayer.BattleParameter.Condition = Condition.ちんもく;
				}
			}
		}
		if (messageList.Count == 0)
		{
			yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE12", Local.OTHER), null, true, false);
			yield break;
		}
		yield return new WaitForSeconds(0.2f);
		yield return manager.Flash.FlashPoison(manager.Player);
		manager.SubMenu.UpdateSubMenu();
		yield return new WaitForSeconds(0.8f);
		yield return manager.MessageWindow.ShowMessage("", messageList, true, false);
		yield break;
	}
}
