/*
 * A thief command. In battle it steals from one random enemy; in the field it steals from the NPC
 * the player is facing. BattleAction stores the scene manager in a field and plays a
 * there-and-back jump through MovePlayer. It then rolls StatusAttack for success and, while the
 * battle still allows stealing, gives either an item or the enemy's Money. An item steal falls
 * back to money when the party already holds nine or more of that item. The field branch uses the
 * NPC's own Items list and sets its IsStolen flag.
 */
using System.Collections;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(menuName = "Command/Thief")]
public class CommandThief : SpecialCommand
{
    /// <summary>
    /// Set at the start of BattleAction and read by MovePlayer, so MovePlayer must only run after
    /// BattleAction has assigned it.
    /// </summary>
    private RPGSceneManager rpgSceneManager;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        this.rpgSceneManager = RPGSceneManager;

        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;

        // The enemy comes from RandomTarget; the target parameter is not used.
        int randomTarget = RPGSceneManager.BattleSystem.RandomTarget();

        var name = BattleManager.Party[party].charaName;
        var eName = RPGSceneManager.BattleSystem.Encounter.Enemies[randomTarget].Name;

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION8", Local.OTHER).Replace("{name}", name);

        AudioManager.PlaySE(commandSE);
        yield return MovePlayer(party, randomTarget);

        // The success roll is made before the IsEnableSteal check, so it happens even when
        // stealing is no longer allowed.
        bool Result = BattleManager.StatusAttack(BattleManager.Party[party].BattleParameter,
                        RPGSceneManager.BattleSystem.Encounter.Enemies[randomTarget].Data, Condition.ふつう);

        // IsEnableSteal is a battle-wide flag: once a steal succeeds below, it is cleared, and
        // later attempts only show BATTLE_PARTY_ACTION7 until it is set again.
        if (!RPGSceneManager.BattleSystem.IsEnableSteal)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION7", Local.OTHER);
        }
        else if (Result)
        {
            var dropItem = RPGSceneManager.BattleSystem.Encounter.Enemies[randomTarget].GetItem();
            // An item the party already holds nine or more times is discarded, which turns the
            // steal into a money steal; e.g. holding exactly 9 copies gives Money instead.
            if (dropItem != null &&
            BattleManager.Items.Where(obj => obj == dropItem).Count() >= 9)
            {
                dropItem = null;
            }

            if (dropItem == null)
            {
                // The enemy's whole Money value is added, and the message shows it in full-width
                // characters with a G suffix.
                var afterMoney = RPGSceneManager.BattleSystem.Encounter.Enemies[randomTarget].Money;
                RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION15", Local.OTHER).Replace("{item}", StringWidthConverter.ConvertToFullWidth(afterMoney.ToString() + "G"))
                    .Replace("{enemy}", eName);
                BattleManager.Money += afterMoney;
            }
            else
            {
                RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION15", Local.OTHER).Replace("{item}", dropItem.NameItem)
                    .Replace("{enemy}", eName);
                BattleManager.ItemsAdd(dropItem, true);
            }

            // Cleared after either an item or money is taken, so only one steal succeeds while the
            // flag stays off.
            RPGSceneManager.BattleSystem.IsEnableSteal = false;
        }
        else
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION9", Local.OTHER);
        }

        yield return new WaitForSeconds(1f / battleSpeed);
    }

    private IEnumerator MovePlayer(int party, int enemy)
    {
        var playerTranform = rpgSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].transform;
        var defaultPos = playerTranform.position;
        var targetPos = rpgSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemy].transform.position + new Vector3(1f, 0f, 0f);
        // The arc pivots on a point 5 units above the midpoint, so the Slerp of the two offsets
        // swings the sprite up and over instead of moving it in a straight line.
        var centerPos = (defaultPos + targetPos) / 2 + new Vector3(0f, 5f, 0f);

        rpgSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerStopAction");
        // deltaT is fixed from the first frame's Time.deltaTime; e.g. 1/60 s at speed 1 gives
        // 0.05, so each leg runs 20 frames. The outward Slerp uses 1.5 times that step, reaching t
        // = 1 after about 14 frames and then holding at the target, since Slerp clamps t.
        var deltaT = 3 * Time.deltaTime * rpgSceneManager.BattleSystem.BattleSpeed;
        var i = 0;
        var playEnemyAnime = false;
        do
        {
            var v = Vector3.Slerp(defaultPos - centerPos, targetPos - centerPos, i * deltaT * 1.5f);
            playerTranform.position = v + centerPos;
            i++;
            yield return null;

            if (i * deltaT >= 0.7f && !playEnemyAnime)
            {
                playEnemyAnime = true;
            }
        } while (i * deltaT < 1f);
        // Snapping to the exact endpoint removes any offset left by the frame-stepped loop.
        playerTranform.position = targetPos;
        yield return new WaitForSeconds(0.2f / rpgSceneManager.BattleSystem.BattleSpeed);
        // Flipping X makes the sprite face the way back; scale is set back to 1 after the return
        // leg.
        playerTranform.localScale = new Vector3(-1, 1, 1);
        rpgSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerDefault");
        i = 0;
        do
        {
            // The return is a straight Lerp at the plain step, so it takes the same number of
            // frames as the outward leg but has no arc; its last frame stops at t = 0.95 before
            // the snap below.
            playerTranform.position = Vector3.Lerp(targetPos, defaultPos, i * deltaT);
            i++;
            yield return null;
        } while (i * deltaT < 1f);
        playerTranform.position = defaultPos;
        playerTranform.localScale = new Vector3(1, 1, 1);
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        var msg = new System.Collections.Generic.List<string>();
        string name = RPGSceneManager.BattleManager.Party[party].CharaName;
        Vector3Int frontPos = RPGSceneManager.Player.Pos + RPGSceneManager.Player.PlayerDirection;
        Map.Mass mData = RPGSceneManager.ActiveMap.GetMassData(frontPos);
        // Only NPCs with IsNotHuman false can be robbed; a non-human NPC falls through to the
        // IsEnableUseCommand branch.
        if (mData.character is NPC npc && npc.IsNotHuman == false)
        {
            msg.Add(Localize.Get("BATTLE_PARTY_ACTION10", Local.OTHER).Replace("{name}", name));

            if (npc.IsStolen || npc.Items.Count == 0)
            {
                msg.Add(Localize.Get("BATTLE_PARTY_ACTION7", Local.OTHER));
                yield return RPGSceneManager.MessageWindow.ShowMessage("", msg, true, false);
            }
            else
            {
                // Random.Range with int bounds excludes the upper bound, so the index ranges from
                // 0 to Count-1.
                var randomItem = npc.Items[Random.Range(0, npc.Items.Count)];
                // The same nine-copy limit as in battle applies, but there is no money fallback
                // here: the steal fails and IsStolen stays false.
                if (RPGSceneManager.BattleManager.Items.Where(obj => obj == randomItem).Count() >= 9)
                {
                    msg.Add(Localize.Get("BATTLE_PARTY_ACTION9", Local.OTHER));
                    yield return RPGSceneManager.MessageWindow.ShowMessage("", msg, true, false);
                }
                else
                {
                    msg.Add(Localize.Get("BATTLE_PARTY_ACTION6", Local.OTHER).Replace("{item}", randomItem.NameItem));
                    yield return RPGSceneManager.MessageWindow.ShowMessage("", msg, true, false);
                    // The item is added only after the message has been shown; IsStolen then
                    // blocks any further steal from this NPC.
                    RPGSceneManager.BattleManager.ItemsAdd(randomItem, true);
                    npc.IsStolen = true;

                    AchievementManager.SetAchievement("ACHIEVEMENT_19");
                }
            }
        }
        else if (mData.character is NPC _npc && _npc.IsEnableUseCommand(this))
        {
            yield return _npc.UseCommandNPC(this);
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(
                Localize.Get("BATTLE_PARTY_ACTION11", Local.OTHER)
                , null, true, false);
        }
    }
}
