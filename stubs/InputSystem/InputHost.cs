// Stand-in for the Input System's device input (package not available here): the host-facing side.
// The host tells which keys are down; PlayerInput's actions and InputAction read them.
// A key pressed between frames (or during frame N) counts for the next frame (Time.frameCount + 1).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputHost
    {
        // Key names, as the start reads them: the four directions feed the Move action's value,
        // the others are buttons of their own action ("l" and "r" are the Left and Right actions).
        private static readonly string[] KeyNames = { "up", "down", "left", "right", "decide", "cancel", "menu", "look", "l", "r" };

        private static readonly Dictionary<string, int> pressedFor = new Dictionary<string, int>();  // key -> the one frame it is pressed in
        private static readonly Dictionary<string, int> heldFrom = new Dictionary<string, int>();    // key -> first frame it is held in
        private static int forgottenAt = -1;                                                         // the frame count Forget last ran at

        // The keys are pressed during the next frame only: `triggered` and `IsPressed()` are true for that frame.
        public static void Press(params string[] keys)
        {
            int frame = Time.frameCount + 1;
            foreach (string key in keys)
            {
                pressedFor[Check(key)] = frame;
            }
            forgottenAt = -1;
            InputSystem.NotifyAnyButtonPress();
        }

        // The key goes down in the next frame (`triggered` that frame) and stays down until Release.
        public static void Hold(string key)
        {
            key = Check(key);
            Forget();
            if (!heldFrom.ContainsKey(key))
            {
                heldFrom[key] = Time.frameCount + 1;
                InputSystem.NotifyAnyButtonPress();
            }
        }

        // The key is up from now on.
        public static void Release(string key)
        {
            heldFrom.Remove(Check(key));
        }

        // All keys up, nothing pressed (for test isolation).
        public static void Clear()
        {
            pressedFor.Clear();
            heldFrom.Clear();
        }

        // Went down in the frame now running.
        internal static bool Triggered(string key)
        {
            Forget();
            int frame;
            return (pressedFor.TryGetValue(key, out frame) && frame == Time.frameCount)
                || (heldFrom.TryGetValue(key, out frame) && frame == Time.frameCount);
        }

        // Down in the frame now running.
        internal static bool IsDown(string key)
        {
            Forget();
            int frame;
            return (pressedFor.TryGetValue(key, out frame) && frame == Time.frameCount)
                || (heldFrom.TryGetValue(key, out frame) && frame <= Time.frameCount);
        }

        internal static bool AnyTriggered()
        {
            foreach (string key in KeyNames)
            {
                if (Triggered(key)) return true;
            }
            return false;
        }

        // The Move value: the sum of the direction keys down.
        internal static Vector2 Direction()
        {
            Vector2 value = Vector2.zero;
            if (IsDown("up")) value += Vector2.up;
            if (IsDown("down")) value += Vector2.down;
            if (IsDown("left")) value += new Vector2(-1, 0);
            if (IsDown("right")) value += new Vector2(1, 0);
            return value;
        }

        private static string Check(string key)
        {
            string name = key == null ? null : key.Trim().ToLowerInvariant();
            if (Array.IndexOf(KeyNames, name) < 0)
            {
                throw new ArgumentException("Unknown key '" + key + "'; keys are: " + string.Join(", ", KeyNames));
            }
            return name;
        }

        // Drops what was recorded for frames that cannot come any more (past presses) or that belong to a
        // run before the clock was reset (a frame further ahead than the next one). It runs once per frame count:
        // what Hold records after it at the same count is not stale at that count, and Press makes it run again.
        private static void Forget()
        {
            int now = Time.frameCount;
            if (now == forgottenAt) return;
            forgottenAt = now;
            Drop(pressedFor, frame => frame < now || frame > now + 1);
            Drop(heldFrom, frame => frame > now + 1);
        }

        private static void Drop(Dictionary<string, int> table, Func<int, bool> stale)
        {
            List<string> gone = null;
            foreach (KeyValuePair<string, int> entry in table)
            {
                if (stale(entry.Value)) (gone ??= new List<string>()).Add(entry.Key);
            }
            if (gone != null)
            {
                foreach (string key in gone) table.Remove(key);
            }
        }
    }
}
