using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The keys of the start, passed to the Input System stand-in: the directions feed the Move
/// action, the others are the Decide, Cancel, Menu, Look, Left ("l") and Right ("r") actions.
/// </summary>
public static class Keys
{
    public static readonly string[] Names = { "up", "down", "left", "right", "decide", "cancel", "menu", "look", "l", "r" };

    public static void Check(string key)
    {
        if (Array.IndexOf(Names, key) < 0)
            throw new ArgumentException("unknown key '" + key + "'; keys are: " + string.Join(", ", Names));
    }

    public static void Press(params string[] keys) => InputHost.Press(keys);
    public static void Hold(string key) => InputHost.Hold(key);
    public static void Release(string key) => InputHost.Release(key);

    /// <summary>The player's input component; its action map reads the keys above.</summary>
    public static PlayerInput MakePlayerInput(GameObject go) => go.AddComponent<PlayerInput>();
}
