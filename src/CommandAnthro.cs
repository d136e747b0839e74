/*
 * Defines a party special command with a battle action and a field action. In battle it picks a
 * random enemy, plays a swing-in animation through MovePlayer, deals damage scaled from STR and
 * Level, and may then set that enemy's Condition to まひ while showing an effect. MovePlayer reaches
 * the scene only through the rpgSceneManager field, so BattleAction must store it before the
 * movement starts. On the field it checks the tile in front of the player and, in a fixed
 * priority, does one of these: triggers an event tile, opens a door, acts on a character, hits a
 * wall, or reports that nothing happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Anthro")]
public class CommandAnthro : SpecialCommand
{
    /// <summary>
    /// Assigned at the start of each BattleAction; MovePlayer reads the battle system through it
    /// and has no other reference to the scene.
    /// </summary>
    RPGSceneManager rpgSceneManager;
    [SerializeField] GameObject BattleEffect;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        rpgSceneManager = RPGSceneManager;

        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        // The enemy index comes from RandomTarget, and the message, the movement, the damage and
        // the paralysis roll all use this same index.
        int randomTarget = RPGSceneManager.BattleSystem.RandomTarget();

        string cName = BattleManager.Party[party].charaName;
        string eName = RPGSceneManager.BattleSystem.Encounter.Enemies[randomTarget].Name;

        RPGSceneManager.BattleSystem.SystemMessage =
            Localize.Get("BATTLE_PARTY_ACTION31",Local.OTHER).Replace("{name}", cName).Replace("{enemy}", eName);
        AudioManager.PlaySE(commandSE);

        yield return MovePlayer(party, randomTarget);

        //ダメージ計算
        int BaseDamage = (int)((BattleManager.Party[party].BattleParameter.STR + BattleManager.Party[party].BattleParameter.Level * 2) * 1.5f);
        // BaseDamage is (STR + Level * 2) * 1.5 truncated to int; for STR 10 and Level 5 that is
        // (10 + 10) * 1.5 = 30, so RandomInt receives 1 and 31. A result of 0 is raised to 1 so
        // the bounds never become 1 and 1.
        if (BaseDamage == 0) BaseDamage = 1;
        int damage = BattleManager.RandomInt(1, BaseDamage + 1);
        yield return RPGSceneManager.BattleSystem.EnemyDamage(randomTarget, damage);

        // EnemyDead runs right after the damage and before the paralysis roll below.
        yield return RPGSceneManager.BattleSystem.EnemyDead();

        //やわはだ
        if (RPGSceneManager.BattleSystem.Encounter.Enemies[randomTarget].Data.Condition == Condition.ふつう &&
            UnityEngine.Random.Range(0.0f, 3.5f) < RPGSceneManager.BattleSystem.Encounter.Enemies[randomTarget].Data.ConditionResistance(Condition.まひ))
        {
            // The paralysis roll needs the enemy in Condition.ふつう and a float from 0 to 3.5 below
            // its まひ resistance; a resistance of 1.75 passes about half the time.
            GameObject effect = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[randomTarget], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
            // Instantiate with a parent treats the position as world space, so it is set again
            // here as a local offset under EnemyImageController.
            effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[randomTarget];
            // The effect's Animator speed follows battleSpeed, matching the 1 / battleSpeed wait
            // that follows.
            effect.GetComponent<Animator>().SetFloat("speed", battleSpeed);
            yield return new WaitForSeconds(1f / battleSpeed);
            
            RPGSceneManager.BattleSystem.Encounter.Enemies[randomTarget].Data.Condition = Condition.まひ;
            // Called only after the assignment above, so it sees the new まひ value.
            RPGSceneManager.BattleSystem.RefleshCondition();

            RPGSceneManager.BattleSystem.SystemMessage =
                Localize.Get("BATTLE_PARTY_ACTION32",Local.OTHER).Replace("{name}", cName).Replace("{enemy}", eName);
            yield return new WaitForSeconds(1f / battleSpeed);
        }

        // Final pause that shrinks as battleSpeed rises: 0.2 s at speed 1, 0.1 s at speed 2.
        yield return new WaitForSeconds(0.2f / battleSpeed);

    }

    /// <summary>
    /// Swings the member's image along an arc to a point one unit right of the enemy, triggers the
    /// enemy's hit animations, pauses, then slides back with the image mirrored and restores its
    /// scale.
    /// </summary>
    IEnumerator MovePlayer(int party, int enemy)
    {
        Transform playerTranform = rpgSceneManager.BattleSystem.BattleImageController.battlePlayerImages[party].transform;
        Vector3 defaultPos = playerTranform.position;
        Vector3 targetPos = rpgSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemy].transform.position + new Vector3(1.0f, 0.0f, 0.0f);
        Vector3 centerPos = (defaultPos + targetPos)/2f + new Vector3(0.0f, -3.0f, 0.0f); //回転中心ポインタ(関節的なアレ)
        rpgSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerStopAction");
       
        // deltaT is taken once from the first frame's deltaTime, so the number of steps is fixed
        // whatever later frames take. At 60 fps and BattleSpeed 1, deltaT is 0.05: Slerp clamps t
        // at 1 once i * 0.075 passes 1, which is about frame 14, PlayHit fires once i * deltaT
        // reaches 0.7, and the loop ends at frame 20.
        float deltaT = 3.0f * Time.deltaTime * rpgSceneManager.BattleSystem.BattleSpeed;
        int i = 0;
        bool playEnemyAnime = false;

        while (true)
        {
            // Slerp interpolates offsets from centerPos, which lies 3 units below the midpoint, so
            // the path bows instead of running straight.
            Vector3 midPos = Vector3.Slerp(defaultPos - centerPos, targetPos - centerPos, i  * deltaT * 1.5f);
            playerTranform.position = midPos + centerPos;

            i++;
            yield return null;
            if (i * deltaT >= 0.7f && !playEnemyAnime)
            {
                rpgSceneManager.BattleSystem.EnemyImageController.PlayHit(enemy, 0);
                playEnemyAnime = true;
            }

            // After the full step count the image is pinned to targetPos and the enemy switches to
            // EnemyHitKoutai.
            if (i * deltaT >= 1.0f)
            {
                playerTranform.position = targetPos;
                rpgSceneManager.BattleSystem.EnemyImageController.PlayAnime(enemy, "EnemyHitKoutai");
                break;
            }
        }

        yield return new WaitForSeconds(0.2f / rpgSceneManager.BattleSystem.BattleSpeed);
        
        // A negative x scale mirrors the image for the return trip; the end of the method sets it
        // back to 1.
        playerTranform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
        rpgSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerDefault");
        
        i = 0;
        while (true)
        {
            // The return uses a straight Lerp with the same deltaT, so it takes as many frames as
            // the outbound loop: 20 in the example above.
            playerTranform.position = Vector3.Lerp(targetPos, defaultPos, i * deltaT);

            i++;
            yield return null;

            if (i * deltaT >= 1.0f)
            {
                playerTranform.position = defaultPos;
                break;
            }
        }
        playerTranform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    /// <summary>
    /// Branch order sets the priority: an event tile that accepts this command wins over a door,
    /// which wins over a character, which wins over a plain blocked tile.
    /// </summary>
    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        List<string> textList = new List<string>();
        string charaName = RPGSceneManager.BattleManager.Party[party].CharaName;

        textList.Add(Localize.Get("FIELD_PARTY_ACTION16", Local.OTHER).Replace("{name}", charaName));
        
        Vector3Int frontPos = RPGSceneManager.Player.Pos + (Vector3Int)RPGSceneManager.Player.PlayerDirection;
        Map.Mass mass = RPGSceneManager.ActiveMap.GetMassData(frontPos);


        if (mass.mapEventTile != null && mass.mapEventTile.IsEnableUseCommand(this))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", textList);
            //壁攻撃演出
            yield return RPGSceneManager.MapManager.AttackWall(frontPos);
            yield return mass.mapEventTile.UseCommandTile(this);

        }
        else if (mass.isDoor)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", textList);
            yield return RPGSceneManager.MapManager.AttackWall(frontPos);
            yield return RPGSceneManager.MapManager.OpenDoor(frontPos);
            yield return new WaitForSeconds(0.5f);
            yield return RPGSceneManager.MessageWindow.ShowMessage(
                Localize.Get("FIELD_PARTY_ACTION4", Local.OTHER).Replace("{name}", charaName));
        }
        else if (mass.character != null)
        {
            // A character that accepts this command gets AttackWall and then UseCommandNPC; any
            // other character gets TackleCo with a message instead.
            if (mass.character.IsEnableUseCommand(this))
            {
                yield return RPGSceneManager.MapManager.AttackWall(frontPos);
                yield return mass.character.UseCommandNPC(this);
                // The tile is fetched again after UseCommandNPC instead of reusing mass, so this
                // check sees the tile's state after the command.
                if (RPGSceneManager.ActiveMap.GetMassData(frontPos).isMovable == false)
                {
                    yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE02", Local.OTHER).Replace("{name}", charaName));
                }
            }
            else
            {
                yield return mass.character.TackleCo(Localize.Get("FIELD_PARTY_ACTION17", Local.OTHER).Replace("{name}", charaName));
            }

        }
        else if (mass.isMovable == false)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", textList);
            yield return RPGSceneManager.MapManager.AttackWall(frontPos);
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("MAGIC_FIELD_MESSAGE02",Local.OTHER).Replace("{name}", charaName));
        }
        else
        {
            // With nothing to act on, the no-skill line is added after the name line, and both
            // lines appear in a single ShowMessage.
            textList.Add(Localize.Get("BATTLE_NONE_SKILL", Local.OTHER));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", textList);
        }

    }
}
