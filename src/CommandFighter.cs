/*
 * Implements a special command. Its battle action applies an attack buff only for the damage
 * calculation, leaps the attacker in an arc to the enemy and back, and charges the attacker HP.
 * Its field action strikes the tile in front of the player. BattleAction stores the scene manager
 * in a field before calling MovePlayer, which reads that field, so MovePlayer works only after
 * BattleAction has set it. In the field the tile ahead picks the outcome in a fixed order: an
 * event tile that accepts this command, then a door, then an occupant, then a blocked square, else
 * a no-skill message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Fighter")]
public class CommandFighter : SpecialCommand
{
    /// <summary>
    /// Assigned at the start of each BattleAction and read only by MovePlayer.
    /// </summary>
    private RPGSceneManager rpgSceneManager;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        rpgSceneManager = RPGSceneManager;
        float BattleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        // The buff turn is raised only around the TargetChangeAttack call and lowered right after.
        // The attack is computed with the buff, but no lasting turn is added.
        BattleManager.Party[party].BattleParameter.atkBuffTurn++;
        
        int targetNumber = RPGSceneManager.BattleSystem.TargetNumber(target);

        int damage = 0;
        int clitical = 0;
        bool isMiss = false;
        // The target index is passed by reference and may be changed by the call. The message,
        // leap and damage below therefore use the index actually attacked. A damage of 0 leads to
        // the miss branch.
        RPGSceneManager.BattleSystem.TargetChangeAttack(party, ref targetNumber, ref damage, ref clitical, ref isMiss, false);

        BattleManager.Party[party].BattleParameter.atkBuffTurn--;

        string charaName = BattleManager.Party[party].charaName;

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION19", Local.OTHER).Replace("{name}", charaName).Replace("{enemy}", RPGSceneManager.BattleSystem.Encounter.Enemies[targetNumber].Name);

        AudioManager.PlaySE(commandSE);

        yield return MovePlayer(party, targetNumber);

        // The strike costs the attacker a quarter of max HP, but never more than current HP
        // minus 1: MaxHP 100 and HP 60 give 25, HP 25 gives 24, HP 20 gives 19.
        int newHP = BattleManager.Party[party].BattleParameter.MaxHP / 4;
        if (newHP >= BattleManager.Party[party].BattleParameter.HP)
        {
            newHP = BattleManager.Party[party].BattleParameter.HP - 1;
        }

        // The computed HP cost is passed only on the hit path; a miss plays the enemy miss
        // sequence with the target index alone.
        if (damage == 0)
        {
            yield return RPGSceneManager.BattleSystem.EnemyMiss(targetNumber);
        }
        else
        {
            yield return RPGSceneManager.BattleSystem.PlayerAndEnemyDamage(party, newHP, targetNumber, damage);
        }

        // Runs after either branch, so defeated enemies are processed whether the strike hit or
        // missed.
        yield return RPGSceneManager.BattleSystem.EnemyDead();



        yield return new WaitForSeconds(0.2f / BattleSpeed);
    }

    /// <summary>
    /// Moves the attacker's image in an arc to one unit right of the enemy, starts the hit
    /// reaction, then returns it mirrored. deltaT is fixed from the first frame's deltaTime and
    /// BattleSpeed, and each loop pass advances the frame counter i. With deltaTime 1/60 and speed
    /// 1, deltaT is 0.05. The Slerp factor i*deltaT*2.5 reaches 1 at frame 8 and Slerp clamps
    /// there. The hit plays around frame 14, and the outbound loop ends at frame 20.
    /// </summary>
    private IEnumerator MovePlayer(int party, int enemy)
    {
        Transform playerTranform = rpgSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].transform;
        Vector3 defaultPos = playerTranform.position;
        Vector3 targetPos = rpgSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemy].transform.position + new Vector3(1, 0, 0);

        // The arc is built around a point 10 units below the midpoint. Subtracting it before Slerp
        // and adding it back afterward bends the path instead of running it straight.
        Vector3 centerPos = (defaultPos + targetPos) / 2 + new Vector3(0, -10, 0);

        rpgSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerStopAction");

        float deltaT = 3 * Time.deltaTime * rpgSceneManager.BattleSystem.BattleSpeed;
        int i = 0;
        bool playEnemyAnime = false;
        do
        {
            Vector3 pos = Vector3.Slerp(defaultPos - centerPos, targetPos - centerPos, i * deltaT*2.5f);
            playerTranform.position = pos + centerPos;
            i++;
            yield return null;
            // playEnemyAnime limits the hit reaction to one play per leap, even though the
            // condition stays true on later frames.
            if (i * deltaT >= 0.7f && !playEnemyAnime)
            {
                rpgSceneManager.BattleSystem.EnemyImageController.PlayHit(enemy, 0);
                playEnemyAnime = true;
            }
        } while (i * deltaT < 1f);

        playerTranform.position = targetPos;
        rpgSceneManager.BattleSystem.EnemyImageController.PlayAnime(enemy, "EnemyHitKoutai");
        yield return new WaitForSeconds(0.2f / rpgSceneManager.BattleSystem.BattleSpeed);
        // Setting x scale to -1 mirrors the image for the return leg. The original scale is
        // restored once the image is back.
        playerTranform.localScale = new Vector3(-1, 1, 1);
        rpgSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerDefault");

        i = 0;
        do
        {
            // The return is a straight Lerp over the same number of frames as the outbound leg.
            // Afterwards the position is snapped to defaultPos to remove any rounding gap.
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
        List<string> messageConents = new List<string>();

        string charaName = RPGSceneManager.BattleManager.Party[party].CharaName;

        messageConents.Add(Localize.Get("FIELD_PARTY_ACTION3", Local.OTHER).Replace("{name}", charaName));

        Vector3Int frontPos = RPGSceneManager.Player.Pos + RPGSceneManager.Player.PlayerDirection;

        Map.Mass mass = RPGSceneManager.ActiveMap.GetMassData(frontPos);

        // An event tile that accepts this command wins over a door, occupant or blocked square on
        // the same position.
        if(mass.mapEventTile != null && mass.mapEventTile.IsEnableUseCommand(this))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", messageConents);
            yield return RPGSceneManager.MapManager.AttackWall(frontPos);
            yield return mass.mapEventTile.UseCommandTile(this, null);
        }
        else if (mass.isDoor)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", messageConents);

            yield return RPGSceneManager.MapManager.AttackWall(frontPos);
            yield return RPGSceneManager.MapManager.OpenDoor(frontPos);
            yield return new WaitForSeconds(0.5f);
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("FIELD_PARTY_ACTION4", Local.OTHER).Replace("{name}", charaName));
        }
        else if (mass.character != null)
        {
            // The occupant is treated as an NPC. If it accepts the command it is struck and
            // handles the command. The tile is then read again, so the follow-up message appears
            // only while the square is still not movable.
            if (((NPC)mass.character).IsEnableUseCommand(this))
            {
                yield return RPGSceneManager.MapManager.AttackWall(frontPos);
                yield return ((NPC)mass.character).UseCommandNPC(this);
                if (RPGSceneManager.ActiveMap.GetMassData(frontPos).isMovable ==false)
                {
                    yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE02", Local.OTHER).Replace("{name}", charaName));
                }
            }
            else
            {
                yield return ((NPC)mass.character).TackleCo(Localize.Get("FIELD_PARTY_ACTION5", Local.OTHER).Replace("{name}", charaName));
            }
        }
        else if (!mass.isMovable)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", messageConents);
            yield return RPGSceneManager.MapManager.AttackWall(frontPos);
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE02", Local.OTHER).Replace("{name}", charaName));
        }
        else
        {
            // On open ground the no-skill text is appended after the opening line, and both show
            // in one window.
            messageConents.Add(Localize.Get("BATTLE_NONE_SKILL", Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", messageConents);
        }
    }
}
