/*
 * A special command that only works when the party member's AttackWeapon is a katana. In battle,
 * BattleAction strikes every enemy that is alive when it starts. It works out all the damage first
 * and plays the sound. After a wait it starts a damage or miss coroutine for each target, then
 * runs the death check. In the field, FieldAction looks at the map square the player faces and
 * then refuses, passes the command to an event tile, or just plays a swing sound. PreBattleAction
 * only yields one frame.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Samurai")]
public class CommandSamurai : SpecialCommand
{
    /// <summary>
    /// Swing sound used only by FieldAction's empty-square branch; the battle strike plays the
    /// inherited commandSE instead.
    /// </summary>
    [SerializeField] private AudioClip katanaSE;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        var BattleManager = RPGSceneManager.BattleManager;

        var name = BattleManager.Party[party].charaName;

        // A missing weapon, or any WeaponKind other than Katana, ends the action after one message
        // and a scaled wait, with no attack and no change to atkBuffTurn.
        if (RPGSceneManager.BattleManager.Party[party].BattleParameter.AttackWeapon == null ||
        BattleManager.Party[party].BattleParameter.AttackWeapon.WeaponKind != WeaponKind.Katana)
        {
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION28", Local.OTHER).Replace("{name}", name);
            yield return new WaitForSeconds(1f / battleSpeed);
            yield break;
        }

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION29", Local.OTHER).Replace("{name}", name);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerSamurai");
        // atkBuffTurn is lowered while the strikes are computed and raised again at the end, so it
        // is back to its old value once the coroutine has run to completion.
        BattleManager.Party[party].BattleParameter.atkBuffTurn--;

        // 攻撃対象リスト
        var TargetList = new System.Collections.Generic.List<bool>();
        // The alive/dead snapshot is taken before any damage, so the damage loop and the result
        // loop agree on which enemy indices were targets.
        for (var j = 0; j < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; j++)
        {
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[j].Data.Dead)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
            }
        }

        //攻撃結果リスト
        var DamageList = new System.Collections.Generic.List<int>();

        for (var i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            int num = i;
            // Damage per enemy is the sum over HitToEnemy's hit count; e.g. 3 hits whose
            // AttackToEnemy calls return 10, 0 and 5 give 15, while 0 hits leave 0.
            int dam = 0;
            if (TargetList[i])
            {
                int hit = BattleManager.HitToEnemy(BattleManager.Party[party].BattleParameter, RPGSceneManager.BattleSystem.Encounter.Enemies[num].Data);
                for (var j = 0; j < hit; j++)
                {
                    dam += BattleManager.AttackToEnemy(BattleManager.Party[party].BattleParameter, RPGSceneManager.BattleSystem.Encounter.Enemies[num].Data, false);
                }
                RPGSceneManager.BattleSystem.EnemyImageController.PlayAnime(i, "EnemyHitMagic");
            }
            DamageList.Add(dam);
        }
        AudioManager.PlaySE(commandSE);

        yield return new WaitForSeconds(1f / battleSpeed);

        // A target whose summed damage is 0 is shown as a miss, not as a 0-damage hit; enemies
        // already dead at the start get neither.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i] && DamageList[i] != 0)
            {
                // Damage and miss coroutines are started on BattleSystem and not awaited; the
                // fixed wait below is the only pause before the death check.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyDamage(i, DamageList[i], false));
            }
            else if (TargetList[i])
            {
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(i, false));
            }
        }

        yield return new WaitForSeconds(1f / battleSpeed);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerDefault");

        yield return RPGSceneManager.BattleSystem.EnemyDead();
        yield return new WaitForSeconds(0.2f / battleSpeed);

        BattleManager.Party[party].BattleParameter.atkBuffTurn++;
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        string name = RPGSceneManager.BattleManager.Party[party].CharaName;
        if (RPGSceneManager.BattleManager.Party[party].BattleParameter.AttackWeapon == null ||
        RPGSceneManager.BattleManager.Party[party].BattleParameter.AttackWeapon.WeaponKind != WeaponKind.Katana)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(
                Localize.Get("BATTLE_PARTY_ACTION28", Local.OTHER).Replace("{name}", name)
                , null, true, false);
        }
        else
        {
            // The square checked is the player's position plus PlayerDirection, which is the
            // square the player is facing.
            Vector3Int frontPos = RPGSceneManager.Player.Pos + RPGSceneManager.Player.PlayerDirection;
            Map.Mass mData = RPGSceneManager.ActiveMap.GetMassData(frontPos);
            // A character on the square blocks the command, so the event tile is only checked when
            // no character is there.
            if (mData.character != null)
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage(
                Localize.Get("FIELD_PARTY_ACTION14", Local.OTHER).Replace("{name}", name)
                , null, true, false);
            }
            else if (mData.mapEventTile != null && mData.mapEventTile.IsEnableUseCommand(this))
            {
                yield return mData.mapEventTile.UseCommandTile(this, null);
            }
            else
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage(
                    Localize.Get("FIELD_PARTY_ACTION15", Local.OTHER).Replace("{name}", name)
                    , null, true, false);

                // These field waits are plain seconds and are not scaled by battleSpeed.
                yield return new WaitForSeconds(0.2f);
                AudioManager.PlaySE(katanaSE);
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
