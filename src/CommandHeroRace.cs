/*
 * Defines a guard-and-counter command and a dash of up to two tiles. PreBattleAction adds two
 * turns of defense, sets IsDefense and plays an effect on the member; BattleAction strikes an
 * enemy only while IsDefense is still set, then clears the defense. BreakLightning is public; it
 * plays a break effect and clears the same defense, after which BattleAction does nothing.
 * FieldAction moves the player up to two tiles with MoveCo, opening doors or stopping at
 * obstacles. It then uses the command on the blocking tile's event or character, or runs a move
 * event if the player moved and no command was used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/RaceHero")]
public class CommandHeroRace : SpecialCommand
{
    [SerializeField] GameObject BattleEffect;
    [SerializeField] GameObject BattleEffectBreak;
    [SerializeField] AudioClip se;
    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string cName = BattleManager.Party[party].charaName;

        RPGSceneManager.BattleSystem.SystemMessage =
            Localize.Get("BATTLE_PARTY_ACTION4",Local.OTHER).Replace("{name}", cName);
        // defBuffTurn grows by 2 on each call and so stacks with any turns already there, while
        // IsDefense is a plain flag.
        BattleManager.Party[party].BattleParameter.defBuffTurn += 2;
        BattleManager.Party[party].BattleParameter.IsDefense = true;

        AudioManager.PlaySE(commandSE);
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");
        yield return new WaitForSeconds(1f / battleSpeed);
        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerDefault");
        int temp_ = party;
        GameObject effect = Instantiate(BattleEffect, (RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[temp_].gameObject.transform.localPosition), Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
        // Instantiate with a parent treats the position as world space; setting localPosition
        // again places the effect at the member image's local position under
        // BattleImageController.
        effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[temp_].gameObject.transform.localPosition;
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
        yield return new WaitForSeconds(1.4f / battleSpeed);

    }

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string cName = BattleManager.Party[party].charaName;

        // The counter happens only while IsDefense holds; if BreakLightning or anything else has
        // cleared it, the coroutine ends at once.
        if (!BattleManager.Party[party].BattleParameter.IsDefense) yield break;

        RPGSceneManager.BattleSystem.SystemMessage =
            Localize.Get("BATTLE_PARTY_ACTION5",Local.OTHER).Replace("{name}", cName);

        // For Attack 40 the bounds passed are 20 and 60; with Back set the rolled damage is halved
        // rounding up, so 45 becomes (45 + 1) / 2 = 23.
        int damage = BattleManager.RandomInt(BattleManager.Party[party].BattleParameter.Attack / 2,
                                             BattleManager.Party[party].BattleParameter.Attack + 20);

        if (BattleManager.Party[party].BattleParameter.Back)
        {
            damage = (damage + 1) / 2;
        }

        int enemyNumber = RPGSceneManager.BattleSystem.TargetNumber(target);
        // TargetChange takes enemyNumber by ref, so every later use reads whatever index it leaves
        // there.
        RPGSceneManager.BattleSystem.TargetChange(ref enemyNumber, damage);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerSamurai");
        RPGSceneManager.BattleSystem.EnemyImageController.PlayAnime(enemyNumber, "EnemyHitMagic");

        GameObject effect = Instantiate(BattleEffect, (RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[enemyNumber]), Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
        effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[enemyNumber];
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
        yield return new WaitForSeconds(1f / battleSpeed);


        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerDefault");
        yield return RPGSceneManager.BattleSystem.EnemyDamage(enemyNumber, damage);
        yield return RPGSceneManager.BattleSystem.EnemyDead();

        // Defense ends after the counter whatever turns remain, so one guard yields at most one
        // counter.
        BattleManager.Party[party].BattleParameter.defBuffTurn = 0;
        BattleManager.Party[party].BattleParameter.IsDefense = false;
    }

    /// <summary>
    /// Cancels a pending counter: if the member is still defending, it shows the break message,
    /// plays BattleEffectBreak on the member for 2 / battleSpeed seconds and clears both
    /// defBuffTurn and IsDefense.
    /// </summary>
    public IEnumerator BreakLightning(RPGSceneManager RPGSceneManager, int party)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        string cName = BattleManager.Party[party].charaName;

        if (!BattleManager.Party[party].BattleParameter.IsDefense) yield break;

        RPGSceneManager.BattleSystem.SystemMessage =
            Localize.Get("BATTLE_PARTY_ACTION18",Local.OTHER).Replace("{name}", cName);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerHitMagic");

        int temp_ = party;
        GameObject effect = Instantiate(BattleEffectBreak, (RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[temp_].gameObject.transform.localPosition), Quaternion.identity, RPGSceneManager.BattleSystem.BattleImageController.transform);
        effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[temp_].gameObject.transform.localPosition;
        effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
        yield return new WaitForSeconds(2f / battleSpeed);

        BattleManager.Party[party].BattleParameter.defBuffTurn = 0;
        BattleManager.Party[party].BattleParameter.IsDefense = false;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        //正面のチェック
        Vector3Int frontPos1 = RPGSceneManager.Player.Pos + (Vector3Int)RPGSceneManager.Player.PlayerDirection;//正面
        Map.Mass mass1 = RPGSceneManager.ActiveMap.GetMassData(frontPos1);

        Vector3Int frontPos2 = RPGSceneManager.Player.Pos + (Vector3Int)RPGSceneManager.Player.PlayerDirection * 2;//正面
        Map.Mass mass2 = RPGSceneManager.ActiveMap.GetMassData(frontPos2);

        Map.Mass massEvent = null;

        // isMove is cleared when the player never leaves the tile, and isEvent is set when a
        // command was used on massEvent; only a move with no event ends in MoveEvent.
        bool isMove = true;
        bool isEvent = false;


        // The cases are checked in this order: a door in front is opened without moving; a blocked
        // front tile is tackled or hit and becomes massEvent; a door two tiles ahead is reached
        // with one step and opened; a blocked second tile is reached with one step and becomes
        // massEvent; otherwise the player dashes two tiles.
        if (mass1.isDoor)
        {
            yield return RPGSceneManager.MapManager.OpenDoor(frontPos1);
            isMove = false;
        }
        else if (mass1.isMovable == false)
        {
            if (mass1.character != null)
            {
                // A character in the way gets TackleCo with an empty message instead of
                // AttackWall.
                yield return mass1.character.TackleCo("");
            }
            else
            {
                yield return RPGSceneManager.MapManager.AttackWall(frontPos1);
            }
            massEvent = mass1;
            isMove = false;
        }

        else if (mass2.isDoor)
        {
            // movePos is one step of PlayerDirection ahead in float space; MoveCo snaps to it once
            // it is within one frame's movement.
            Vector3 movePos = RPGSceneManager.Player.PosFloat + (Vector3)RPGSceneManager.Player.PlayerDirection;
            yield return MoveCo(RPGSceneManager, movePos);
            yield return RPGSceneManager.MapManager.OpenDoor(frontPos2);
        }

        else if (mass2.isMovable == false)
        {

            Vector3 movePos = RPGSceneManager.Player.PosFloat + (Vector3)RPGSceneManager.Player.PlayerDirection;
            yield return MoveCo(RPGSceneManager, movePos);
            massEvent = mass2;
        }
        else
        {
            Vector3 movePos = RPGSceneManager.Player.PosFloat + (Vector3)RPGSceneManager.Player.PlayerDirection * 2;
            yield return MoveCo(RPGSceneManager, movePos);
        }

        // An event tile takes precedence over a character on the same tile.
        if (massEvent != null && massEvent.mapEventTile != null && massEvent.mapEventTile.IsEnableUseCommand(this))
        {
            yield return massEvent.mapEventTile.UseCommandTile(this);
            isEvent = true;
        }
        else if(massEvent != null && massEvent.character != null && massEvent.character.IsEnableUseCommand(this))
        {
            yield return RPGSceneManager.MapManager.AttackWall(frontPos1);
            yield return massEvent.character.UseCommandNPC(this);
            isEvent = true;
        }

        if (isMove && !isEvent)
        {
            yield return RPGSceneManager.Player.MoveEvent();
        }
    }

    /// <summary>
    /// Moves the player along PlayerDirection at 20 units per second until the remaining distance
    /// is less than one frame's step, then snaps to targetPos and syncs the camera and grid
    /// position. At 60 fps each step is about 0.33 units, so a distance of 1 takes about 3 frames.
    /// </summary>
    IEnumerator MoveCo(RPGSceneManager manager, Vector3 targetPos)
    {
        AudioManager.PlaySE(se);
        float speed = 20f;

        while (true)
        {
            // Checking before each step keeps the final step from overshooting targetPos.
            if ((targetPos - manager.Player.PosFloat).magnitude < speed * Time.deltaTime)
            {
                manager.Player.PosFloat = targetPos;
                manager.Player.SetCamera();
                manager.Player.SetPosition(manager.Player.PosFloor);
                break;
            }

            manager.Player.PosFloat += (Vector3)manager.Player.PlayerDirection * speed * Time.deltaTime;
            manager.Player.SetCamera();
            yield return null;
        }
    }


}
