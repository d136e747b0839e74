using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Dungeon and battle jobs through the start as the program joins it, one key at a time: talking
/// to the villager on 1F, the shortcut commands (Cancel held), the party's field skills (Cancel
/// tapped), poison on the walk and the return to town, level up and the drop after a victory,
/// and a lost battle that sends the party home.
/// </summary>
[Collection("Engine")]
public class DungeonJobsTests
{
    static string[] Rows(string screen) => screen.Split('\n');

    [Fact]
    public void DecideInFrontOfTheVillagerShowsHisLine()
    {
        var runner = ToDungeon();
        Lines(runner, "up", "up", "up", "right");     // to (1,4), then a turn to face him at (2,4)
        Assert.Equal(new Vector3Int(1, 4, 0), Scene.Player.Pos);
        Lines(runner, "decide");
        Assert.Contains("NPC_VILLAGER_MESSAGE1", Runner.Screen());
        var villager = (NPC)Scene.ActiveMap.GetMassData(Dungeon.NpcPos).character;
        Assert.Equal(Vector3Int.left, villager.PlayerDirection); // he turns to the party
        Lines(runner, "decide");
        Assert.DoesNotContain("NPC_VILLAGER_MESSAGE1", Runner.Screen());
        Assert.Equal(new Vector3Int(1, 4, 0), Scene.Player.Pos);
        Assert.Equal(Dungeon.NpcPos, villager.Pos);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CancelHeldWithUpReadsTheMapScrollAndShowsTheMap()
    {
        var runner = ToDungeon();
        var scene = Scene;
        Lines(runner, "hold cancel");
        Assert.Contains("ENENT_MESSAGE56", Runner.Screen());   // the shortcut window: no command stored yet
        Lines(runner, "up", "release cancel");
        Assert.Contains("ENENT_MESSAGE51", Runner.Screen());   // no mapping spell, no scroll
        Lines(runner, "decide");

        scene.BattleManager.ItemsAdd(Data.MapScroll, false);
        Assert.False(scene.MapManager.MapSaveData.IsMapped[0][6 + 6 * 20]);
        Lines(runner, "hold cancel", "up", "release cancel");
        Assert.Contains("ENENT_MESSAGE53", Runner.Screen());   // the scroll is read
        Lines(runner, "decide");
        Assert.True(scene.DungeonMap.gameObject.activeSelf);  // then the floor map is shown
        Assert.Contains("MAP_SYSTEM_MESSAGE4", Runner.Screen());
        Assert.True(scene.MapManager.MapSaveData.IsMapped[0][6 + 6 * 20]); // five cells around (1,1)
        Lines(runner, "cancel");
        Assert.False(scene.DungeonMap.gameObject.activeSelf);
        Assert.DoesNotContain(Data.MapScroll, scene.BattleManager.Items); // used up once the map closes
        Assert.Equal(Dungeon.StartPos, scene.Player.Pos);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CancelHeldWithDownStoresTheSkillAndWithRightUsesIt()
    {
        var runner = ToDungeon();
        var scene = Scene;
        Lines(runner, "hold cancel", "down", "release cancel");
        Assert.Contains("ENENT_MESSAGE55", Runner.Screen());
        Assert.Same(Hero.RaceCommand, scene.ShortCutCommand.SpecialCommand); // the cursor is on the hero's race skill
        Lines(runner, "decide");
        Assert.Single(Rows(Runner.Screen()), "RACE_ヒューマン");         // the side panel's skill name
        Lines(runner, "hold cancel");
        Assert.Equal(2, Rows(Runner.Screen()).Count(l => l == "RACE_ヒューマン")); // and the window names the stored skill
        Lines(runner, "right", "release cancel");
        Assert.Contains("FIELD_PARTY_ACTION18", Runner.Screen());          // the human's guard
        Lines(runner, "decide");
        Assert.True(scene.ActiveMap.IsDeffence);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CancelTappedUsesTheRaceOrClassSkillUnderTheCursor()
    {
        var runner = ToDungeon();
        var scene = Scene;
        Lines(runner, "cancel");                                       // the hero's race skill: a human guards
        Assert.Contains("FIELD_PARTY_ACTION18", Runner.Screen());
        Lines(runner, "decide");
        Assert.True(scene.ActiveMap.IsDeffence);
        Lines(runner, "up");                                           // one step ends the guard
        Assert.False(scene.ActiveMap.IsDeffence);

        scene.BattleManager.Party[0].ClassChange(ClassJob.たんけんか, null); // as the guild's class change does
        Lines(runner, "r", "cancel");                                  // the class slot: the explorer tells where the party is
        Assert.Contains("FIELD_PARTY_ACTION1", Runner.Screen());
        Lines(runner, "decide");
        Assert.Contains("FIELD_PARTY_ACTION2", Runner.Screen());
        Lines(runner, "decide");
        Assert.DoesNotContain("FIELD_PARTY_ACTION", Runner.Screen());
        Assert.False(scene.ActiveMap.IsDeffence);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PoisonCostsHpPerStepAndTheExitRefillsHpAndMp()
    {
        var runner = ToDungeon();
        var scene = Scene;
        Hero.Condition = Condition.どく;                // as a poison trap leaves it
        Hero.MP[0] = 0;
        int max = Hero.MaxHP;
        Lines(runner, "up", "up");
        Assert.Equal(max - 2, Hero.HP);
        Assert.Contains((max - 2).ToString(), Rows(Runner.Screen()));   // the side panel follows
        Lines(runner, "down", "down");                 // a turn (no step, no poison), then a step
        Assert.Equal(max - 3, Hero.HP);
        Lines(runner, "down");                         // onto the exit
        Assert.False(scene.InDungeon);
        Assert.Contains("TOWN_MESSAGE6", Runner.Screen());
        Assert.Equal(max, Hero.HP);
        Assert.Equal(Hero.MaxMPHosei[0], Hero.MP[0]);
        Assert.True(Hero.MP[0] > 0);
        Assert.Equal(Condition.どく, Hero.Condition);  // the town heals wounds, not poison
        Lines(runner, "decide");
        Assert.Contains("> Guild", Runner.Screen());
        Assert.True(ES3.FileExists("SaveData/" + SaveManager.FILE_NAME_AUTO));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PoisonThatKillsTheLoneHeroEndsTheTripLikeADefeat()
    {
        var runner = ToDungeon();
        var scene = Scene;
        Hero.Condition = Condition.どく;
        Hero.HP = 1;
        Lines(runner, "up");
        Assert.Contains("ENENT_MESSAGE60", Runner.Screen());   // the hero falls to the poison
        Assert.True(Hero.Dead);
        Lines(runner, "decide");
        Assert.False(scene.InDungeon);
        Assert.Contains("TOWN_MESSAGE4", Runner.Screen());
        Assert.Equal(50, scene.BattleManager.Money);
        Lines(runner, "decide");
        Assert.Contains("> Guild", Runner.Screen());
        Assert.Equal(Condition.ふつう, Hero.Condition);        // back on his feet, poison gone
        Assert.Equal(Hero.MaxHP, Hero.HP);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AVictoryLevelsUpThenDropsAnItem()
    {
        var runner = ToDungeon();
        var scene = Scene;
        int maxHp = Hero.MaxHP;
        int[] stats = Hero.ParameterListHosei;
        EngineHost.Seed(2);                            // a battle whose slime drops its herb
        Encounter(runner);
        Assert.Contains("BATTLE_COMMAND1", Runner.Screen());
        Assert.Contains("SLIME", Runner.Screen());
        for (int i = 0; i < 20 && !Runner.Screen().Contains("Lv1　→　Lv2"); i++) runner.Line("decide");

        string screen = Runner.Screen();
        Assert.Contains("Lv1　→　Lv2", screen);         // the level-up screen
        Assert.Contains("BATTLE_SYSTEM_MESSAGE23", screen);
        Assert.Contains("→　" + Hero.MaxHP, screen);
        Assert.Equal(2, Hero.Level);
        Assert.True(Hero.MaxHP > maxHp);
        int[] grown = Hero.ParameterListHosei;
        Assert.Contains(Enumerable.Range(0, 6), i => grown[i] > stats[i]);
        for (int i = 0; i < 6; i++)
        {
            if (grown[i] > stats[i]) Assert.Contains("→　" + grown[i], screen);   // each stat that rose shows its new value
        }

        runner.Line("decide");
        screen = Runner.Screen();
        Assert.Contains("BATTLE_SYSTEM_MESSAGE26", screen);   // the drop screen
        Assert.Contains("HERB", screen);
        Assert.Contains(Data.Herb, scene.BattleManager.Items);
        runner.Line("decide");
        Assert.False(scene.BattleSystem.gameObject.activeSelf);
        Assert.True(scene.InDungeon);
        Assert.Contains(Data.Slime, scene.MonsterIndex.EnemyIndexLookList);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LosingToTheOgreSendsThePartyHomeWithHalfTheMoney()
    {
        var runner = ToDungeon();
        var scene = Scene;
        Lines(runner, "up", "up", "up", "up", "right", "right", "right", "right", "right"); // to 2F
        Lines(runner, "down", "down", "down", "down");                                      // a turn, down to (5,2)
        Assert.Equal(2, scene.MapManager.Floor);
        Ui.Set(scene.Player, "isNotEncount", false);   // the battle tile fights only when encounters are on
        Lines(runner, "down");                          // onto the ogre's tile
        Assert.Equal(Dungeon.OgrePos, scene.Player.Pos);
        Assert.Contains("OGRE", Runner.Screen());

        for (int i = 0; i < 40 && !Runner.Screen().Contains("BATTLE_SYSTEM_MESSAGE8"); i++) runner.Line("decide");
        Assert.Contains("BATTLE_SYSTEM_MESSAGE8", Runner.Screen());   // defeat
        Assert.True(Hero.Dead);
        runner.Line("decide");
        Assert.False(scene.InDungeon);
        Assert.Contains("TOWN_MESSAGE4", Runner.Screen());            // a lone hero carried home
        Assert.Equal(50, scene.BattleManager.Money);

        runner.Line("decide");
        Assert.Contains("> Guild", Runner.Screen());
        Assert.Equal(Condition.ふつう, Hero.Condition);
        Assert.Equal(Hero.MaxHP, Hero.HP);
        Assert.Empty(EngineHost.Errors);
    }
}
