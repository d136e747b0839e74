using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine for each test, and the objects that every scene of the game holds.</summary>
public static class Fresh
{
    /// <summary>A fresh engine whose save files go to dataPath (a new folder if none is given).</summary>
    public static Runner Engine(string dataPath = null)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        EngineHost.Reset();
        InputHost.Clear();
        ES3Internal.ES3ReferenceMgr.Clear();
        EngineHost.Seed(1);
        return new Runner();
    }

    /// <summary>The sound sources, the sound manager and the player's input, as a scene holds them.</summary>
    public static void Basics()
    {
        Ui.Add<AudioSource>("AudioBGM");
        Ui.Add<AudioSource>("AudioBGMIntro");
        Ui.Add<AudioSource>("AudioSE").gameObject.AddComponent<AudioReverbFilter>();
        Ui.Add<AudioManager>("AudioManager");
        var input = Ui.Add<PlayerInputManager>("PlayerInputManager");
        Ui.Set(input, "playerInput", Keys.MakePlayerInput(input.gameObject));
    }

    /// <summary>A behaviour to run the game's coroutines on, as the scene's own objects do.</summary>
    public class Host : MonoBehaviour { }
}

/// <summary>The start's path as the job tests walk it, one key line at a time, and the scene's state.</summary>
public static class Play
{
    public static RPGSceneManager Scene => GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();

    public static BattleParameterBase Hero => Scene.BattleManager.Party[0].BattleParameter;

    public static void Lines(Runner runner, params string[] lines)
    {
        foreach (var line in lines) runner.Line(line);
    }

    /// <summary>A fresh engine and the start launched, as the program does: the title.</summary>
    public static Runner Launch()
    {
        var runner = Fresh.Engine();
        runner.Launch();
        return runner;
    }

    /// <summary>From the title to the town menu, as StartPathTests walks it.</summary>
    public static Runner ToTown()
    {
        var runner = Launch();
        Lines(runner, StartPathTests.TitleToTown);
        Assert.Contains("> Guild", Runner.Screen());
        return runner;
    }

    /// <summary>From the town menu (a new one if none is given) into the dungeon: 1F, the exit cell (1,1), facing up, with no random battles.</summary>
    public static Runner ToDungeon(Runner runner = null)
    {
        runner ??= ToTown();
        Lines(runner, "up", "decide");                // the town menu wraps to Dungeon
        Assert.True(Scene.InDungeon);
        Ui.Set(Scene.Player, "isNotEncount", true);   // the Player's own debug switch
        return runner;
    }

    /// <summary>A random battle starts where the party stands.</summary>
    public static void Encounter(Runner runner)
    {
        Scene.Player.StartCoroutine(Scene.Player.EncountForce());
        runner.Settle();
    }

    /// <summary>Buys one of the shop's normal items (row 0 HERB, 1 TORCH, 2 MAP_SCROLL, 3 BRAVE_ITEM, 4 INCENSE, 5 the book) and returns to the town menu.</summary>
    public static void Buy(Runner runner, int row)
    {
        Lines(runner, "down", "decide", "down", "down", "decide");
        for (int i = 0; i < row; i++) runner.Line("down");
        Lines(runner, "decide", "decide", "cancel", "cancel");
    }

    /// <summary>From the town: buys the brave item, opens the guild and makes "あ", a せんし; ends on the guild's top menu.</summary>
    public static BattlePlayer MakeCharacter(Runner runner)
    {
        Buy(runner, 3);
        Lines(runner, "decide", "decide", "decide", "decide");
        Lines(runner, "decide", "up", "left", "decide");
        for (int i = 0; i < 10; i++) runner.Line("right");
        Lines(runner, "decide", "decide", "decide", "decide", "decide");
        return Scene.BattleManager.PlayableChara.Single();
    }
}
