/*
 * Drives CActionManager from a started GameScene: listeners are registered on actions, keys or
 * clicks are fed into Input, frames are advanced with Engine.Step, and the callbacks collected in
 * heard are compared with the expected order. Listen labels each callback as "who phase", and
 * xUnit builds a new class instance, so a fresh heard, for every test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ActionTests : Scene
{
    private readonly List<string> heard = new List<string>();

    private void Listen(CActionManager actions, string action, string who, GameObject on, int priority)
    {
        actions.AddListener(action, t => heard.Add(who + " " + t), on, priority);
    }

    /// <summary>
    /// Hidden has the highest priority, 9, but is inactive, so high (5) wins over low (1); the
    /// asserts show that only one listener hears the key, and that holding Return through two
    /// frames and releasing it in a third gives the four phases listed.
    /// </summary>
    [Fact]
    public void AKeyGivesStartContinueAndStopToTheFirstActiveListenerByPriority()
    {
        GameScene scene = StartScene();
        var low = new GameObject("Low");
        var high = new GameObject("High");
        var hidden = new GameObject("Hidden");
        hidden.SetActive(false);
        Listen(scene.actions, "INPUT_CONTINUE", "low", low, 1);
        Listen(scene.actions, "INPUT_CONTINUE", "hidden", hidden, 9);
        Listen(scene.actions, "INPUT_CONTINUE", "high", high, 5);

        Input.SetKey(KeyCode.Return, true);
        Engine.Step();
        Engine.Step();
        Input.SetKey(KeyCode.Return, false);
        Engine.Step();

        Assert.Equal(new[] { "high START", "high CONTINUE", "high CONTINUE", "high STOP" }, heard);
    }

    /// <summary>
    /// INPUT_EXIT_0 holds a key name and INPUT_EXIT_3 a controller action name, as the asserts
    /// after StartScene read them back; the unsaved INPUT_CONTINUE gets its default Return written
    /// out, ActionReplace with true saves C the same way, and ResetToDefaultActions restores Escape
    /// and Return.
    /// </summary>
    [Fact]
    public void SavedBindingsWinOverTheDefaultsUntilReset()
    {
        PlayerPrefs.SetString("INPUT_EXIT_0", "B");
        PlayerPrefs.SetString("INPUT_EXIT_3", "menu_left");
        GameScene scene = StartScene();
        Assert.Equal(KeyCode.B, scene.actions.ActionGetKey("INPUT_EXIT"));
        Assert.Equal(ESteamControllerDigitalAction.menu_left, scene.actions.ActionGetController("INPUT_EXIT", true));
        Assert.Equal("Return", PlayerPrefs.GetString("INPUT_CONTINUE_0"));

        scene.actions.ActionReplace("INPUT_CONTINUE", KeyCode.C, true);
        Assert.Equal("C", PlayerPrefs.GetString("INPUT_CONTINUE_0"));

        scene.actions.ResetToDefaultActions();
        Assert.Equal(KeyCode.Escape, scene.actions.ActionGetKey("INPUT_EXIT"));
        Assert.Equal(KeyCode.Return, scene.actions.ActionGetKey("INPUT_CONTINUE"));
    }

    [Fact]
    public void TwoQuickRightClicksGoBackAndTwoQuickLeftClicksOffTheUIAccept()
    {
        GameScene scene = StartScene();
        var listener = new GameObject("Listener");
        Listen(scene.actions, "INPUT_GOBACK", "back", listener, 10);
        Listen(scene.actions, "INPUT_ACCEPT", "accept", listener, 10);
        Engine.Step(1f);

        // The asserts show a click pairs only with one seen 0.1 s before it: the 0.5 s step keeps
        // the second right click apart from the first, and the third, 0.1 s later, completes the
        // pair that gives back START.
        Click(1, 0.1f);
        Click(1, 0.5f);
        Assert.Empty(heard);
        Click(1, 0.1f);
        Assert.Equal(new[] { "back START" }, heard);

        heard.Clear();
        UICamera.hoveredObject = listener;
        Click(0, 0.1f);
        Click(0, 0.1f);
        UICamera.hoveredObject = null;
        Assert.Empty(heard);
        Click(0, 0.1f);
        Click(0, 0.1f);
        Click(0, 0.1f);
        Assert.Equal(new[] { "accept START" }, heard);
    }

    /// <summary>
    /// The INPUT_CONTINUE callback adds nothing to heard; it only registers an INPUT_NEW listener,
    /// so every entry comes from V, pressed after the listener was added during the action check.
    /// </summary>
    [Fact]
    public void AListenerMayListenToANewActionWhileTheActionsAreChecked()
    {
        GameScene scene = StartScene();
        var listener = new GameObject("Listener");
        scene.actions.ActionCreate("INPUT_NEW", KeyCode.V, KeyCode.None, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none);
        scene.actions.AddListener("INPUT_CONTINUE", t => Listen(scene.actions, "INPUT_NEW", "new", listener, 10), listener, 10);

        Press(KeyCode.Return);
        Press(KeyCode.V);

        Assert.Equal(new[] { "new START", "new CONTINUE", "new STOP" }, heard);
    }

    [Fact]
    public void ADisabledManagerReportsNoKey()
    {
        GameScene scene = StartScene();
        Listen(scene.actions, "INPUT_CONTINUE", "continue", new GameObject("Listener"), 10);
        scene.actions.enabled = false;

        Input.SetKey(KeyCode.Return, true);
        Engine.Step();

        Assert.Empty(heard);
    }

    /// <summary>
    /// Press and release are both set before one step, so that frame sees a whole click; after is
    /// the time that step advances.
    /// </summary>
    private static void Click(int button, float after)
    {
        Input.SetMouseButton(button, true);
        Input.SetMouseButton(button, false);
        Engine.Step(after);
    }
}
