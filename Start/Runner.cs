using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// The host's loop around the engine stand-in: one key line at a time, then frames until the
/// game waits for a key. The screen is the active texts, in hierarchy order. Tests use the same
/// path.
/// </summary>
public class Runner
{
    /// <summary>Frames with an unchanged screen and no timed wait that count as "waiting for a key".</summary>
    const int StableFrames = 30;
    /// <summary>Frames with an unchanged screen that count as waiting even while some coroutine waits on time (an idle animation).</summary>
    const int IdleFrames = 600;
    /// <summary>Upper bound of simulated time run after one line.</summary>
    const float MaxSeconds = 30f;
    /// <summary>A bar or window shrunk below a line's height is closed: what it holds is not drawn.</summary>
    const float ClosedHeight = 10f;

    string lastPrinted;

    /// <summary>Starts the game as the engine does at launch: the builders are registered and "Title" loads.</summary>
    public void Launch()
    {
        Scenes.Register();
        EngineHost.LoadScene("Title");
        Settle();
    }

    /// <summary>Runs one input line. Returns false on "quit".</summary>
    public bool Line(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        if (line == "quit") return false;
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        switch (parts[0])
        {
            case "wait":
                float seconds = float.Parse(parts.Length > 1 ? parts[1] : "1", CultureInfo.InvariantCulture);
                Frames((int)Math.Round(seconds * 60));
                break;
            case "hold":
                foreach (var k in Split(parts)) Keys.Hold(k);
                Settle();
                break;
            case "release":
                foreach (var k in Split(parts)) Keys.Release(k);
                Settle();
                break;
            default:
                var keys = line.Split('+', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                foreach (var k in keys) Keys.Check(k);
                Keys.Press(keys);
                Settle();
                break;
        }
        return true;
    }

    static IEnumerable<string> Split(string[] parts)
    {
        if (parts.Length < 2) throw new ArgumentException("hold/release need a key");
        foreach (var k in parts[1].Split('+', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            Keys.Check(k);
            yield return k;
        }
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Step();
    }

    /// <summary>Steps frames until the screen has stayed the same for a while with no timed wait pending.</summary>
    public void Settle()
    {
        int max = (int)(MaxSeconds * 60);
        string before = Screen();
        int idle = 0, calm = 0;
        for (int i = 0; i < max; i++)
        {
            EngineHost.Step();
            string now = Screen();
            idle = now == before ? idle + 1 : 0;
            calm = now == before && !EngineHost.HasTimedWaits ? calm + 1 : 0;
            before = now;
            if (calm >= StableFrames || idle >= IdleFrames) break;
        }
    }

    /// <summary>Returns the screen if it changed since the last call, else null.</summary>
    public string Changed()
    {
        string now = Screen();
        if (now == lastPrinted) return null;
        lastPrinted = now;
        return now;
    }

    static readonly Regex Tag = new Regex("<[^<>]*>");
    static readonly Regex Indent = new Regex("<indent=[^<>]*>");

    /// <summary>The texts of the active, enabled, visible TextMeshProUGUI objects, in hierarchy order.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        bool mark = false;
        foreach (var root in EngineHost.Roots) Collect(root.transform, sb, false, ref mark);
        return sb.ToString();
    }

    /// <summary>current: under the menu root in use; mark: the row in use is selected and its first text not yet marked.</summary>
    static void Collect(Transform t, StringBuilder sb, bool current, ref bool mark)
    {
        var go = t.gameObject;
        if (!go.activeSelf || (t is RectTransform rect && rect.sizeDelta.y < ClosedHeight)) return;
        // An opaque picture as large as the screen covers what was drawn before it.
        var picture = go.GetComponent<UnityEngine.UI.Image>();
        if (picture != null && picture.color.a >= 1 && picture.rectTransform.sizeDelta == Scenes.ScreenSize) sb.Clear();
        var root = go.GetComponent<MenuRoot>();
        if (root != null) current = root.MenuParent != null && root.MenuParent.CurrentMenuObj == root;
        // A row the menu in use selects without its colour (IsSelecting) is marked as the coloured one is.
        var item = go.GetComponent<MenuItem>();
        bool marking = current && item != null && item.IsSelecting && !mark;
        if (marking) mark = true;
        string own = TextOf(go);
        if (own != null)
        {
            sb.Append(mark && !own.StartsWith("> ") ? "> " + own : own).Append('\n');
            mark = false;
        }
        // A menu laid out in columns shows its items as rows, as the screen draws them.
        int column = root != null ? root.column : 1;
        var row = new List<string>();
        for (int i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            if (column > 1 && child.gameObject.activeSelf && child.GetComponent<MenuItem>() != null)
            {
                row.Add(TextOf(child.gameObject) ?? "");
                if (row.Count == column) Flush(row, sb);
                continue;
            }
            Flush(row, sb);
            Collect(child, sb, current, ref mark);
        }
        Flush(row, sb);
        if (marking) mark = false;
    }

    static void Flush(List<string> row, StringBuilder sb)
    {
        if (row.Count == 0) return;
        string line = string.Join(" ", row).TrimEnd();
        if (line.Length > 0) sb.Append(line).Append('\n');
        row.Clear();
    }

    static string TextOf(GameObject go)
    {
        var text = go.GetComponent<TextMeshProUGUI>();
        if (text == null || !text.enabled || text.color.a <= 0 || string.IsNullOrEmpty(text.text)) return null;
        string s = Render(text.text);
        return s.Trim().Length > 0 ? s : null;
    }

    /// <summary>Rich-text tags are drawn, not shown: the select colour marks the cursor, the rest go.</summary>
    static string Render(string s)
    {
        bool selected = s.Contains("<color=#F3BF3F>");
        s = s.Replace("\r\n", "\n").Replace("\r", "\n");
        s = Indent.Replace(s, "  ");
        s = Tag.Replace(s, "");
        return (selected && s.Trim().Length > 0 ? "> " : "") + s.TrimEnd('\n');   // an empty row shows nothing, selected or not
    }
}
