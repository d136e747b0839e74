/*
 * Field spell that lifts the party up one floor when cast while standing on the configured
 * trapHole trap, and otherwise plays a short bump against the ceiling. FieldAction only decides
 * what happens: it yields false outside a dungeon. Inside one, it works out isUp, stores the
 * caster's name and hands EndMenuCroutine to RPGSceneManager before yielding true. That coroutine
 * runs later and reads isUp and charaName from fields, so FieldAction must set them first. Because
 * they are fields on the asset, each cast overwrites them.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/Lift")]
public class LiftMagic : Magic
{
    [SerializeField]
    private Trap trapHole;
    private bool isUp;
    private string charaName;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        if (!RPGSceneManager.InDungeon)
        {
            isUp = false;
            yield return false;
        }
        else
        {
            charaName = RPGSceneManager.BattleManager.Party[party].CharaName;
            // On the top floor there is nothing above, so the lift never happens.
            if (RPGSceneManager.MapManager.Floor == RPGSceneManager.MapManager.FloorMax)
            {
                isUp = false;
            }
            else
            {
                int floor = RPGSceneManager.MapManager.Floor;
                var mappingList = new System.Collections.Generic.List<Vector3Int>();
                Map map = RPGSceneManager.MapManager.DungeonMaps[floor];
                // The current floor's map is rebuilt with its saved open-trap and broken-event
                // state, so that GetMassData below sees the trap at the player's cell.
                map.InitMap(RPGSceneManager.MapManager, Vector3Int.zero, RPGSceneManager.MapManager.MapSaveData.IsOpenTrap[floor], RPGSceneManager.MapManager.MapSaveData.IsBrokenEventMass[floor], mappingList);
                RPGSceneManager.MapManager.UpdateTrapVisual(map);
                map.SetHide();

                if (map.GetMassData(RPGSceneManager.Player.Pos).trap == trapHole)
                {
                    // The mapped flags form a flat array of 20-wide rows, so cell (3, 2) is index
                    // 3 + 2 * 20 = 43.
                    if (RPGSceneManager.MapManager.MapSaveData.IsMapped[RPGSceneManager.MapManager.Floor][RPGSceneManager.Player.Pos.x + RPGSceneManager.Player.Pos.y * 20])
                    {
                        isUp = true;
                    }
                    else
                    {
                        isUp = true;
                    }
                }
                else
                {
                    isUp = false;
                }
            }

            RPGSceneManager.EndMenuCroutine = EndMenuCroutine(RPGSceneManager);
            yield return true;
        }
    }

    IEnumerator EndMenuCroutine(RPGSceneManager RPGSceneManager)
    {
        string msg = Localize.Get("MAGIC_FIELD_MESSAGE01", Local.OTHER);

        yield return new WaitForSeconds(0.3f);
        yield return RPGSceneManager.MessageWindow.ShowMessage(msg);

        if (isUp)
        {
            Vector3Int pos = RPGSceneManager.Player.Pos;
            int layer = RPGSceneManager.Player.GetLayer;
            // Moves up by i/100 each frame for 100 frames, which is 0 + 0.01 + ... + 0.99 = 49.5
            // units in total.
            for (int i = 0; i < 100; i++)
            {
                RPGSceneManager.Player.transform.position += Vector3.up * i / 100;
                yield return null;
            }

            // The layer is forced to 0 during the floor change and restored afterwards.
            RPGSceneManager.Player.SetLayer(0);
            // Pos is put back to the grid cell saved before the rise, since the transform was
            // moved by hand.
            RPGSceneManager.Player.Pos = pos;
            AchievementManager.SetAchievement("ACHIEVEMENT_23");
            yield return RPGSceneManager.MapManager.UpStair();
            RPGSceneManager.Player.SetLayer(layer);
        }
        else
        {
            Vector3Int pos = RPGSceneManager.Player.Pos;
            // Rises 0.01 * (0 + ... + 29) = 4.35 units. The loop after AttackWall sinks by the
            // same steps, so the player ends where they started.
            for (int layer = 0; layer < 30; layer++)
            {
                RPGSceneManager.Player.transform.position += Vector3.up * layer / 100;
                yield return null;
            }

            yield return RPGSceneManager.MapManager.AttackWall(RPGSceneManager.Player.Pos);

            for (int layer = 0; layer < 30; layer++)
            {
                RPGSceneManager.Player.transform.position -= Vector3.up * layer / 100;
                yield return null;
            }

            RPGSceneManager.Player.Pos = pos;

            // {name} is filled from charaName, captured earlier in FieldAction.
            msg = Localize.Get("MAGIC_FIELD_MESSAGE02", Local.OTHER).Replace("{name}", charaName);
            yield return RPGSceneManager.MessageWindow.ShowMessage(msg);
        }
    }
}
