/*
 * Builds a MessageWindow with a yes/no Menu on a fresh engine, then drives the window's coroutines
 * through a host object using key lines from the runner. Run wraps each coroutine so the done flag
 * shows when it has ended. Each test calls Build first, since Build sets runner, window and host.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using K = MenuItem.Kind;

/// <summary>
/// The engine's frames, coroutines and input as the game runs on them: a MessageWindow built as
/// the scene holds it shows a message and waits for Decide, and its yes/no question returns the
/// answer chosen with the keys.
/// </summary>
public class MessageWindowTests
{
    Runner runner;
    MessageWindow window;
    Fresh.Host host;
    bool done;

    void Build()
    {
        runner = Fresh.Engine();
        EngineHost.Build(() =>
        {
            Fresh.Basics();
            window = Ui.Add<MessageWindow>("MessageWindow");
            var menuObj = Ui.Obj("YesNo", window.gameObject, false);
            var yesNo = menuObj.AddComponent<Menu>();
            var root = Ui.Root<MenuRoot>("FirstMenuGroup", menuObj, yesNo);
            // The items' events are the window's ChooseYes and ChooseNo, so picking one answers
            // the question the window shows.
            Ui.Item(root, "Yes", K.Event, null, window.ChooseYes);
            Ui.Item(root, "No", K.Event, null, window.ChooseNo);
            yesNo.FirstMenuRoot = root;
            Ui.Fields(window, "Text", Scenes.KeyGuide("Text", window.gameObject),
                "rectTransform", window.gameObject.AddComponent<RectTransform>(),
                "nextIcon", Ui.Add<RectTransform>("NextIcon", window.gameObject),
                "menuYesNo", yesNo);
        });
        // The host exists only to start coroutines, because the tests themselves are not
        // MonoBehaviours.
        host = Ui.Add<Fresh.Host>("Host");
        runner.Settle();
    }

    IEnumerator Run(IEnumerator co)
    {
        // done is reset before each run, so a second question in the same test starts unfinished.
        done = false;
        yield return co;
        done = true;
    }

    [Fact]
    public void MessageWaitsForDecide()
    {
        Build();
        host.StartCoroutine(Run(window.ShowMessage("HELLO")));
        runner.Settle();
        runner.Line("wait 3");
        Assert.Contains("HELLO", Runner.Screen());
        // Three waits later the message is still up and unfinished: only Decide ends it.
        Assert.False(done);

        runner.Line("decide");
        Assert.True(done);
        Assert.DoesNotContain("HELLO", Runner.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void YesNoReturnsTheAnswerChosenWithTheKeys()
    {
        Build();
        host.StartCoroutine(Run(window.ShowMessageYesNo("QUESTION")));
        runner.Settle();
        Assert.Contains("QUESTION", Runner.Screen());
        Assert.Contains("> Yes", Runner.Screen());

        // The cursor starts on Yes; one down moves it to No.
        runner.Line("down");
        runner.Line("decide");
        Assert.True(done);
        Assert.False(window.IsYes);

        // The cursor is back on Yes for a new question, so decide alone answers yes.
        host.StartCoroutine(Run(window.ShowMessageYesNo("AGAIN")));
        runner.Settle();
        runner.Line("decide");
        Assert.True(done);
        Assert.True(window.IsYes);
        Assert.Empty(EngineHost.Errors);
    }
}
