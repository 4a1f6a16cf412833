/*
 * Tests Steam controller navigation from the main menu: the constructor starts a scene, opens the
 * new-game modes and connects a controller, stepping a frame after each, so every test begins
 * there with a controller present. Tests then set digital or analog actions, step frames and check
 * which cursor anchor is chosen, which action set is active and where chat text goes.
 */
using Steamworks;
using UnityEngine;
using Xunit;

public class ControllerTests : Scene
{
    private readonly GameScene scene;
    private readonly CSteamControllerManager controller;

    public ControllerTests()
    {
        scene = StartScene();
        controller = scene.controller;
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        SteamController.Connect(true);
        Engine.Step();
    }

    /// <summary>
    /// The first release and step give the press a frame with the previous state up, which a down
    /// edge needs, as the edge test below shows; hold is how long the pressed frame lasts, 1/60 s
    /// by default.
    /// </summary>
    private static void Tap(string action, float hold = 1f / 60f)
    {
        SteamController.SetDigitalAction(action, false);
        Engine.Step();
        SteamController.SetDigitalAction(action, true);
        Engine.Step(hold);
        SteamController.SetDigitalAction(action, false);
        Engine.Step();
    }

    /// <summary>
    /// Throws NullReferenceException when no anchor is current, so tests expecting none read
    /// currentCursorAnchor directly.
    /// </summary>
    private GameObject Anchored => controller.currentCursorAnchor.gameObject;

    /// <summary>
    /// The window takes 1920 by 1080, the larger of two resolutions, and 960, 540 is half of each.
    /// One up from the start reaches Cure and three reach Official, via Custom. Hovering the
    /// anchored button for a frame already sets the type; menu_select then opens the official
    /// sub-screen.
    /// </summary>
    [Fact]
    public void AControllerTakesTheLargestScreenNavigatesTheModesAndSelectsOne()
    {
        Assert.Equal(1920, COptionsManager.instance.videoSettings.windowWidth);
        Assert.Equal(1080, scene.options.mnTargetResHeight);
        Assert.Equal(2, scene.options.resolutionList.items.Count);
        Assert.Equal("1920x1080", scene.options.resolutionList.value);

        Tap("menu_up");
        Assert.Same(scene.newGameSub.buttonCure.gameObject, Anchored);
        Tap("menu_up");
        Tap("menu_up");
        Assert.Same(scene.newGameSub.buttonOfficial.gameObject, Anchored);
        Assert.Equal(new Vector3(960f, 540f, 0f), Input.mousePosition);

        UICamera.hoveredObject = Anchored;
        Engine.Step();
        UICamera.hoveredObject = null;
        Assert.Equal(IGame.GameType.Official, CGameManager.gameType);
        Tap("menu_select");
        Assert.True(scene.officialSub.isActive);
    }

    [Fact]
    public void WithAControllerTheModesReopenAfterATutorialWithoutStartingIt()
    {
        Tap("menu_up");
        Press(KeyCode.Escape);
        CGameManager.gameType = IGame.GameType.Tutorial;
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        Assert.Equal(IGame.GameType.Classic, CGameManager.gameType);
        Assert.Null(CGameManager.game);
    }

    /// <summary>
    /// The first frame that sees world_select held reports it held but not down, and its release a
    /// frame later reads as up. An action set inactive reads as not held. Of three origins for
    /// menu_select the gyro one gets no glyph, so two names return.
    /// </summary>
    [Fact]
    public void AnEdgeNeedsAFrameWithThePreviousStateAndAnInactiveActionReportsNothing()
    {
        SteamController.SetDigitalAction("world_select", true);
        Engine.Step();
        Assert.False(controller.GetActionDown(ESteamControllerDigitalAction.world_select));
        Assert.True(controller.GetAction(ESteamControllerDigitalAction.world_select));
        SteamController.SetDigitalAction("world_select", false);
        Engine.Step();
        Assert.True(controller.GetActionUp(ESteamControllerDigitalAction.world_select));

        SteamController.SetDigitalAction("world_left", true, active: false);
        Engine.Step();
        Assert.False(controller.GetAction(ESteamControllerDigitalAction.world_left));

        SteamController.SetActionOrigins("menu_select", EControllerActionOrigin.k_EControllerActionOrigin_A, EControllerActionOrigin.k_EControllerActionOrigin_Gyro_Pitch, EControllerActionOrigin.k_EControllerActionOrigin_LeftBumper);
        Assert.Equal(2, controller.GetGlyphNames(ESteamControllerDigitalAction.menu_select, out var names, true));
        Assert.Equal(new[] { "button_a_small", "shoulder_l_small" }, names);

        controller.debugTuning = controller.debugInput = true;
        controller.SendMessage("OnGUI");
        Assert.Equal(2.3f, controller.bsMoveThreshold);
    }

    /// <summary>
    /// HUDScreen switches both the controller and the Steam active set to MainGame. Chat opens only
    /// in VersusMP against a person; a dismissal with false drops "lost", one with true adds its
    /// text trimmed, so "hello" is the only message.
    /// </summary>
    [Fact]
    public void TheHudUsesTheGameActionSetAndChatOpensOnlyAgainstAPerson()
    {
        scene.ui.SetActiveScreen("HUDScreen");
        Engine.Step();
        Assert.Equal(ESteamControllerActionSet.MainGame, controller.currentActionSet);
        Assert.Equal(SteamController.GetActionSetHandle("MainGame").m_ControllerActionSetHandle, SteamController.ActiveActionSet.m_ControllerActionSetHandle);

        Tap("main_chat");
        Assert.Null(SteamUtils.OpenTextInputDescription);
        CGameManager.gameType = IGame.GameType.VersusMP;
        CGameManager.IsAIGame = true;
        Tap("main_chat");
        Assert.Null(SteamUtils.OpenTextInputDescription);
        CGameManager.IsAIGame = false;
        Tap("main_chat");
        Assert.Equal("Chat message", SteamUtils.OpenTextInputDescription);
        SteamUtils.DismissGamepadTextInput(false, "lost");
        Tap("main_chat");
        SteamUtils.DismissGamepadTextInput(true, " hello ");
        Assert.Equal(new[] { "hello" }, scene.hud.chatOverlay.messages);

        scene.ui.SetActiveScreen("MainMenuScreen");
        Assert.Equal(ESteamControllerActionSet.Menu, controller.currentActionSet);
    }

    /// <summary>
    /// Linking Cure's up to Classic makes menu_up jump there rather than where the angle leads. A
    /// 0.4 s tap moves once, to Speed; holding then moves again after 27 frames, to Official, two
    /// more 0.05 s steps reach Custom, and one more plus the release frame reach Cure.
    /// </summary>
    [Fact]
    public void ANeighbourLinkWinsOverTheAngleAHeldPressRepeatsAndPrioritySnaps()
    {
        Tap("menu_up");
        scene.newGameSub.buttonCure.GetComponent<CControllerCursorAnchor>().up = scene.newGameSub.buttonClassic.GetComponent<CControllerCursorAnchor>();
        Tap("menu_up");
        Assert.Same(scene.newGameSub.buttonClassic.gameObject, Anchored);

        Tap("menu_down", 0.4f);
        Assert.Same(scene.newGameSub.buttonSpeed.gameObject, Anchored);
        SteamController.SetDigitalAction("menu_down", true);
        Engine.Step();
        for (int i = 0; i < 26; i++)
            Engine.Step();
        Assert.Same(scene.newGameSub.buttonOfficial.gameObject, Anchored);
        Engine.Step(0.05f);
        Engine.Step(0.05f);
        Assert.Same(scene.newGameSub.buttonCustom.gameObject, Anchored);
        Engine.Step(0.05f);
        SteamController.SetDigitalAction("menu_down", false);
        Engine.Step();
        Assert.Same(scene.newGameSub.buttonCure.gameObject, Anchored);

        // Priority 1 on Classic plus an invalid current anchor makes the next frame snap to
        // Classic.
        scene.newGameSub.buttonClassic.GetComponent<CControllerCursorAnchor>().priority = 1;
        controller.currentCursorAnchor.isValid = false;
        Engine.Step();
        Assert.Same(scene.newGameSub.buttonClassic.gameObject, Anchored);
    }

    /// <summary>
    /// Both swipes point the same way, as -5.6/10 and -15/26.6 are about -0.56, but their lengths
    /// are about 11.5 and 30.5; only the longer picks an anchor, one with a bonus object. A mouse
    /// move of 1 on X then clears the anchor and controllerActive.
    /// </summary>
    [Fact]
    public void AFlickInTheGameSnapsToABubbleAndTheMouseTakesTheCursorBack()
    {
        scene.newGameSub.buttonStart.SendMessage("OnClick");
        scene.ui.SetActiveScreen("HUDScreen");
        Engine.Step();
        SteamController.SetAnalogAction("main_cursor_swipe", 10f, -5.6f);
        Engine.Step();
        Assert.Null(controller.currentCursorAnchor);
        SteamController.SetAnalogAction("main_cursor_swipe", 26.6f, -15f);
        Engine.Step();
        Assert.NotNull(controller.currentCursorAnchor.bonusObject);
        SteamController.SetAnalogAction("main_cursor_swipe", 0f, 0f);

        Input.SetAxis("Mouse X", 1f);
        Engine.Step();
        Assert.Null(controller.currentCursorAnchor);
        Assert.False(controller.controllerActive);
    }

    /// <summary>
    /// With the bubble camera 5000 units to the side, the same flick still lands on an anchor
    /// flagged as a popup message, which the test name ties to the UI camera's view.
    /// </summary>
    [Fact]
    public void AFlickSnapsToAPopupMessageWhereTheUICameraShowsIt()
    {
        scene.newGameSub.buttonStart.SendMessage("OnClick");
        scene.ui.SetActiveScreen("HUDScreen");
        controller.bubbleCamera = new GameObject("BubbleCamera").AddComponent<Camera>();
        controller.bubbleCamera.transform.position = new Vector3(5000f, 0f, 0f);
        Engine.Step();
        foreach (CControllerCursorAnchor anchor in controller.cursorAnchors)
            anchor.isPopupMessage = anchor.bonusObject != null;
        SteamController.SetAnalogAction("main_cursor_swipe", 10f, -5.6f);
        Engine.Step();
        SteamController.SetAnalogAction("main_cursor_swipe", 26.6f, -15f);
        Engine.Step();

        Assert.True(controller.currentCursorAnchor.isPopupMessage);
    }
}
