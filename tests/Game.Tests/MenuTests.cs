/*
 * Builds a Library with two menu roots, opens it from a coroutine on a separate host, and then
 * drives it with key lines through the runner. The Monsters row leads to the second root, and the
 * Exit row carries library.Close as its handler. Each test calls Build first.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using K = MenuItem.Kind;

/// <summary>The menu engine, driven through PlayerInputManager on a real Menu subclass built as a scene holds it.</summary>
public class MenuTests
{
    Runner runner;
    Library library;
    MenuRoot first, monsters;
    /// <summary>
    /// False while OpenMenuCo runs; Open sets it only after that coroutine returns, so it shows
    /// that the menu's own loop has ended.
    /// </summary>
    bool closed;

    void Build()
    {
        runner = Fresh.Engine();
        EngineHost.Build(() =>
        {
            Fresh.Basics();
            var obj = Ui.Obj("Library", null, false);
            library = obj.AddComponent<Library>();
            library.Message = Scenes.KeyGuide("Message", obj);
            first = Ui.Root<MenuRoot>("FirstMenuGroup", obj, library);
            monsters = Ui.Root<MenuRoot>("MonsterIndex", obj, library);
            Ui.Item(first, "Monsters", K.NextMenu, monsters);
            Ui.Item(first, "Logbook", K.Event);
            // Row index 2 is the row the cursor wraps to, and its handler closes the menu.
            Ui.Item(first, "Exit", K.Event, null, library.Close);
            Ui.Item(monsters, "Slime", K.Event);
            library.FirstMenuRoot = first;
        });
        // Unity stops the coroutines of a deactivated object, so Open runs on its own Host and can
        // still reach closed = true after Close deactivates the library.
        Ui.Add<Fresh.Host>("Host").StartCoroutine(Open());
        runner.Settle();
    }

    IEnumerator Open()
    {
        closed = false;
        yield return library.OpenMenuCo();
        closed = true;
    }

    [Fact]
    public void MovesDecidesGoesBackAndCloses()
    {
        Build();
        Assert.True(library.IsOpen);
        Assert.Contains("> Monsters", Runner.Screen());
        Assert.Equal("LIBRARY_MESSAGE5", library.Message.text);

        runner.Line("down");
        Assert.Equal(1, first.Index);
        Assert.Contains("> Logbook", Runner.Screen());
        runner.Line("up");
        runner.Line("up");
        Assert.Equal(2, first.Index);   // wraps to the last row
        runner.Line("down");
        Assert.Equal(0, first.Index);   // and back to the first

        runner.Line("decide");          // NextMenu opens the next root
        Assert.Same(monsters, library.CurrentMenuObj);
        Assert.Contains("> Slime", Runner.Screen());

        runner.Line("cancel");          // back to the first root
        Assert.Same(first, library.CurrentMenuObj);
        Assert.DoesNotContain("Slime", Runner.Screen());

        // From row 0, up wraps to row 2, Exit.
        runner.Line("up");
        runner.Line("decide");          // the Event item runs its handler: Close
        Assert.False(library.IsOpen);
        Assert.True(closed);
        Assert.False(library.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CancelOnTheFirstRootClosesTheMenu()
    {
        Build();
        runner.Line("cancel");
        Assert.False(library.IsOpen);
        Assert.True(closed);
        Assert.DoesNotContain("Monsters", Runner.Screen());
    }

    [Fact]
    public void HeldKeyRepeatsAtTheCursorSpeedAndStopsAtTheEnd()
    {
        Build();
        runner.Line("hold down");                  // one step on the press
        Assert.Equal(1, first.Index);
        // Holding for CursorSpeedFrame frames gives one repeat step, 1 -> 2.
        runner.Frames(GameManager.CursorSpeedFrame);
        Assert.Equal(2, first.Index);              // a repeat step
        // Three more repeat periods on the last row leave the index at 2, whereas a single press
        // wraps.
        runner.Frames(GameManager.CursorSpeedFrame * 3);
        Assert.Equal(2, first.Index);              // a held key does not wrap
        runner.Line("release down");
    }
}
