/*
 * Models a barrier tile that shows its text when inspected and a tutorial hint when touched. The
 * hint appears while the barrier is unbroken and the third party member has joined. A special
 * command flickers it, shows a message, sets both the map break flag and
 * EventFlag.HasBrokenBarrier, then destroys it through the base BreakTile.
 */
using System.Collections;
using UnityEngine;
public class MapEventMagic : MapEventTile
{
    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield return RPGSceneManager.MessageWindow.ShowMessage(Message, null, true, false);
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // This is a slow blink, three times 0.05s off and 0.2s on, followed by ten fast 0.05s
        // blinks. Together they take 0.75 + 1.0 = 1.75 seconds before the final hide.
        for(int i=0;i<3;i++)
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
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE69", Local.OTHER), null, true, false);
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
        // Setting HasBrokenBarrier also stops IsTouchEvent from firing the hint again.
        RPGSceneManager.EventFlag.HasBrokenBarrier = true;
        BreakTile();
        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }

    public override bool IsTouchEvent(Vector3Int dir)
    {
        return !RPGSceneManager.EventFlag.HasBrokenBarrier && RPGSceneManager.EventFlag.IsAddedThirdPlayer;
    }

    public override IEnumerator TouchTile(Player player, Vector3Int dir)
    {
        // The hint fills {name} with the third character's name and {skill} with the localized elf
        // race command name.
        string message = Localize.Get("TUTORIAL_MESSAGE02", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.ThirdCharacterName).Replace("{skill}", Localize.Get("RACE_COMMAND_NAME_ELF", Local.OTHER));
        yield return RPGSceneManager.MessageWindow.ShowMessage(message, null, true, false);
    }
}
