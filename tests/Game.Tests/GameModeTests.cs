/*
 * Tests the new-game mode screen: the constructor starts a scene, clicks New Game and steps a
 * frame, so each test begins with the modes showing. Clicks are sent as OnClick messages and
 * Escape goes back, while CGameManager keeps the chosen type and any started game across steps.
 */
using Steamworks;
using UnityEngine;
using Xunit;

public class GameModeTests : Scene
{
    private readonly GameScene scene;
    private readonly CMainNewSubScreen modes;

    public GameModeTests()
    {
        scene = StartScene();
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        modes = scene.newGameSub;
    }

    /// <summary>
    /// A second click on the selected mode 0.1 s after the first opens its sub-screen in place of
    /// the modes; Start on Classic begins a game with a bacteria disease and shows game setup.
    /// </summary>
    [Fact]
    public void ASelectedModeShowsItselfAndAQuickSecondClickOpensItsSubScreen()
    {
        Assert.True(modes.buttonClassic.value);
        modes.buttonSpeed.SendMessage("OnClick");
        Assert.Equal(IGame.GameType.SpeedRun, CGameManager.gameType);
        Assert.Equal("Speed Run", modes.textTypeTitle.text);
        Assert.Equal("Speedrun_Mode_A", modes.spriteTypeImage.spriteName);
        Assert.False(modes.buttonClassic.value);

        Engine.Step(0.1f);
        modes.buttonSpeed.SendMessage("OnClick");
        Engine.Step();
        Assert.True(scene.mainMenu.GetSubScreen("Menu_Sub_Speedrun").isActive);
        Assert.False(modes.isActive);

        Press(KeyCode.Escape);
        modes.buttonClassic.SendMessage("OnClick");
        modes.buttonStart.SendMessage("OnClick");
        Assert.Equal(IGame.GameType.Classic, CGameManager.gameType);
        Assert.Equal(Disease.EDiseaseType.BACTERIA, CGameManager.game.GetMyDisease().diseaseType);
        Assert.Same(scene.gameSetup, scene.ui.activeScreen);

        // Back returns to the mode that was chosen.
        Press(KeyCode.Escape);
        Assert.True(modes.isActive);
        Assert.True(modes.buttonClassic.value);
    }

    /// <summary>
    /// Half a second between clicks on Official is too slow to open it, and a click on Custom only
    /// changes the type, so the screen stays.
    /// </summary>
    [Fact]
    public void ASlowSecondClickOrAClickOnAnotherModeDoesNotStart()
    {
        modes.buttonOfficial.SendMessage("OnClick");
        Engine.Step(0.5f);
        modes.buttonOfficial.SendMessage("OnClick");
        modes.buttonCustom.SendMessage("OnClick");
        Engine.Step();
        Assert.True(modes.isActive);
        Assert.Equal(IGame.GameType.Custom, CGameManager.gameType);
    }

    /// <summary>
    /// Without the DLC, Cure offers Get DLC, its start button opens the store URL and logs the
    /// click, and no game begins; once installed, reselecting Cure shows Play and starts one. The
    /// finally removes the DLC again so it does not outlast this test.
    /// </summary>
    [Fact]
    public void CureWithoutTheDLCOpensItsStorePageAndWithItStartsAGame()
    {
        ElvotixAnalytics.openedURLs.Clear();
        modes.buttonCure.SendMessage("OnClick");
        Assert.Equal("Get DLC", modes.cureStartButtonText.text);
        Assert.True(modes.curePanel.activeSelf);
        modes.buttonStartCure.SendMessage("OnClick");
        Assert.Equal(new[] { scene.mainMenu.cureDLCUrl }, ElvotixAnalytics.openedURLs);
        Assert.Null(CGameManager.game);
        Assert.Contains("Click CureDLC NewGame", log.ToString());

        SteamApps.SetDlcInstalledForTest(Main.CURE_DLC, true);
        try
        {
            modes.buttonClassic.SendMessage("OnClick");
            modes.buttonCure.SendMessage("OnClick");
            Assert.Equal("Play", modes.cureStartButtonText.text);
            modes.buttonStartCure.SendMessage("OnClick");
            Assert.NotNull(CGameManager.game);
        }
        finally
        {
            SteamApps.SetDlcInstalledForTest(Main.CURE_DLC, false);
        }
    }

    /// <summary>
    /// After Tutorial the screen reopens on Classic with the tutorial start button shown, and after
    /// CureTutorial on Cure with its panel; neither starts a game.
    /// </summary>
    [Fact]
    public void ReopeningTheScreenAfterATutorialShowsTheModesWithoutStartingItAgain()
    {
        Press(KeyCode.Escape);
        CGameManager.gameType = IGame.GameType.Tutorial;
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        Assert.True(modes.buttonClassic.value);
        Assert.True(modes.buttonStartTutorial.gameObject.activeSelf);

        Press(KeyCode.Escape);
        CGameManager.gameType = IGame.GameType.CureTutorial;
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        Assert.True(modes.curePanel.activeSelf);
        Assert.Equal(IGame.GameType.Cure, CGameManager.gameType);

        Assert.Null(CGameManager.game);
        Assert.True(modes.isActive);
    }

    /// <summary>
    /// Closing with Escape and reopening keeps Official checked and titled.
    /// </summary>
    [Fact]
    public void ReopeningTheScreenRestoresTheLastMode()
    {
        modes.buttonOfficial.SendMessage("OnClick");
        Press(KeyCode.Escape);
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        Assert.True(modes.buttonOfficial.value);
        Assert.Equal("Official Scenarios", modes.textTypeTitle.text);
    }
}
