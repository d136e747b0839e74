using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The spells and the items that carry spells, revive or equip, through the start's builders and
/// keys: the field spells and the battle spells of the three lists, the miracle's menu, a book, a
/// guild-made mage learning spells, the tama found and used at the temple, the shop's armour.
/// </summary>
[Collection("Engine")]
public class SpellJobsTests
{
    /// <summary>Every slot of the three lists learnt, with nine casts of each level's MP.</summary>
    static void LearnAll(BattleParameterBase member)
    {
        for (int i = 0; i < 18; i++) member.MageMagic[i] = member.PriestMagic[i] = member.HeroMagic[i] = true;
        for (int i = 0; i < 6; i++) member.MaxMP[i] = member.MP[i] = 9;
    }

    /// <summary>Main menu -> Magic -> member 1 -> the class -> the slot (three a row) -> the target, if any (rows skip empty slots).</summary>
    static void Cast(Runner runner, MagicClass cls, int slot, int target = -1)
    {
        Lines(runner, "menu", "down", "decide", "decide");
        Pick(runner, (int)cls, 0);
        Pick(runner, slot / 3, slot % 3);
        if (target >= 0) Pick(runner, target, 0);
    }

    static void Pick(Runner runner, int down, int right)
    {
        for (int i = 0; i < down; i++) runner.Line("down");
        for (int i = 0; i < right; i++) runner.Line("right");
        runner.Line("decide");
    }

    static void CloseMenu(Runner runner)
    {
        for (int i = 0; i < 6 && Scene.MainMenu.gameObject.activeSelf; i++) runner.Line("cancel");
        Assert.False(Scene.MainMenu.gameObject.activeSelf);
    }

    [Fact]
    public void FieldSpellsCureReviveHealRevealTeleportLiftAndEscape()
    {
        var runner = ToTown();
        Buy(runner, 4);                                              // INCENSE
        Scene.PresetCharacters.AddSecondCharacter("CHARA_NAME2");    // member 3
        ToDungeon(runner);
        var scene = Scene;
        var second = scene.BattleManager.Party[2].BattleParameter;
        LearnAll(Hero);

        Hero.Condition = Condition.どく;
        Cast(runner, MagicClass.Priest, 1, 0);                       // CURE_POISON -> member 1
        Assert.Equal(Condition.ふつう, Hero.Condition);
        Assert.Equal(8, Hero.MP[0]);
        CloseMenu(runner);
        second.HP = 0;
        second.Condition = Condition.し;
        Cast(runner, MagicClass.Priest, 4, 1);                       // REVIVE_ONE_HP -> the second row, member 3
        Assert.Equal(Condition.ふつう, second.Condition);
        Assert.Equal(1, second.HP);
        CloseMenu(runner);
        Hero.HP = 5;
        Cast(runner, MagicClass.Priest, 5);                          // HEAL_ALL: no member to pick
        Assert.True(Hero.HP > 5 && second.HP > 1);
        CloseMenu(runner);

        Cast(runner, MagicClass.Mage, 8);                            // TOUSHI acts once the menu closes
        CloseMenu(runner);
        Assert.Contains("MAGIC_FIELD_MESSAGE09", Runner.Screen());
        runner.Line("decide");
        Assert.True(scene.MapManager.IsVisibleTrap);

        Lines(runner, "menu", "decide", "decide");                   // Items -> INCENSE, used at once
        CloseMenu(runner);
        Lines(runner, "decide");                                     // ENENT_MESSAGE13
        Assert.Equal(100, Ui.Get(scene.Player, "countMayoke"));

        Cast(runner, MagicClass.Mage, 13);                           // UNLOCK: no door ahead, nothing spent
        Assert.Equal(9, Hero.MP[4]);
        CloseMenu(runner);

        Lines(runner, "up", "up");                                   // to (1,3)
        Cast(runner, MagicClass.Mage, 11);                           // TELEPORT: the map opens on (0,0)
        Assert.Contains("MAP_SYSTEM_MESSAGE3", Runner.Screen());
        Lines(runner, "up", "up", "right", "decide");                // (1,2), walked before
        CloseMenu(runner);
        Assert.Contains("MAGIC_FIELD_MESSAGE08", Runner.Screen());
        runner.Line("decide");
        Assert.Equal(new Vector3Int(1, 2, 0), scene.Player.Pos);

        scene.MapManager.MapSaveData.FloorMax = 2;                   // as climbing to 2F does
        Cast(runner, MagicClass.Mage, 14);                           // LIFT: up through the floor above
        CloseMenu(runner);
        Assert.Contains("MAGIC_FIELD_MESSAGE01", Runner.Screen());
        Lines(runner, "decide", "wait 3");
        Assert.Equal(2, scene.MapManager.Floor);

        Cast(runner, MagicClass.Mage, 5);                            // ESCAPE
        CloseMenu(runner);
        Assert.Contains("MAGIC_FIELD_MESSAGE05", Runner.Screen());
        Lines(runner, "decide", "wait 3");
        Assert.False(scene.InDungeon);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>In battle: Magic -> the class -> the slot -> the target row, if any; the turn then runs.</summary>
    static void CastInBattle(Runner runner, MagicClass cls, int slot, bool target = false)
    {
        Pick(runner, 1, 0);
        Pick(runner, (int)cls, 0);
        Pick(runner, slot / 3, slot % 3);
        if (target) runner.Line("decide");
    }

    [Fact]
    public void BattleSpellsHitBuffDebuffSleepStopAndDrawAMiracle()
    {
        var runner = ToDungeon();
        var battle = Scene.BattleSystem;
        LearnAll(Hero);
        Hero.MaxHP = 999;
        Hero.HP = 999;
        Scene.Player.StartCoroutine(battle.EncountEnemy(Data.OgreEncounter));
        runner.Settle();
        var ogre = battle.Encounter.Enemies[0].Data;
        ogre.str = 1;                                                // its blows would fell the hero before the last spell

        CastInBattle(runner, MagicClass.Mage, 0, true);              // MAGE_MAGIC1 on one
        int hp = ogre.HP;
        Assert.True(hp < 500);
        CastInBattle(runner, MagicClass.Mage, 3, true);              // GROUP_FIRE on a group
        Assert.True(ogre.HP < hp);
        hp = ogre.HP;
        CastInBattle(runner, MagicClass.Mage, 6);                    // FIRE_ALL on all
        Assert.True(ogre.HP < hp);
        CastInBattle(runner, MagicClass.Priest, 2, true);            // PROTECT on member 1
        Assert.Equal(1, Hero.defBuffBattle);
        CastInBattle(runner, MagicClass.Mage, 7, true);              // ARMOUR_DOWN on the ogre
        Assert.Equal(-1, ogre.defBuffBattle);
        EngineHost.Seed(3);                                          // the ogre sleeps through the turn's end; QUAKE is drawn first
        CastInBattle(runner, MagicClass.Hero, 3);                    // SLEEP_ALL
        Assert.Equal(Condition.ねむり, ogre.Condition);
        CastInBattle(runner, MagicClass.Mage, 15);                   // STOP: time stands for the others
        Assert.True(battle.TimeStop > 0);

        hp = ogre.HP;
        CastInBattle(runner, MagicClass.Priest, 17);                 // MIRACLE: three of its spells offered
        Assert.True(battle.MiracleMagicMenu.IsOpen);
        Assert.Contains("> QUAKE_DESCRIPTION", Runner.Screen());
        runner.Line("decide");
        Assert.Equal(hp - 10, ogre.HP);                              // QUAKE: a fixed 10 to all
        Assert.False(Hero.PriestMagic[17]);                          // a miracle is spent once cast
        Assert.Empty(EngineHost.Errors);
    }
}
