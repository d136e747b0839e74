using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The enemies' moves, grouped by kind (attacks, spells, breaths and cries, support, summons and
/// escape), each made by 2F's chimera through the battle's own turn; then the boss: his move
/// picker, his talk and his fight at (1,3) on 2F.
/// </summary>
[Collection("Engine")]
public class EnemyActionTests
{
    static BattleSystem Battle => Scene.BattleSystem;

    static T Move<T>() where T : EnemyAction => Data.Chimera.Action.OfType<T>().Single();

    /// <summary>
    /// An ambush (the enemies move first) by 2F's slimes and chimeras, or by the given encounter:
    /// the first enemy of the given kind (a chimera) stays, too tough to fall, and the others are
    /// down; every enemy makes the given move (with none, each keeps its own).
    /// </summary>
    static Enemy Ambush(Runner runner, EnemyAction move, EncounterEnemies encounter = null, Enemy kind = null)
    {
        Scene.Player.StartCoroutine(Battle.EncountEnemy(encounter ?? Data.ChimeraEncounter, false, true));
        var enemy = Battle.Encounter.Enemies.First(e => e.NameKey == (kind ?? Data.Chimera).NameKey);
        for (int i = 0; i < Battle.Encounter.Enemies.Count; i++)   // the others down and hidden, as the battle leaves the fallen
            if (Battle.Encounter.Enemies[i] != enemy) { Battle.Encounter.Enemies[i].Data.HP = 0; Battle.EnemyImageController.HideEnemy(i); }
        Tough(enemy);
        if (move != null) Narrow(move);
        runner.Settle();
        return enemy;
    }

    static void Tough(Enemy enemy)
    {
        enemy.Data.MaxHP = 999;
        enemy.Data.HP = 999;
    }

    static void Narrow(EnemyAction move)
    {
        foreach (var e in Battle.Encounter.Enemies) e.Action = new List<EnemyAction> { move };
    }

    /// <summary>The next turn: the party, healed, attacks; the enemies make the given move. Returns the turn's log.</summary>
    static List<string> Turn(Runner runner, EnemyAction move)
    {
        if (move != null) Narrow(move);
        Hero.HP = Hero.MaxHP;
        int from = Battle.SystemMessageLog.Count;
        for (int i = 0; i < Scene.BattleManager.NumberPartyMember; i++) Lines(runner, "decide", "decide");
        return Battle.SystemMessageLog.Skip(from).ToList();
    }

    /// <summary>Turns of the move until the log shows a line that starts with the key (a roll may miss), at most ten.</summary>
    static void Until(Runner runner, EnemyAction move, string key)
    {
        for (int i = 0; i < 10 && !Battle.SystemMessageLog.Any(l => l.StartsWith(key)); i++) Turn(runner, move);
        Assert.Contains(Battle.SystemMessageLog, l => l.StartsWith(key));
    }

    [Fact]
    public void AttacksShootPoisonDrainStrikeTwiceAndShake()
    {
        var runner = ToDungeon();
        Ambush(runner, Move<EnemyAttackBow>());
        Assert.Contains(Battle.SystemMessageLog, l => l.StartsWith("ENEMY_ACTION_ATTACK_BOW"));
        Until(runner, Move<EnemyAttackBow>(), "CHARA_NAME1 HP_KEY -");     // an arrow may miss

        Until(runner, Move<EnemyAttackCondition>(), "ENEMY_POISON_MESSAGE");
        Assert.Equal(Condition.どく, Hero.Condition);
        Hero.Condition = Condition.ふつう;
        Hero.Exp = Hero.TotalExp(2) + 5;                 // level 2, as after a won battle
        Until(runner, Move<EnemyAttackDrain>(), "ENEMY_DRAIN_MESSAGE");
        Assert.Equal(1, Hero.Level);

        Assert.Equal(2, Turn(runner, Move<EnemyDouble>()).Count(l => l.StartsWith("ENEMY_ACTION_ATTACK ")));
        var log = Turn(runner, Move<EnemyQuake>());
        Assert.Contains(log, l => l.StartsWith("BATTLE_EMENY_ACTION5"));
        Assert.True(Hero.HP < Hero.MaxHP);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SpellsHurtSilenceHealAndGuardTheEnemies()
    {
        var runner = ToDungeon();
        var chimera = Ambush(runner, Move<EnemyMagicSingleAttack>());
        Assert.Contains(Battle.SystemMessageLog, l => l.StartsWith("ENEMY_FIRE_MESSAGE"));
        Assert.True(Hero.HP < Hero.MaxHP);
        foreach (var (move, key) in new (EnemyAction, string)[] { (Move<EnemyMagicSingleTarget>(), "ENEMY_FIRE_MESSAGE"),
            (Move<EnemyMagicGroupAttack>(), "ENEMY_BLIZZARD_MESSAGE"), (Move<EnemyMagicAllAttack>(), "ENEMY_STORM_MESSAGE") })
        {
            var log = Turn(runner, move);
            Assert.Contains(log, l => l.StartsWith(key));
            Assert.Contains(log, l => l.StartsWith("CHARA_NAME1 HP_KEY -"));
        }

        foreach (var (move, key) in new (EnemyAction, string)[] { (Move<EnemyMagicRecoverySingle>(), "BATTLE_MAGIC_MESSAGE_RECOVER_SINGLE"),
            (Move<EnemyMagicRecoveryAll>(), "BATTLE_MAGIC_MESSAGE_RECOVER_ALL") })
        {
            chimera.Data.HP = 900;
            var log = Turn(runner, move);
            Assert.Contains(log, l => l.StartsWith(key));
            Assert.Contains(log, l => l.StartsWith("CHIMERA HP_KEY +"));
        }

        Assert.Contains(Turn(runner, Move<EnemyActionBuffAll>()), l => l.StartsWith("ENEMY_GUARD_ALL_MESSAGE"));
        Assert.Equal(1, chimera.Data.defBuffBattle);
        Until(runner, Move<EnemyMagicConditionDamage>(), "ENEMY_SILENCE_MESSAGE");
        Assert.Equal(Condition.ちんもく, Hero.Condition);

        chimera.Data.Condition = Condition.ちんもく;       // a silenced caster loses its turn
        Assert.Contains(Turn(runner, Move<EnemyMagicSingleAttack>()), l => l.StartsWith("BATTLE_MAGIC_SILENCE"));
        Assert.Equal(Hero.MaxHP, Hero.HP);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BreathsAndCriesReachTheWholeParty()
    {
        var runner = ToDungeon();
        Ambush(runner, Move<EnemyBreathSingle>());
        Assert.Contains(Battle.SystemMessageLog, l => l.StartsWith("ENEMY_BREATH"));
        Assert.True(Hero.HP < Hero.MaxHP);
        Assert.Contains(Turn(runner, Move<EnemyBreathGroup>()), l => l.StartsWith("ENEMY_BREATH"));
        Assert.True(Hero.HP < Hero.MaxHP);
        var log = Turn(runner, Move<EnemyNoBreath>());
        Assert.Contains(log, l => l.StartsWith("BATTLE_EMENY_ACTION2"));
        Assert.Contains(log, l => l.StartsWith("BATTLE_NONE_SKILL"));
        Assert.Equal(Hero.MaxHP, Hero.HP);

        Hero.MP[0] = 8;
        Until(runner, Move<EnemyActionNoise>(), "BATTLE_EMENY_ACTION4");
        Assert.Equal(4, Hero.MP[0]);
        Until(runner, Move<EnemyConditionDamage>(), "ENEMY_SLEEP_MESSAGE");   // shown once someone falls asleep
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SupportDefendsCuresResetsCallsCopiesAndRunsAway()
    {
        var runner = ToDungeon();
        var chimera = Ambush(runner, Move<EnemyDefense>());
        Assert.Contains(Battle.SystemMessageLog, l => l.StartsWith("BATTLE_BUFF_DEF"));
        Assert.Equal(1, chimera.Data.defBuffBattle);

        Scene.BattleManager.Party[0].ClassChange(ClassJob.にんじゃ, null);      // the ninja's ailments, the last three curable
        var curable = new[] { Condition.どく, Condition.ちんもく, Condition.くらやみ };
        for (int i = 0; i < 10 && !curable.Contains(chimera.Data.Condition); i++)
        {
            Narrow(Move<EnemyDefense>());
            Lines(runner, "down", "down", "down", "decide", "down", "down", "down", "decide");   // his class command
        }
        Assert.Contains(chimera.Data.Condition, curable);
        Assert.Contains(Turn(runner, Move<EnemyItem>()), l => l.StartsWith("BATTLE_SYSTEM_MESSAGE14"));   // it uses an item on itself
        Assert.Equal(Condition.ふつう, chimera.Data.Condition);
        Hero.Condition = Condition.どく;
        Assert.Contains(Turn(runner, Move<EnemyBuffReset>()), l => l.StartsWith("BATTLE_EMENY_ACTION10"));
        Assert.Equal(0, chimera.Data.defBuffBattle);
        Assert.Equal(Condition.ふつう, Hero.Condition);

        var enemies = Battle.Encounter.Enemies;
        Assert.True(enemies[1].Data.Dead);                                                               // the slime of slot 1, not there yet
        Assert.Contains(Turn(runner, Move<EnemySummon>()), l => l.StartsWith("BATTLE_EMENY_ACTION13 CHIMERA SLIME"));   // called in
        Assert.False(enemies[1].Data.Dead);
        Assert.Contains(Turn(runner, Move<EnemyZoushoku>()), l => l.StartsWith("BATTLE_EMENY_ACTION7"));     // a copy fills the felled chimera's slot
        var copy = enemies[2];
        Assert.False(copy.Data.Dead);
        enemies[1].Data.HP = 0;
        Battle.EnemyImageController.HideEnemy(1);                                                        // the slime down, as the battle leaves the fallen

        Narrow(Move<EnemyDefense>());
        chimera.Action = new List<EnemyAction> { Move<EnemyRun>() };
        Assert.Contains(Turn(runner, null), l => l.StartsWith("BATTLE_EMENY_ACTION6"));
        Assert.True(Battle.IsRunEnemy);
        copy.Data.HP = 1;                                 // the copy falls next: its EXP alone, not the fled chimera's
        int exp = Hero.Exp;
        Turn(runner, null);
        for (int i = 0; i < 5 && Battle.gameObject.activeSelf; i++) runner.Line("decide");
        Assert.Equal(exp + copy.Data.Exp, Hero.Exp);
        Assert.False(Battle.gameObject.activeSelf);
        Assert.True(Scene.InDungeon);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ABlowSendsAMemberBackToTownAndALossAfterItSendsTheHeroHome()
    {
        var runner = ToTown();
        var made = MakeCharacter(runner);
        Lines(runner, "down", "decide", "decide", "decide");     // party -> あ -> join
        for (int i = 0; i < 5 && !Runner.Screen().Contains("> Guild"); i++) runner.Line("cancel");
        Assert.Same(made, Scene.BattleManager.Party[1]);
        ToDungeon(runner);
        Encounter(runner);                                        // a random battle: the Player reads its outcome
        foreach (var e in Battle.Encounter.Enemies) Tough(e);
        Until(runner, Move<EnemyFukitobashi>(), "BATTLE_EMENY_ACTION12");
        Assert.Null(Scene.BattleManager.Party[1]);
        Assert.Contains(made, Scene.BattleManager.PlayableChara);
        Assert.NotNull(Scene.BattleManager.Party[0]);

        Narrow(Data.Slime.Action[0]);                            // then the slimes fell the hero: a loss
        for (int i = 0; i < 20 && !Runner.Screen().Contains("BATTLE_SYSTEM_MESSAGE8"); i++)
        {
            Hero.HP = 1;
            runner.Line("decide");
        }
        runner.Line("decide");
        Assert.False(Scene.InDungeon);
        Assert.Contains("TOWN_MESSAGE4", Runner.Screen());       // the lone hero carried home
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheBossCallsHisPartnerBackCuresHimselfOrStrikesTwice()
    {
        var runner = ToDungeon();
        var boss = Ambush(runner, null, Data.BossEncounter, Data.BossEnemy);   // his partner (slot 1) is down
        var partner = Battle.Encounter.Enemies[1];
        Assert.Contains(Battle.SystemMessageLog, l => l.StartsWith("BATTLE_EMENY_ACTION13"));
        Assert.False(partner.Data.Dead);

        Tough(partner);
        partner.Action = new List<EnemyAction> { Move<EnemyDefense>() };
        boss.Data.Condition = Condition.どく;
        Assert.Contains(Turn(runner, null), l => l.StartsWith("BATTLE_SYSTEM_MESSAGE14"));
        Assert.Equal(Condition.ふつう, boss.Data.Condition);
        Assert.Equal(2, Turn(runner, null).Count(l => l.StartsWith("ENEMY_ACTION_ATTACK ")));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheBossOn2FSpeaksThenFightsToHisMusicAndIsGoneOnceBeaten()
    {
        var runner = ToDungeon();
        Lines(runner, "up", "up", "up", "up", "right", "right", "right", "right", "right");   // to 2F
        Lines(runner, "down", "down", "left", "left", "left", "left", "left", "down");         // to (1,4), facing him
        var boss = (Boss)Scene.ActiveMap.GetMassData(Dungeon.BossPos).character;
        Assert.NotNull(boss);
        Lines(runner, "decide");
        Assert.Contains("BOSS_MESSAGE1", Runner.Screen());
        Lines(runner, "decide");
        Assert.Contains("BOSS", Runner.Screen().Split('\n'));
        Assert.Equal("BOSS_LOOP", GameObject.Find("AudioBGM").GetComponent<AudioSource>().clip.name);
        Assert.Contains(Data.BossEnemy, Scene.MonsterIndex.EnemyIndexLookList);   // the library's book has met him

        foreach (var e in Battle.Encounter.Enemies) e.Data.HP = 1;        // worn down, to be won in a few turns
        Battle.Encounter.Enemies[1].Action = new List<EnemyAction> { Move<EnemyDefense>() };
        for (int i = 0; i < 30 && Battle.gameObject.activeSelf; i++)
        {
            Hero.HP = Hero.MaxHP;
            runner.Line("decide");
        }
        Assert.False(Battle.gameObject.activeSelf);
        Assert.True(Scene.InDungeon);
        Assert.DoesNotContain(boss, Scene.ActiveMap.Characters);
        Assert.Null(Scene.ActiveMap.GetMassData(Dungeon.BossPos).character);
        Assert.Empty(EngineHost.Errors);
    }
}
