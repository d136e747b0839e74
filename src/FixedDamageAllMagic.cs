/*
 * Hits every living enemy for the same configured damage. Living enemies are recorded first and
 * flashed if flash is set. The screen background is then tinted with the spell's Color while its
 * sound and message play, and is reset to black afterwards. Damage coroutines start for all
 * targets at once, a fixed wait lets them play out, and EnemyDead then settles any defeated
 * enemies.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/MiracleList/FixedDamageAll")]
public class FixedDamageAllMagic : Magic
{
    [SerializeField]
    private int fixedDamage;
    [SerializeField]
    private AudioClip se;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        yield return base.BattleAction(RPGSceneManager, party, target);
        List<bool> TargetList = new List<bool>();

        // Dead state is captured before any animation, so every later loop acts on the same
        // enemies.
        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[i].Data.Dead)
            {
                TargetList.Add(false);
            }
            else
            {
                TargetList.Add(true);
            }
        }

        if (flash)
        {
            for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
            {
                if (TargetList[i])
                {
                    RPGSceneManager.BattleSystem.EnemyImageController.PlayAnime(i, "EnemyHitMagic");
                }
            }
        }

        // The tint lasts for the 2 second wait below, which is 1 second at speed 2.
        RPGSceneManager.BattleSystem.BackgroundColor = Color;

        AudioManager.PlaySE(se);
        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);
        yield return new WaitForSeconds(2f / battleSpeed);
        RPGSceneManager.BattleSystem.BackgroundColor = Color.black;
        yield return new WaitForSeconds(0.5f / battleSpeed);

        for (int i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            if (TargetList[i])
            {
                var damage = fixedDamage;
                // Started rather than awaited, so all targets take damage together. The 1.5 second
                // wait after the loop covers them.
                RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyDamage(i, damage, false));
            }
        }
        yield return new WaitForSeconds(1.5f / battleSpeed);

        // Awaited last, so defeats are handled only after every damage coroutine has had its time.
        yield return RPGSceneManager.BattleSystem.EnemyDead();
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
