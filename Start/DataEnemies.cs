using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The enemies' actions: one monster, the chimera, whose Action list holds each EnemyAction class
/// with the fields its code reads (its own spells, the image a summon or a copy slides in with,
/// sub-actions, conditions), met on 2F and 3F two at a time with the slime they call; an undead,
/// the kind the priest's and the sage's commands fell; its drops, the robe and the shield; and the
/// boss, whose one move (EnemyActionMasa) picks among the chimera's, fought with a slime at his
/// side in slot 1, the partner his code calls back.
/// </summary>
public static partial class Data
{
    public static Enemy Chimera, BossEnemy;
    public static Armor Robe;
    public static Shield ScaleShield;
    public static EncounterEnemies ChimeraEncounter, BossEncounter;
    /// <summary>The random encounters of the floors below 1F (2F; 3F can take the same list).</summary>
    public static List<EncounterEnemies> MonsterEncounters;
    static EnemyImage enemyImage;

    static void MakeEnemies()
    {
        var se = new AudioClip("ENEMY_SE", 0.5f);
        var fire = Ui.Asset<SingleAttackMagic>("ENEMY_FIRE", "magicNameKey", "ENEMY_FIRE", "BattleMessageKey", "ENEMY_FIRE_MESSAGE", "minDamage", 2, "maxDamage", 4);
        var summon = Ui.Asset<EnemySummon>("CHIMERA_SUMMON");
        var item = Ui.Asset<EnemyItem>("CHIMERA_ITEM", "itemPoison", Herb, "itemSilence", Herb, "itemDark", Herb);
        // Its second blow petrifies (a lone hero is spared; the temple cures the stone).
        var stone = Ui.Asset<EnemyAttackCondition>("CHIMERA_STONE_BLOW", "condition", Condition.せきか, "messageKey", "ENEMY_STONE_MESSAGE");
        var twice = Ui.Asset<EnemyDouble>("CHIMERA_DOUBLE", "enemyAction1", Slime.Action[0], "enemyAction2", stone);
        var actions = new List<EnemyAction>
        {
            Ui.Asset<EnemyActionBuffAll>("CHIMERA_BUFF_ALL", "buffAllMagic", Ui.Asset<BuffAllMagic>("ENEMY_GUARD_ALL", "magicNameKey", "ENEMY_GUARD_ALL",
                "BattleMessageKey", "ENEMY_GUARD_ALL_MESSAGE", "statusType", StatusType.Defense, "buffRank", 1)),
            Ui.Asset<EnemyActionNoise>("CHIMERA_NOISE", "se", se),
            Ui.Asset<EnemyAttackBow>("CHIMERA_BOW", "se", se),
            Ui.Asset<EnemyAttackCondition>("CHIMERA_POISON_BITE", "condition", Condition.どく, "messageKey", "ENEMY_POISON_MESSAGE"),
            Ui.Asset<EnemyAttackDrain>("CHIMERA_DRAIN", "messageKey", "ENEMY_DRAIN_MESSAGE"),
            Ui.Asset<EnemyBreathGroup>("CHIMERA_BREATH_ALL", "battleMessageKey", "ENEMY_BREATH", "minDamage", 1, "maxDamage", 3),
            Ui.Asset<EnemyBreathSingle>("CHIMERA_BREATH", "battleMessageKey", "ENEMY_BREATH", "minDamage", 2, "maxDamage", 5),
            Ui.Asset<EnemyBuffReset>("CHIMERA_BUFF_RESET"),
            Ui.Asset<EnemyConditionDamage>("CHIMERA_SLEEP_SONG", "messageKey1", "ENEMY_SLEEP_SONG", "messageKey2", "ENEMY_SLEEP_MESSAGE", "condition", Condition.ねむり),
            Ui.Asset<EnemyDefense>("CHIMERA_DEFENSE"),
            twice,
            Ui.Asset<EnemyFukitobashi>("CHIMERA_BLOW_AWAY"),
            item,
            Ui.Asset<EnemyMagicAllAttack>("CHIMERA_MAGIC_ALL", "allAttackMagic", Ui.Asset<AllAttackMagic>("ENEMY_STORM", "magicNameKey", "ENEMY_STORM",
                "BattleMessageKey", "ENEMY_STORM_MESSAGE", "minDamage", 1, "maxDamage", 3)),
            Ui.Asset<EnemyMagicConditionDamage>("CHIMERA_MAGIC_SILENCE", "statusDamageMagic", Ui.Asset<StatusDamageMagic>("ENEMY_SILENCE", "magicNameKey", "ENEMY_SILENCE",
                "BattleMessageKey", "ENEMY_SILENCE_MESSAGE", "Condition", Condition.ちんもく)),
            Ui.Asset<EnemyMagicGroupAttack>("CHIMERA_MAGIC_GROUP", "groupAttackMagic", Ui.Asset<GroupAttackMagic>("ENEMY_BLIZZARD", "magicNameKey", "ENEMY_BLIZZARD",
                "BattleMessageKey", "ENEMY_BLIZZARD_MESSAGE", "minDamage", 1, "maxDamage", 3)),
            Ui.Asset<EnemyMagicRecoveryAll>("CHIMERA_HEAL_ALL", "allRecoveryMagic", Ui.Asset<AllRecoveryMagic>("ENEMY_HEAL_ALL", "magicNameKey", "ENEMY_HEAL_ALL",
                "minRecover", 5, "maxRecover", 10)),
            Ui.Asset<EnemyMagicRecoverySingle>("CHIMERA_HEAL", "singleRecoveryMagic", Ui.Asset<SingleRecoveryMagic>("ENEMY_HEAL", "magicNameKey", "ENEMY_HEAL",
                "minRecover", 5, "maxRecover", 10)),
            Ui.Asset<EnemyMagicSingleAttack>("CHIMERA_FIRE", "singleAttack", fire),
            Ui.Asset<EnemyMagicSingleTarget>("CHIMERA_FIRE_AIMED", "singleAttack", fire),
            Ui.Asset<EnemyNoBreath>("CHIMERA_NO_BREATH"),
            Ui.Asset<EnemyQuake>("CHIMERA_QUAKE", "se", se),
            Ui.Asset<EnemyRun>("CHIMERA_RUN", "se", se),
            summon,
            Ui.Asset<EnemyZoushoku>("CHIMERA_ZOUSHOKU", "se", se),
        };
        var data = new EnemyParameterBase { level = 2, MaxHP = 16, HP = 16, str = 4, vit = 5, agi = 6, iq = 6, pie = 6, luc = 12, Exp = 30, EnemyType = EnemyType.アンデッド };
        // Its drops: a robe that lends the elf's and the mage's commands and cuts spells, a shield that cuts breaths.
        Robe = Ui.Asset<Armor>("ROBE", "nameItemKey", "ROBE", "descriptionKey", "ROBE_DESCRIPTION", "Money", 60, "Power", 1, "EquipClass", EveryClass(),
            "raceCommand", Races[(int)Race.エルフ].RaceCommand, "classCommand", Classes[(int)ClassJob.まじゅつし].ClassCommand, "IsCutMagicDamage", true);
        ScaleShield = Ui.Asset<Shield>("SCALE_SHIELD", "nameItemKey", "SCALE_SHIELD", "descriptionKey", "SCALE_SHIELD_DESCRIPTION", "Money", 60, "Power", 1,
            "EquipClass", EveryClass(), "IsCutBreathDamage", true);
        Chimera = Ui.Asset<Enemy>("CHIMERA", "NameKey", "CHIMERA", "Sprite", Blank(), "Data", data, "Money", 15, "Action", actions,
            "DropItemList", new Item[] { Robe, ScaleShield, null, null, null, null, null, null });
        // The summon calls slot 1 and a copy fills the first felled slot: a chimera in slot 0, in slot 1 the slime it
        // calls (felled until then), and a second chimera in slot 2, who calls that slime too.
        ChimeraEncounter = Encounter("CHIMERA_ENCOUNTER", Group("CHIMERA_GROUP", Chimera, 1, 1, new Vector3(4, 1, 0)),
            Ui.Fields(Group("CHIMERA_PARTNER_GROUP", Slime, 1, 1, new Vector3(1, 0, 0)), "IsDummy", true),
            Group("CHIMERA_SECOND_GROUP", Chimera, 1, 1, new Vector3(4, -1, 0)));
        MonsterEncounters = new List<EncounterEnemies> { ChimeraEncounter };

        var bossData = new EnemyParameterBase { level = 3, MaxHP = 60, HP = 60, str = 5, vit = 6, agi = 6, iq = 6, pie = 6, luc = 6, Exp = 200, EnemyType = EnemyType.ボス };
        BossEnemy = Ui.Asset<Enemy>("BOSS", "NameKey", "BOSS", "Sprite", Blank(), "Data", bossData, "Money", 100,
            "Action", new List<EnemyAction> { Ui.Asset<EnemyActionMasa>("BOSS_MASA", "EnemyAction", twice, "EnemyActionSummon", summon, "EnemyActionItem", item) });
        BossEncounter = Encounter("BOSS_ENCOUNTER", Group("BOSS_GROUP", BossEnemy, 1, 1, Vector3.zero), Group("BOSS_PARTNER_GROUP", Slime, 1, 1, new Vector3(3, 0, 0)));
    }

    static EnemyGroup Group(string name, Enemy enemy, int max, int row, params Vector3[] positions)
    {
        return Ui.Asset<EnemyGroup>(name, "Enemy", enemy, "EnemiesPosition", new List<Vector3>(positions), "minNum", 1, "maxNum", max, "_row", row);
    }

    static EncounterEnemies Encounter(string name, params EnemyGroup[] groups)
    {
        return Ui.Asset<EncounterEnemies>(name, "EnemyGroups", new List<EnemyGroup>(groups), "Enemies", new List<Enemy>(), "EnemiesPosition", new List<Vector3>());
    }

    /// <summary>The effect and the enemy image prefab that the enemy actions instantiate, set again after the host reset made them anew.</summary>
    static void EnemyEffects(GameObject holder)
    {
        if (enemyImage == null) enemyImage = Scenes.EnemyPrefab(holder);
        foreach (var asset in Assets)
        {
            if (!(asset is EnemyAction action)) continue;
            var type = action.GetType();
            if (type.GetField("BattleEffect", BindingFlags.Instance | BindingFlags.NonPublic) != null) Ui.Set(action, "BattleEffect", Effect);
            if (type.GetField("EnemyPrefab", BindingFlags.Instance | BindingFlags.NonPublic) != null) Ui.Set(action, "EnemyPrefab", enemyImage);
        }
    }
}
