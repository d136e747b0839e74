/*
 * A trap asset. When stepped on, it shows its name, plays the poison flash over the player, zeroes
 * the MP of every non-null party member, and shows a closing message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "Trap/Magic")]
public class TrapMagic : Trap
{
	public override IEnumerator OnTile(RPGSceneManager manager)
	{
		yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE11", Local.OTHER).Replace("{name}", this.TrapName), null, true, false);
		yield return new WaitForSeconds(0.2f);
		yield return manager.Flash.FlashPoison(manager.Player);
		yield return new WaitForSeconds(0.8f);
		for (int i = 0; i < manager.BattleManager.Party.Length; i++)
		{
			if (manager.BattleManager.Party[i] != null)
			{
				// MP is an array, and every slot is set to zero, not only the first.
				for (int j = 0; j < manager.BattleManager.Party[i].BattleParameter.MP.Length; j++)
				{
					manager.BattleManager.Party[i].BattleParameter.MP[j] = 0;
				}
			}
		}
		yield return manager.MessageWindow.ShowMessage(Localize.Get("TRAP_MESSAGE14", Local.OTHER), null, true, false);
		yield break;
	}
}
