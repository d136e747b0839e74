/*
 * Breakable rubble tile: a special command blinks it out, shows a message and records the break
 * per position and in the shared HasBrokenRubble flag, which also ends the touch hint about the
 * second character's skill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTileAttackBroken : MapEventTile
{
    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield return RPGSceneManager.MessageWindow.ShowMessage(Message);
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // Any command breaks it; three 0.25 s blinks then ten 0.1 s blinks take 1.75 s before the
        // tile stays hidden.
        for (int i = 0; i < 3; i++)
        {
            gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }

        for (int i = 0; i < 10; i++)
        {
            gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }

        gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE62", Local.OTHER));

        // Break state is stored after the message closes and before BreakTile runs.
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
        RPGSceneManager.EventFlag.HasBrokenRubble = true;
        BreakTile();
        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }

    /// <summary>
    /// True only while the rubble is intact and the second player has joined.
    /// </summary>
    public override bool IsTouchEvent(Vector3Int dir) =>
        !RPGSceneManager.EventFlag.HasBrokenRubble && RPGSceneManager.EventFlag.IsAddedSecondPlayer;

    public override IEnumerator TouchTile(Player player, Vector3Int dir)
    {
        // The {name} and {skill} placeholders take the second character's name and the localized
        // command name.
        string message = Localize.Get("TUTORIAL_MESSAGE01", Local.OTHER)
            .Replace("{name}", RPGSceneManager.BattleManager.SecondCharacterName)
            .Replace("{skill}", Localize.Get($"RACE_COMMAND_NAME_ANTHRO", Local.OTHER));
        
        yield return RPGSceneManager.MessageWindow.ShowMessage(message);
    }
}
