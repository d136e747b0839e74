using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The race and class commands in battle (the priest's and the sage's on the undead chimeras) and
/// in the field, the companions' classes, the guild's later classes, a skill learned at the first
/// level up and kept through a class change, every skill check within reach, and the guild's equip
/// row.
/// </summary>
[Collection("Engine")]
public class CommandJobsTests
{
    /// <summary>From the town: buys the brave item, the guild makes "あ" of the class at slot (class - 1), the bonus points spent row by row as given (the rest on STR), and takes her into the party; ends on the town menu.</summary>
    static BattlePlayer Member(Runner runner, ClassJob job, params int[] points)
    {
        Buy(runner, 3);
        Lines(runner, "decide", "decide", "decide", "decide", "decide", "up", "left", "decide");   // guild -> make -> race -> name "あ"
        foreach (int n in points)
        {
            for (int i = 0; i < n; i++) runner.Line("right");
            runner.Line("down");
        }
        for (int i = 0; i < points.Length; i++) runner.Line("up");
        for (int i = 0; i < 10; i++) runner.Line("right");
        runner.Line("decide");
        for (int i = 1; i < (int)job; i++) runner.Line("down");
        Lines(runner, "decide", "decide", "decide", "decide");   // class -> colour -> yes -> OK
        Lines(runner, "down", "decide", "decide", "decide", "cancel", "cancel");   // party -> her -> join; leave
        return Scene.BattleManager.Party.Last(m => m != null);
    }

    [Fact]
    public void EachRaceAndClassCommandActsInBattle()
    {
        var runner = ToTown();
        var member = Member(runner, ClassJob.せんし);
        ToDungeon(runner);
        var scene = Scene;
        var p = member.BattleParameter;
        Encounter(runner);
        var enemies = scene.BattleSystem.Encounter.Enemies;
        foreach (var e in enemies) e.Data.HP = e.Data.MaxHP = 999;   // the battle lasts through every command
        int EnemyHp() => enemies.Sum(e => e.Data.HP);
        // The hero's turn goes to his own class command (no target); hers to the row given, at the HP given.
        void Use(int row, bool aim, int hp = 999)
        {
            p.MaxHP = Hero.MaxHP = Hero.HP = 999;
            p.HP = hp;
            Lines(runner, "down", "down", "down", "decide");
            for (int i = 0; i < row; i++) runner.Line("down");
            Assert.Contains(row == 2 ? p.RaceCommand.CommandName : p.ClassCommand.CommandName, Runner.Screen());
            runner.Line("decide");
            if (aim) runner.Line("decide");
            for (int i = 0; i < 3 && !Runner.Screen().Contains("> BATTLE_COMMAND1"); i++) runner.Line("decide");   // the explorer's look waits for a key
            Assert.Empty(EngineHost.Errors);
        }
        void Change(ClassJob job, bool aim = false, Weapon weapon = null)
        {
            member.ClassChange(job, null);                    // as the guild's class change does
            p.AttackWeapon = weapon;
            Use(3, aim);
        }

        Use(3, true);                                         // the fighter's strike costs her HP
        Assert.Equal(2, Hero.atkBuffBattle);                  // the king traded defence for attack
        Assert.Equal(-1, Hero.defBuffBattle);
        Assert.True(p.HP <= 999 - 999 / 4);
        foreach (var e in enemies) e.Data.Condition = Condition.ねむり;   // asleep, the slimes are surely hit
        Use(3, true, 999 / 4);                                // at a quarter of her max HP the strike leaves her 1
        Assert.Contains("あ HP_KEY -" + (999 / 4 - 1), scene.BattleSystem.SystemMessageLog);
        foreach (var e in enemies) e.Data.Condition = Condition.ふつう;
        int hp = EnemyHp();
        Use(2, false);                                        // the human guards from the turn's start
        p.Race = Race.じゅうじん; p.ResetManager();
        Use(2, false);
        Assert.True(EnemyHp() < hp);                          // the beastman's charge
        p.Race = Race.エルフ; p.ResetManager(); p.MP[0] = 0; p.MaxMP[0] = 2;
        Use(2, false);
        Assert.Equal(1, p.MP[0]);                             // the elf's meditation: a point of MP
        p.Skills.Add(Data.Denkou);                            // as the king learns it at level 2
        hp = EnemyHp();
        Use(2, true);
        Assert.Same(Data.Races[(int)Race.にんげん].RaceCommand, p.RaceCommand);
        Assert.True(EnemyHp() < hp);                          // the hero race's guard strikes back

        Change(ClassJob.まじゅつし, false, Data.Rod);          // the rod's spell
        Change(ClassJob.そうりょ);                            // the slimes are no undead: nothing falls
        Change(ClassJob.たんけんか, true);
        Assert.Contains(Data.Slime, scene.MonsterIndex.EnemyIndexLookList);   // the explorer looked it up
        Use(2, false);
        Assert.Same(Data.MamonoyobiCommand, p.RaceCommand);
        Assert.True(p.IsMamonoyobi);                          // she draws the monsters' blows
        p.Skills.Add(Data.Exorcism);                          // as the explorer learns it at level 2
        Use(3, false);
        Assert.Same(Data.ThiefCommand, p.ClassCommand);
        Change(ClassJob.にんじゃ);
        for (int i = 0; i < 4 && enemies.All(e => e.Data.Condition == Condition.ふつう); i++) Use(3, false);   // a roll against each slime
        Assert.Contains(enemies, e => e.Data.Condition != Condition.ふつう);
        Change(ClassJob.さむらい, false, Data.Katana);
        Assert.True(enemies.All(e => e.Data.HP < 999));       // the katana sweeps them all
        Change(ClassJob.パラディン, true);                     // looks the slime up as the explorer does
        Change(ClassJob.けんじゃ);
        Change(ClassJob.けんせい);
    }

    [Fact]
    public void ThePriestAndTheSageFellTheUndeadChimeras()
    {
        var runner = ToDungeon();
        var battle = Scene.BattleSystem;
        EngineHost.Seed(4);                                // rolls that fell one chimera a class
        Scene.Player.StartCoroutine(battle.EncountEnemy(Data.ChimeraEncounter));
        runner.Settle();
        var chimeras = battle.Encounter.Enemies.Where(e => e.Data.EnemyType == EnemyType.アンデッド).ToList();
        Assert.Equal(2, chimeras.Count);
        Hero.luc = 20;                                        // the fall is a roll on luck
        foreach (var job in new[] { ClassJob.そうりょ, ClassJob.けんじゃ })
        {
            Scene.BattleManager.Party[0].ClassChange(job, null);
            int fallen = chimeras.Count(e => e.Data.Dead);
            for (int i = 0; i < 5 && chimeras.Count(e => e.Data.Dead) == fallen; i++)
            {
                Hero.HP = Hero.MaxHP = 999;
                Hero.Condition = Condition.ふつう;
                Lines(runner, "down", "down", "down", "decide");
            }
            Assert.Equal(fallen + 1, chimeras.Count(e => e.Data.Dead));
        }
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EachRaceAndClassCommandActsInTheField()
    {
        var runner = ToDungeon();
        var scene = Scene;
        var hero = scene.BattleManager.Party[0];
        // Cancel tapped uses the skill under the side panel's cursor (r and l move it between the two); its messages are read to the end.
        void Use(string expect, string move = null)
        {
            if (move != null) runner.Line(move);
            runner.Line("cancel");
            string seen = Runner.Screen();
            for (int i = 0; i < 4 && (Runner.Screen().Contains("ACTION") || Runner.Screen().Contains("NONE_SKILL")); i++)
            {
                runner.Line("decide");
                seen += Runner.Screen();
            }
            Assert.Contains(expect, seen);
            Assert.Empty(EngineHost.Errors);
        }
        void Change(ClassJob job, string expect, Weapon weapon = null)
        {
            hero.ClassChange(job, null);
            Hero.AttackWeapon = weapon;
            Use(expect);
        }

        Hero.Race = Race.じゅうじん; Hero.ResetManager();
        Use("FIELD_PARTY_ACTION16");                          // the beastman strikes what is in front
        Hero.Race = Race.エルフ; Hero.ResetManager();
        Use("BATTLE_PARTY_ACTION13");
        Hero.Skills.Add(Data.Denkou);
        Use("MAP_NAME_DUNGEON");
        Assert.Equal(Dungeon.StartPos + 2 * Vector3Int.up, scene.Player.Pos);   // the hero race dashes two cells
        Use("BATTLE_PARTY_ACTION20", "r");                    // the king
        Change(ClassJob.せんし, "FIELD_PARTY_ACTION3");
        Change(ClassJob.まじゅつし, "FIELD_PARTY_ACTION6");
        Change(ClassJob.そうりょ, "BATTLE_PARTY_ACTION25");
        Change(ClassJob.にんじゃ, "FIELD_PARTY_ACTION8");
        Assert.True(scene.ActiveMap.IsNinjutsu);
        Change(ClassJob.さむらい, "FIELD_PARTY_ACTION15", Data.Katana);   // a swing of the katana
        Change(ClassJob.パラディン, "BATTLE_PARTY_ACTION25");
        Change(ClassJob.けんじゃ, "FIELD_PARTY_ACTION10");     // nobody is cursed
        Change(ClassJob.たんけんか, "FIELD_PARTY_ACTION2");    // where the party stands
        Hero.Skills.Add(Data.Exorcism);
        Use("BATTLE_PARTY_ACTION11");                         // nobody in front to rob
        Use("BATTLE_COMMAND1", "l");                          // calling the monsters starts a battle
    }

    /// <summary>The companions' classes: the second's hidden けんせい, named on the equipment page once he joins, his command his own in the field; the third's ゆうしゃ, whose magic opens on the hero's school.</summary>
    [Fact]
    public void TheCompanionsTakeTheSwordSaintAndTheBraveClasses()
    {
        var runner = ToTown();
        Lines(runner, "down", "decide", "down", "decide", "down", "decide", "decide", "cancel", "cancel", "cancel");   // LEATHER_ARMOUR x1
        ToDungeon(runner);
        Lines(runner, "menu", "down", "down", "down", "down", "down", "down", "down", "decide", "decide");   // Equipment Bag -> its page
        Assert.Contains("けんじゃ\n？？？\n王", Runner.Screen());
        Scene.PresetCharacters.AddSecondCharacter("B");                     // as they join on 1F and 2F
        Scene.PresetCharacters.AddThirdCharacter("C");
        Assert.Contains((Skill)Ui.Get(Scene.SkillManager, "equipSword"), Scene.BattleManager.Party[2].BattleParameter.Skills);   // his level-1 skill
        Scene.SubMenu.ResetSubMenu();
        Lines(runner, "cancel", "decide");
        Assert.Contains("けんじゃ\nけんせい\n王", Runner.Screen());
        Lines(runner, "cancel", "cancel", "up", "up", "up", "up", "up", "up", "decide", "down", "down", "decide", "decide");   // Magic -> C
        Assert.Contains("> HERO_MAGIC1", Runner.Screen());
        for (int i = 0; i < 6 && Scene.MainMenu.gameObject.activeSelf; i++) runner.Line("cancel");
        Lines(runner, "r", "r", "r", "cancel");                             // B's class command
        Assert.Contains("FIELD_PARTY_ACTION10 B", Runner.Screen());          // nobody is cursed
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheLaterClassesCanBeMadeWithTheBonusPoints()
    {
        var runner = ToTown();
        Assert.Equal(ClassJob.にんじゃ, Member(runner, ClassJob.にんじゃ, 0, 0, 3, 0, 0, 2).BattleParameter.ClassJob);
        Assert.Equal(ClassJob.さむらい, Member(runner, ClassJob.さむらい, 3, 2).BattleParameter.ClassJob);
        Assert.Equal(ClassJob.パラディン, Member(runner, ClassJob.パラディン, 2, 0, 0, 0, 3).BattleParameter.ClassJob);
        Assert.Equal(ClassJob.けんじゃ, Member(runner, ClassJob.けんじゃ, 0, 0, 0, 3, 2).BattleParameter.ClassJob);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AMemberLearnsASkillAtLevelTwoAndAClassChangeKeepsIt()
    {
        var runner = ToTown();
        var member = Member(runner, ClassJob.せんし);
        ToDungeon(runner);
        Encounter(runner);
        for (int i = 0; i < 30 && Scene.BattleSystem.gameObject.activeSelf; i++) runner.Line("decide");
        Assert.Equal(2, member.BattleParameter.Level);
        Assert.Contains(Data.UpStr, member.BattleParameter.Skills);   // the fighter's level-2 skill
        Lines(runner, "up", "down", "down", "decide");                // a step, a turn, back onto the exit: home
        Lines(runner, "decide", "down", "down", "decide", "down", "decide", "down", "decide", "decide");   // guild -> class change -> her -> mage -> yes
        Assert.Contains("★SKILL_UP_STR", Runner.Screen());            // the skill she keeps
        Lines(runner, "decide");
        Assert.Equal(ClassJob.まじゅつし, member.BattleParameter.ClassJob);
        Assert.Contains(Data.UpStr, member.BattleParameter.Skills);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>Each of SkillManager's checks holds for a member of some class at level 8 at most, the skills its SkillList gives by then.</summary>
    [Fact]
    public void EverySkillCheckHoldsForSomeClassByLevelEight()
    {
        ToTown();
        var member = Scene.BattleManager.Party[0];
        var checks = typeof(SkillManager).GetMethods().Where(m => m.Name.StartsWith("Is")).ToList();
        var held = new System.Collections.Generic.HashSet<string>();
        foreach (ClassJob job in System.Enum.GetValues(typeof(ClassJob)))
        {
            if (job == ClassJob.Monster) continue;
            member.ClassChange(job, null);
            Hero.Exp = Hero.TotalExp(8);
            member.RefleshStatus();                                   // the skills up to its level, as the status page gives them
            foreach (var check in checks)
            {
                object on = check.GetParameters()[0].ParameterType == typeof(BattleParameterBase) ? Hero : Scene.BattleManager.Party;
                if ((bool)check.Invoke(Scene.SkillManager, new[] { on })) held.Add(check.Name);
            }
        }
        Assert.Equal(checks.Select(c => c.Name).OrderBy(n => n), held.OrderBy(n => n));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGuildEquipsAMember()
    {
        var runner = ToTown();
        var member = Member(runner, ClassJob.せんし);
        Lines(runner, "down", "decide", "decide", "decide", "decide", "cancel", "cancel");   // shop -> weapons -> sword -> OK
        Lines(runner, "decide", "down", "decide", "left", "down", "decide", "down", "down", "decide");   // guild -> party -> the party's list -> her -> equip
        Assert.Contains("> 　-", Runner.Screen());                                           // her four empty slots
        Lines(runner, "decide", "decide");                                                  // weapon -> the sword
        Assert.Same(Data.Sword, member.BattleParameter.AttackWeapon);
        Assert.DoesNotContain(Data.Sword, Scene.BattleManager.Items);
        Assert.Empty(EngineHost.Errors);
    }
}
