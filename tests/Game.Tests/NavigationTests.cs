/*
 * Drives front-end navigation in a fresh scene. Buttons are clicked through OnClick messages, Back
 * is the Escape key sent through Press, and the current screen is read from ui.activeScreen. A
 * sub-screen button leaves a breadcrumb that Back returns to. A screen button swaps the whole
 * screen, and Back restores the sub-screens that were showing.
 */
using Steamworks;
using UnityEngine;
using Xunit;

public class NavigationTests : Scene
{
    private readonly GameScene scene;

    public NavigationTests()
    {
        scene = StartScene();
    }

    [Fact]
    public void MainStartsTheManagersShowsTheMainMenuAndStopsTheControllerOnQuit()
    {
        Assert.Same(scene.mainMenu, scene.ui.activeScreen);
        Assert.True(scene.mainSub.isActive);
        Assert.False(scene.newGameSub.isActive);
        Assert.False(scene.gameSetup.gameObject.activeSelf);

        // A connected controller with menu_select held reads as pressed once a frame has polled
        // it.
        SteamController.Connect(true);
        SteamController.SetDigitalAction("menu_select", true);
        Engine.Step();
        Assert.True(scene.controller.GetAction(ESteamControllerDigitalAction.menu_select));

        // Quitting stops the controller, so the same action then reads as not pressed.
        Application.Quit();
        Engine.Step();
        Assert.False(scene.controller.GetAction(ESteamControllerDigitalAction.menu_select));
    }

    [Fact]
    public void ASubScreenButtonSavesTheBreadcrumbAndExitReturnsToIt()
    {
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        Assert.True(scene.newGameSub.isActive);
        Assert.False(scene.mainSub.isActive);

        // Escape follows the breadcrumb back from New Game to the main sub-screen.
        Press(KeyCode.Escape);
        Assert.True(scene.mainSub.isActive);
        Assert.False(scene.newGameSub.isActive);

        // No breadcrumb is left: Back changes nothing.
        Press(KeyCode.Escape);
        Assert.True(scene.mainSub.isActive);

        // The sub-screens' Back buttons go back too.
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        // Official → Start opens the official list; its Back returns to New Game, and New Game's
        // Back returns to the main sub-screen.
        scene.newGameSub.buttonOfficial.SendMessage("OnClick");
        scene.newGameSub.buttonStart.SendMessage("OnClick");
        scene.officialSub.buttonBack.SendMessage("OnClick");
        Assert.True(scene.newGameSub.isActive);
        scene.newGameSub.buttonBack.SendMessage("OnClick");
        Assert.True(scene.mainSub.isActive);
    }

    [Fact]
    public void AScreenButtonSwitchesScreenAndBackRestoresTheSubScreensThatWereShowing()
    {
        scene.buttonSetup.SendMessage("OnClick");
        Assert.Same(scene.gameSetup, scene.ui.activeScreen);
        Assert.False(scene.mainMenu.gameObject.activeSelf);

        Press(KeyCode.Escape);
        Assert.Same(scene.mainMenu, scene.ui.activeScreen);
        Assert.True(scene.mainSub.isActive);
        Assert.False(scene.newGameSub.isActive);
    }

    [Fact]
    public void PauseOpensTheMultiplayerPauseScreenInAMultiplayerGame()
    {
        // Pause picks the multiplayer pause screen in versus and the normal one in Classic; Escape
        // between the two leaves the first pause screen.
        scene.ui.SetActiveScreen("HUDScreen");
        CGameManager.gameType = IGame.GameType.VersusMP;
        scene.buttonPause.SendMessage("OnClick");
        Assert.Equal("MPPauseScreen", scene.ui.activeScreen.name);

        Press(KeyCode.Escape);
        CGameManager.gameType = IGame.GameType.Classic;
        scene.buttonPause.SendMessage("OnClick");
        Assert.Equal("PauseScreen", scene.ui.activeScreen.name);
    }

    [Fact]
    public void ADisabledScreenButtonAndBackUnderTheConfirmOverlayDoNothing()
    {
        // A disabled UIButton ignores the click, so the screen stays unchanged.
        scene.buttonSetup.GetComponent<UIButton>().isEnabled = false;
        scene.buttonSetup.SendMessage("OnClick");
        Assert.Same(scene.mainMenu, scene.ui.activeScreen);

        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        // While the confirm overlay is active, Escape is ignored; once it is hidden, Escape works
        // again.
        scene.confirm.gameObject.SetActive(true);
        Press(KeyCode.Escape);
        Assert.True(scene.newGameSub.isActive);

        scene.confirm.gameObject.SetActive(false);
        Press(KeyCode.Escape);
        Assert.True(scene.mainSub.isActive);
    }
}
