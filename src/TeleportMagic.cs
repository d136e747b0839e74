/*
 * Escape spell. In battle it plays a staged sequence of effects and hide animations over the
 * party, then closes the battle. In the field, inside a dungeon, it opens DungeonMap in warp mode,
 * turns the chosen cell into a position, and stores a coroutine in RPGSceneManager.EndMenuCroutine
 * that moves the player there instead of running it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Windows;

[CreateAssetMenu(menuName = "Magic/Teleport")]
public class TeleportMagic : Magic
{
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        var BattleSystem = RPGSceneManager.BattleSystem;
        float battleSpeed = BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        yield return base.BattleAction(RPGSceneManager, party, target);
        // At speed 1, effects start at 0.5 s and hide animations at 0.9 s, each staggered 0.2 s
        // per present member, and the battle closes at 3.9 s.
        yield return new WaitForSeconds(0.5f / battleSpeed);
        // Started on BattleSystem so they keep running while this coroutine waits.
        BattleSystem.StartCoroutine(AnimationCo(RPGSceneManager));
        yield return new WaitForSeconds(0.4f / battleSpeed);
        BattleSystem.StartCoroutine(PlayerHideCo(RPGSceneManager));
        yield return new WaitForSeconds(3f / battleSpeed);
        BattleSystem.IsRun = true;//上で押した時にDestroyしてしまい、BattleOpenに戻れなくなることを防ぐ。
        BattleSystem.CloseBattle(false);
    }

    private IEnumerator AnimationCo(RPGSceneManager RPGSceneManager)
    {
        var BattleSystem = RPGSceneManager.BattleSystem;
        float battleSpeed = BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] != null)
            {
                GameObject inst = Instantiate(BattleEffect, BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition, Quaternion.identity, BattleSystem.BattleImageController.transform);
                inst.gameObject.transform.localPosition = BattleSystem.BattleImageController.battlePlayerImages[i].gameObject.transform.localPosition;
                inst.GetComponent<Animator>().SetFloat("speed", battleSpeed);
                yield return new WaitForSeconds(0.2f / battleSpeed);
            }
        }
    }

    private IEnumerator PlayerHideCo(RPGSceneManager RPGSceneManager)
    {
        var BattleSystem = RPGSceneManager.BattleSystem;
        float battleSpeed = BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] != null)
            {

                BattleSystem.BattleImageController.PlayAnime(i, "PlayerHide");
                yield return new WaitForSeconds(0.2f / battleSpeed);
            }
        }
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        if (RPGSceneManager.InDungeon)
        {
            yield return RPGSceneManager.DungeonMap.OpenMap(RPGSceneManager.MapManager, true);
            // A negative PosNum means the player cancelled or picked a cell that was not accepted.
            if (RPGSceneManager.DungeonMap.PosNum < 0)
            {
                yield return false;
            }
            else
            {
                // PosNum packs x + y * 20, so PosNum 45 becomes (5, 2), with the viewed floor as
                // z.
                Vector3Int d = new Vector3Int(RPGSceneManager.DungeonMap.PosNum % 20, RPGSceneManager.DungeonMap.PosNum / 20, RPGSceneManager.DungeonMap.ViewFloor);
                RPGSceneManager.EndMenuCroutine = EndMenuCroutine(RPGSceneManager, d);
                yield return true;
            }

        }
        else
        {
            // Outside a dungeon the spell fails with false.
            yield return false;
        }
    }

    private IEnumerator EndMenuCroutine(RPGSceneManager RPGSceneManager, Vector3Int pos)
    {
        yield return new WaitForSeconds(0.3f);
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE08", Local.OTHER));
        // Floors 10 and above, or a current map that forbids exiting, end with a refusal message
        // and no move.
        if (pos.z >= 10 || !RPGSceneManager.ActiveMap.IsEnableExit)
        {
            yield return new WaitForSeconds(0.3f);
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE54", Local.OTHER));
            yield break;
        }
        // The floor is loaded first, then the player is placed, then the room tiles are rebuilt
        // around the new position.
        yield return RPGSceneManager.MapManager.SetFloorNum(pos.z);
        RPGSceneManager.SetPlayer(pos);
        RPGSceneManager.ActiveMap.InRoomTile.InitTile(pos);
    }
}
