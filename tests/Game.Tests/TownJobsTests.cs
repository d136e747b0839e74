using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The town's jobs that the start-path tests only open: the temple's cures, the guild while it is
/// still shut, taking a member out of the party and stripping equipment, the library's monster and
/// item pages, selling.
/// </summary>
[Collection("Engine")]
public class TownJobsTests
{
    [Fact]
    public void TheTempleRevivesForGoldAndATamaThenCuresPoison()
    {
        var runner = ToTown();
        Hero.HP = 0;
        Hero.Condition = Condition.し;
        Lines(runner, "down", "down", "decide", "decide");   // Temple -> revive: the dead hero is listed
        Assert.Contains("> CHARA_NAME1", Runner.Screen());
        Lines(runner, "decide");                            // the hero: level 1 costs min(100, 10)
        Assert.Contains("TEMPLE_MESSAGE7", Runner.Screen());
        Lines(runner, "decide");                            // yes, but no tama: refused, nothing spent
        Assert.Contains("TEMPLE_MESSAGE11", Runner.Screen());
        Assert.Equal(100, Scene.BattleManager.Money);
        Assert.Equal(Condition.し, Hero.Condition);

        Scene.BattleManager.Items.Add(Data.InochinoTama);   // as a chest or a drop gives it
        Lines(runner, "decide", "decide", "decide");        // OK -> the hero -> yes
        Assert.Contains("TEMPLE_MESSAGE13", Runner.Screen());
        Assert.Equal(90, Scene.BattleManager.Money);
        Assert.DoesNotContain(Data.InochinoTama, Scene.BattleManager.Items);
        Assert.Equal(Condition.ふつう, Hero.Condition);
        Assert.Equal(Hero.MaxHP, Hero.HP);
        Lines(runner, "decide");                            // the jingle ends: the lists and counters are refreshed
        Assert.Contains("TEMPLE_MESSAGE14", Runner.Screen());
        Assert.Contains("９０Ｇ", Runner.Screen());
        Lines(runner, "decide");                            // OK: back to the list, where the hero is no more
        Assert.Contains("> MAINMENU_BACKMENU", Runner.Screen());
        Assert.DoesNotContain("CHARA_NAME1", Runner.Screen());
        Lines(runner, "cancel", "cancel");

        Hero.Condition = Condition.どく;
        Lines(runner, "down", "down", "decide", "down", "decide");   // Temple -> poison
        Assert.Contains("CONDITION：どく_KEY", Runner.Screen());
        Lines(runner, "decide", "decide");                  // the hero -> yes: 30, no tama needed
        Assert.Contains("TEMPLE_MESSAGE13", Runner.Screen());
        Assert.Equal(60, Scene.BattleManager.Money);
        Assert.Equal(Condition.ふつう, Hero.Condition);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGuildStaysShutWithoutTheBraveItemAndOpensForGood()
    {
        var runner = ToTown();
        Lines(runner, "decide");                            // Guild, no brave item
        Assert.Contains("> GUILD_MESSAGE_NOT_OPEN", Runner.Screen());
        Assert.False(Scene.Town.Guild.CharaMake.gameObject.activeSelf);
        Lines(runner, "decide");
        Assert.Contains("> Guild", Runner.Screen());
        Assert.False(Scene.EventFlag.IsOpenGuild);

        Buy(runner, 3);                                     // BRAVE_ITEM x1
        Lines(runner, "decide", "decide");                  // the brave message, then the guild
        Assert.False(Scene.EventFlag.IsOpenGuild);          // set only once the guild closes
        Lines(runner, "up", "decide");                      // GUILD_MENU_LEAVE (the last row)
        Assert.True(Scene.EventFlag.IsOpenGuild);
        Lines(runner, "decide");                            // the next visit goes straight in
        Assert.Contains("> GUILD_MENU_MAKE", Runner.Screen());
        Assert.DoesNotContain("GUILD_MESSAGE_BRAVE", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PartyFormingTakesAMemberOutKeepsTheLastAndStripsEquipment()
    {
        var runner = ToTown();
        var made = MakeCharacter(runner);
        var hero = Scene.BattleManager.Party[0];
        Lines(runner, "down", "decide", "decide", "decide");     // party -> あ -> join
        Assert.Same(made, Scene.BattleManager.Party[1]);
        Lines(runner, "left", "down", "decide");                 // to the party list -> あ
        Assert.Contains("> GUILD_MESSAGE39", Runner.Screen());
        Lines(runner, "decide");                                 // leave the party: back to the front of the roster
        Assert.Null(Scene.BattleManager.Party[1]);
        Assert.Same(made, Scene.BattleManager.PlayableChara.Single());
        Assert.Contains("あ\nLV_KEY1\nMAINMENU_BACKMENU", Runner.Screen());

        Hero.AttackWeapon = Data.Sword;
        Lines(runner, "up", "decide", "down", "decide");         // the hero -> strip the equipment
        Assert.Null(Hero.AttackWeapon);
        Assert.Contains(Data.Sword, Scene.BattleManager.Items);
        Lines(runner, "up", "decide");                           // the hero, now alone, may not leave
        Assert.Contains("> GUILD_MESSAGE44", Runner.Screen());
        Assert.Same(hero, Scene.BattleManager.Party[0]);
        Assert.Equal(1, Scene.BattleManager.NumberPartyMember);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheLibraryShowsASeenSlimeAndABoughtHerb()
    {
        var runner = ToTown();
        Buy(runner, 0);                                         // HERB x1
        Lines(runner, "up", "up", "decide", "decide");          // Library -> monsters, none seen
        Assert.Contains("> 1:  ？？？", Runner.Screen());
        Assert.DoesNotContain("SLIME", Runner.Screen());
        Lines(runner, "cancel");
        Scene.MonsterIndex.RegisterIndex(Data.Slime);           // seen, as a battle registers each enemy of its encounter
        Lines(runner, "decide");
        string screen = Runner.Screen();
        Assert.Contains("> 1:  SLIME", screen);
        Assert.Contains("ENEMY_TYPE:  ？？？\nＬｖ:  １\nＨＰ:  ６\nＥＸＰ:  １０", screen);   // seen only: no type, weak points or drops
        Assert.DoesNotContain("５Ｇ", screen);
        Lines(runner, "cancel");
        Scene.MonsterIndex.RegisterIndex(Data.Slime, true);     // inspected, as the explorer's command does
        Lines(runner, "decide");
        screen = Runner.Screen();
        Assert.Contains("ENEMY_TYPE:  スライム", screen);
        Assert.Contains("HERB\nINOCHINOTAMA\n５Ｇ", screen);    // the drops, then the coin
        Lines(runner, "cancel", "down", "decide");              // items: the herb bought is known
        screen = Runner.Screen();
        Assert.Contains("> 1:  HERB\n2:  ？？？", screen);
        Assert.Contains("HERB\nHERB_DESCRIPTION\n１０Ｇ", screen);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SellingPaysAThirdOfThePrice()
    {
        var runner = ToTown();
        Lines(runner, "down", "decide", "decide", "decide", "decide");   // Shop -> Weapons -> SWORD x1
        Assert.Equal(50, Scene.BattleManager.Money);
        Lines(runner, "cancel", "down", "down", "down", "decide");        // Sell
        Assert.Contains("> SWORD\n１６Ｇ", Runner.Screen());     // 50 / 3
        Lines(runner, "decide", "decide");                                // SWORD x1, OK
        Assert.Equal(66, Scene.BattleManager.Money);
        Assert.Contains("６６Ｇ", Runner.Screen());
        Assert.DoesNotContain(Data.Sword, Scene.BattleManager.Items);
        Assert.Empty(EngineHost.Errors);
    }
}
