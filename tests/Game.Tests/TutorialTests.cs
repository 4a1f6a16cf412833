/*
 * Drives the tutorials through a started GameScene by sending OnClick to its buttons and stepping
 * the engine, then reads TutorialSystem's active module and the UI's active screen. The
 * constructor presses New Game, so every test begins from the new-game submenu. CompleteUntil
 * walks the module sequence forward. A screen button pressed before its module must leave the HUD
 * showing, and once its module is reached it lets the screen through.
 */
using BravoVel;
using UnityEngine;
using Xunit;

public class TutorialTests : Scene
{
    private readonly GameScene scene;

    public TutorialTests()
    {
        scene = StartScene();
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
    }

    /// <summary>
    /// Completes the active module with an always-true condition until the named module is active,
    /// so modules are passed strictly in order. The loop has no bound, so a name the sequence never
    /// reaches keeps the test from ending.
    /// </summary>
    private static void CompleteUntil(string module)
    {
        while (TutorialSystem.GetActiveModuleName() != module)
        {
            TutorialSystem.CheckModule(() => true, TutorialSystem.GetActiveModuleName());
        }
    }

    [Fact]
    public void TheTutorialHoldsAScreenButtonBackUntilItsStepAndThenMovesOn()
    {
        // Set beforehand so the test can see that starting the tutorial clears back-pause while it
        // turns auto-pause on.
        COptionsManager.instance.mbBackPause = true;
        scene.newGameSub.buttonStartTutorial.SendMessage("OnClick");
        Assert.Equal(IGame.GameType.Tutorial, CGameManager.gameType);
        Assert.Equal(Disease.EDiseaseType.TUTORIAL, CGameManager.game.GetMyDisease().diseaseType);
        Assert.Equal("Tutorial", CGameManager.game.GetMyDisease().name);
        Assert.Same(scene.gameSetup, scene.ui.activeScreen);
        Assert.Equal("1A", TutorialSystem.GetActiveModuleName());
        Assert.True(COptionsManager.instance.mbAutoPause);
        Assert.False(COptionsManager.instance.mbBackPause);

        scene.buttonPlay.SendMessage("OnClick");
        Assert.Same(scene.hud, scene.ui.activeScreen);
        Engine.Step();

        CompleteUntil("12A");
        scene.buttonWorld.SendMessage("OnClick");
        Assert.Same(scene.hud, scene.ui.activeScreen);

        // At 19B the World press is accepted and moves the tutorial to 20A, but the WorldScreen
        // only shows after the next step.
        CompleteUntil("19B");
        scene.buttonWorld.SendMessage("OnClick");
        Assert.Equal("20A", TutorialSystem.GetActiveModuleName());
        Assert.Same(scene.hud, scene.ui.activeScreen);
        Engine.Step();
        Assert.Equal("WorldScreen", scene.ui.activeScreen.name);
    }

    [Fact]
    public void TheCureTutorialOpensItsScreensOnlyAtItsSteps()
    {
        scene.newGameSub.buttonCure.SendMessage("OnClick");
        scene.newGameSub.buttonStartCureTutorial.SendMessage("OnClick");
        Assert.Equal("GameSetupScreen_Cure", scene.ui.activeScreen.name);
        Assert.Equal("C2", TutorialSystem.GetActiveModuleName());
        scene.ui.SetActiveScreen("HUDScreen");
        Engine.Step();

        scene.buttonDisease.SendMessage("OnClick");
        Assert.Same(scene.hud, scene.ui.activeScreen);
        CompleteUntil("C3");
        scene.buttonDisease.SendMessage("OnClick");
        Assert.Equal("DiseaseScreen", scene.ui.activeScreen.name);

        scene.ui.SetActiveScreen("HUDScreen");
        Engine.Step();
        scene.buttonWorld.SendMessage("OnClick");
        Assert.Same(scene.hud, scene.ui.activeScreen);

        // After C42 the HUD opens and checks C43 off.
        CompleteUntil("C43");
        // The setup screen is forced so Play can be pressed. Play returns to the HUD and reaches
        // C48, after which World opens at once.
        scene.ui.SetActiveScreen("GameSetupScreen");
        scene.buttonPlay.SendMessage("OnClick");
        Assert.Same(scene.hud, scene.ui.activeScreen);
        Assert.Equal("C48", TutorialSystem.GetActiveModuleName());
        scene.buttonWorld.SendMessage("OnClick");
        Assert.Equal("WorldScreen", scene.ui.activeScreen.name);
    }

    [Fact]
    public void FinishingTheTutorialTurnsFreePlayOnAndGrantsAchievements()
    {
        scene.newGameSub.buttonStartTutorial.SendMessage("OnClick");
        Assert.False(COptionsManager.instance.mbExtraPopups);
        World.instance.AddAchievement(EAchievement.none);
        Assert.Empty(World.instance.achievements);

        CompleteUntil("27B");
        // A false condition leaves 27B open and changes nothing. Only completing it turns extra
        // popups on and lets achievements through.
        TutorialSystem.CheckModule(() => false, "27B");
        Assert.False(COptionsManager.instance.mbExtraPopups);
        TutorialSystem.CheckModule(() => true, "27B");
        Assert.True(COptionsManager.instance.mbExtraPopups);
        World.instance.AddAchievement(EAchievement.none);
        Assert.Single(World.instance.achievements);

        (TutorialSystem.Instance as PIETutorialSystem).ResetAndRewind();
        Assert.False(COptionsManager.instance.mbExtraPopups);
        Assert.Null(TutorialSystem.GetLastCompletedModule());
    }
}
