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
    public void FieldSpellsCureReviveHealRevealTeleportLiftUnlockAndEscape()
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
        int str = second.str;
        Cast(runner, MagicClass.Hero, 7, 1);                         // STRENGTH_UP on the dead member 3: nothing rises
        Assert.Equal(str, second.str);
        CloseMenu(runner);
        Cast(runner, MagicClass.Priest, 4, 1);                       // REVIVE_ONE_HP -> the second row, member 3
        Assert.Equal(Condition.ふつう, second.Condition);
        Assert.Equal(1, second.HP);
        CloseMenu(runner);
        Hero.HP = 5;
        Cast(runner, MagicClass.Priest, 5);                          // HEAL_ALL: no member to pick
        Assert.True(Hero.HP > 5 && second.HP > 1);
        CloseMenu(runner);
        second.Skills.Add((Skill)Ui.Get(scene.SkillManager, "doubleMP"));   // each level holds twice its MaxMP
        second.MaxMP[0] = second.MaxMP[2] = 9;
        second.MP[0] = 18;
        second.MP[2] = 9;
        Cast(runner, MagicClass.Priest, 9, 1);                       // MP_UP -> member 3: up to the doubled maximum, not past it
        Assert.Equal(18, second.MP[0]);
        Assert.Equal(10, second.MP[2]);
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

        Lines(runner, "up", "up");                                   // to (1,3)
        scene.MapManager.MapSaveData.FloorMax = 2;                   // as climbing to 2F does
        Cast(runner, MagicClass.Mage, 14);                           // LIFT, which closes the menu itself
        Assert.False(scene.MainMenu.gameObject.activeSelf);
        Assert.Contains("MAGIC_FIELD_MESSAGE01", Runner.Screen());
        Lines(runner, "decide", "wait 2");
        Assert.Contains("MAGIC_FIELD_MESSAGE02", Runner.Screen());   // no hole above: the party bumps the ceiling
        Lines(runner, "decide");
        Assert.Equal(1, scene.MapManager.Floor);
        Cast(runner, MagicClass.Mage, 11);                           // TELEPORT: the map opens on (0,0)
        Assert.Contains("MAP_SYSTEM_MESSAGE3", Runner.Screen());
        Lines(runner, "up", "up", "right", "decide");                // (1,2), walked before
        Assert.False(scene.MainMenu.gameObject.activeSelf);
        Assert.Contains("MAGIC_FIELD_MESSAGE08", Runner.Screen());
        Lines(runner, "decide", "right", "right", "right", "right", "down", "down");   // a turn, then on to (4,1), under the hole
        Assert.Equal(Dungeon.HolePos, scene.Player.Pos);

        Cast(runner, MagicClass.Mage, 14);                           // LIFT: up through 2F's hole
        Assert.Contains("MAGIC_FIELD_MESSAGE01", Runner.Screen());
        Lines(runner, "decide", "wait 3");
        Assert.Equal(2, scene.MapManager.Floor);
        Assert.Equal(Dungeon.HolePos, scene.Player.Pos);

        scene.StartCoroutine(scene.MapManager.SetFloorNum(3));       // before 3F's locked door, as walking there does
        runner.Settle();
        scene.SetPlayer(new Vector3Int(Dungeon.LockDoorPos.x, Dungeon.LockDoorPos.y - 1, 3));
        scene.Player.PlayerDirection = Vector3Int.up;
        Cast(runner, MagicClass.Mage, 13);                           // UNLOCK
        CloseMenu(runner);
        Assert.Contains("ENENT_MESSAGE68", Runner.Screen());
        runner.Line("decide");
        Assert.True(scene.ActiveMap.GetMassData(Dungeon.LockDoorPos).isMovable);

        Cast(runner, MagicClass.Mage, 5);                            // ESCAPE
        Assert.False(scene.MainMenu.gameObject.activeSelf);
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

    /// <summary>With "remember command" on and slot 2 empty, the heal's target opens on the member healed the turn before.</summary>
    [Fact]
    public void TheRememberedTargetIsTheSameMemberAcrossAGapInTheParty()
    {
        var runner = ToDungeon();
        Scene.PresetCharacters.AddSecondCharacter("B");              // slot 3
        Scene.PresetCharacters.AddThirdCharacter("C");               // slot 4; slot 2 stays empty
        GameManager.IsRememberCommand = true;
        try
        {
            Scene.Player.StartCoroutine(Scene.BattleSystem.EncountEnemy(Data.OgreEncounter));
            runner.Settle();
            foreach (var member in Scene.BattleManager.Party)
            {
                if (member == null) continue;
                member.BattleParameter.MaxHP = 999;
                member.BattleParameter.HP = 999;
            }
            Lines(runner, "down", "decide", "decide", "decide", "down", "decide");   // Magic -> Hero -> HERO_MAGIC1 -> B
            Lines(runner, "decide", "decide", "decide", "decide");                   // B and C strike; the turn runs
            Lines(runner, "decide", "decide", "decide");                             // the hero's remembered magic, class and spell
            Assert.Contains("> B\n", Runner.Screen());
        }
        finally
        {
            GameManager.IsRememberCommand = false;
        }
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ABookIsReadAndTeachesItsSpell()
    {
        var runner = ToTown();
        Buy(runner, 5);                                              // the book of MAGE_MAGIC1: level 1, 100 G
        Lines(runner, "menu", "decide");                             // Items: the book's panel names its spell
        Assert.Contains("MAGE_MAGIC1: MAGE_MAGIC1_DESCRIPTION", Runner.Screen());
        Lines(runner, "decide", "decide");                           // the book -> member 1
        Assert.Contains("MAGIC_FIELD_MESSAGE04", Runner.Screen());
        runner.Line("decide");
        Assert.True(Hero.MageMagic[0]);
        Assert.Equal(3, Hero.MaxMP[0]);                              // one more cast of level 1
        Assert.DoesNotContain(Data.Book, Scene.BattleManager.Items);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AGuildMadeMageLearnsASpellWithEachSpellSkill()
    {
        var runner = ToTown();
        Buy(runner, 3);                                              // BRAVE_ITEM: the guild opens
        Lines(runner, "decide", "decide", "decide", "decide", "decide", "up", "left", "decide");   // make "あ"
        for (int i = 0; i < 10; i++) runner.Line("right");
        Lines(runner, "decide", "down", "decide", "decide", "decide", "decide");                 // まじゅつし, made
        var mage = Scene.BattleManager.PlayableChara[0].BattleParameter;
        Assert.Equal(ClassJob.まじゅつし, mage.ClassJob);
        Assert.Contains(Data.MageSkills[0], mage.Skills);           // with the class: slots 0 to 2
        Assert.True(mage.MageMagic[0]);
        Lines(runner, "down", "decide", "decide", "decide", "cancel", "cancel");                 // into the party
        mage.Exp = 39;                                               // one short of level 3
        ToDungeon(runner);
        Encounter(runner);
        for (int i = 0; i < 30 && !Runner.Screen().Contains("Lv2　→　Lv3"); i++) runner.Line("decide");
        Assert.Contains(Data.MageSkills[1], mage.Skills);           // level 3: slots 3 to 5, the first at once
        Assert.True(mage.MageMagic[3]);
        Assert.Contains("BATTLE_SYSTEM_MESSAGE25", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ASlimeDropsATamaThatRevivesAtTheTemple()
    {
        var runner = ToDungeon();
        Scene.PresetCharacters.AddSecondCharacter("CHARA_NAME2");
        var second = Scene.BattleManager.Party[2].BattleParameter;
        second.HP = 0;
        second.Condition = Condition.し;
        EngineHost.Seed(2);                                          // a battle whose slime drops its tama
        Encounter(runner);
        for (int i = 0; i < 30 && !Runner.Screen().Contains("BATTLE_SYSTEM_MESSAGE26"); i++) runner.Line("decide");
        Assert.Contains("INOCHINOTAMA", Runner.Screen());
        Lines(runner, "decide", "up", "down", "down", "decide");     // out by the exit, to the town menu
        Lines(runner, "down", "down", "decide", "decide", "decide", "decide");   // Temple -> revive -> member 3 -> yes
        Assert.Contains("TEMPLE_MESSAGE13", Runner.Screen());
        Assert.Equal(Condition.ふつう, second.Condition);
        Assert.DoesNotContain(Data.InochinoTama, Scene.BattleManager.Items);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ArmourIsBoughtDescribedAndEquipped()
    {
        var runner = ToTown();
        Lines(runner, "down", "decide", "down", "decide");           // Shop -> Armour: shield, armour, helmet
        Assert.Contains("WOOD_SHIELD", Runner.Screen());
        Assert.Contains("CAP", Runner.Screen());
        Lines(runner, "down", "decide", "decide", "cancel", "cancel", "cancel");   // LEATHER_ARMOUR x1
        Lines(runner, "menu", "down", "down", "down", "down", "down", "down", "down", "decide");   // Equipment Bag
        Assert.Contains("DEFENSE_SHORT＋２　LEATHER_ARMOUR_DESCRIPTION", Runner.Screen());
        runner.Line("decide");                                       // its description: who may wear it
        Assert.Contains("まじゅつし\nそうりょ", Runner.Screen());
        Lines(runner, "cancel", "cancel", "up", "up", "up", "up", "up", "decide", "decide", "down", "down", "decide", "decide");   // Equip -> member 1 -> armour
        Assert.Same(Data.Armour, Hero.Armor);
        Assert.DoesNotContain(Data.Armour, Scene.BattleManager.Items);
        Assert.Empty(EngineHost.Errors);
    }
}
