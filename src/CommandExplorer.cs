/*
 * Defines a special command that, in battle, plays an effect over one enemy, opens that enemy's
 * monster-index page and then registers the enemy in the index. In the field it reports the
 * party's floor and position. The battle coroutine scales each wait and the effect animation by
 * the battle system's BattleSpeed, so a higher speed shortens the whole sequence. The pre-battle
 * step only waits one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Command/Explorer")]
public class CommandExplorer : SpecialCommand
{
    [SerializeField]
    private GameObject BattleEffect;
    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float BattleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        // The target slot is resolved to an enemy index once. The message, effect position, index
        // page and registration all reuse it, so every step refers to the same enemy.
        int targetNumber = RPGSceneManager.BattleSystem.TargetNumber(target);
        string charaName = BattleManager.Party[party].charaName;
        string enemyName = RPGSceneManager.BattleSystem.Encounter.Enemies[targetNumber].Name;

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION1", Local.OTHER).Replace("{name}", charaName).Replace("{enemy}", enemyName);
        if (!IsNotCommand)
        {
            RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");
        }
        // Instantiate places the effect at the stored enemy position in world space under the
        // enemy image controller. The next line then sets that same value as its local position,
        // relative to the controller.
        GameObject effect = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[targetNumber],
            Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
        effect.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[targetNumber];
        effect.GetComponent<Animator>().SetFloat("speed", BattleSpeed);
        // The wait is divided by BattleSpeed, so at speed 2 this pauses 1 second instead of 2.
        yield return new WaitForSeconds(2f / BattleSpeed);


        AudioManager.PlayDecideSE();

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_PARTY_ACTION2", Local.OTHER).Replace("{name}", charaName).Replace("{enemy}", enemyName);
        yield return RPGSceneManager.MonsterIndexPage.LookMonsterCo(RPGSceneManager.BattleSystem.Encounter.Enemies[targetNumber]);

        AudioManager.PlayDecideSE();

        yield return new WaitForSeconds(0.5f / BattleSpeed);
        RPGSceneManager.MonsterIndex.RegisterIndex(RPGSceneManager.BattleSystem.Encounter.Enemies[targetNumber], true);
    }

    public override IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party)
    {
        List<string> messageConents = new List<string>();

        string playerName = RPGSceneManager.BattleManager.Party[party].CharaName;

        string floorX = StringWidthConverter.ConvertToFullWidth(RPGSceneManager.Player.Pos.y.ToString());
        string floorY = StringWidthConverter.ConvertToFullWidth(RPGSceneManager.Player.Pos.x.ToString());
        string floor = StringWidthConverter.ConvertToFullWidth(RPGSceneManager.MapManager.Floor.ToString());
        // Above row 30 both coordinates are shown as "？", while the floor number still appears.
        // {north} receives Pos.y and {east} receives Pos.x.
        if (RPGSceneManager.Player.Pos.y > 30)
        {
            floorX = "？";
            floorY = "？";
        }

        messageConents.Add(Localize.Get("FIELD_PARTY_ACTION1", Local.OTHER).Replace("{name}", playerName));
        messageConents.Add(Localize.Get("FIELD_PARTY_ACTION2", Local.OTHER).Replace("{floor}", floor).Replace("{north}", floorX).Replace("{east}", floorY));
        yield return RPGSceneManager.MessageWindow.ShowMessage("", messageConents);
    }
}
