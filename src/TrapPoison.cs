/*
 * A trap asset that can poison one party member. After the name message, a defence flag on the
 * active map cancels it. Otherwise the first randomly drawn member in the ふつう condition becomes
 * どく, followed by a flash, a sub menu refresh and a message that names that member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "Trap/Poison")]
public class TrapPoison : Trap
{
	/// <summary>
	/// Poisons at most one member, chosen at random among those in the ふつう condition, unless the
	/// active map has defence set.
	/// </summary>
	public override IEnumerator OnTile(RPGSceneManager manager)
	{
		yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE11", Local.OTHER).Replace("{name}", this.TrapName), null, true, false);
		if (manager.ActiveMap.IsDeffence)
		{
			yield return new WaitForSeconds(0.8f);
			yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE12", Local.OTHER), null, true, false);
			yield break;
		}
		bool isTrigered = false;
		int party = 0;
		// There are five independent draws from slots 0 to 4, and repeats are possible, so the
		// trap can miss even when an eligible member exists. Party needs at least five entries.
		for (int i = 0; i < 5; i++)
		{
			party = UnityEngine.Random.Range(0, 5);
			if (manager.BattleManager.Party[party] != null && manager.BattleManager.Party[party].BattleParameter.Condition == Condition.ふつう)
			{
				isTrigered = true;
				break;
			}
		}
		yield return new WaitForSeconds(0.2f);
		if (isTrigered)
		{
			manager.BattleManager.Party[party].BattleParameter.Condition = Condition.どく;
			yield return manager.Flash.FlashPoison(manager.Player);
			// The sub menu is refreshed after the condition change so it shows the new status.
			manager.SubMenu.UpdateSubMenu();
			yield return new WaitForSeconds(0.8f);
			yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE13", Local.OTHER).Replace("{name}", manager.BattleManager.Party[party].CharaName), null, false, false);
		}
		else
		{
			yield return new WaitForSeconds(0.8f);
			yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE12", Local.OTHER), null, false, false);
		}
		yield break;
	}
}
