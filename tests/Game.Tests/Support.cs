using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine for each test, and the objects that every scene of the game holds.</summary>
public static class Fresh
{
    public static Runner Engine()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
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
