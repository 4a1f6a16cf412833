/*
 * Runs the official-scenario list end to end. Open clicks New Game, then Official, then Start, and
 * steps so the list builds. Listed reads the buttons from the unlocked table and then the locked
 * table, in table order. Tests check the ordering, lock state, progress label, arrow-key
 * selection, the More Info link and starting a scenario. The last test round-trips a scenario
 * through the exporter and the loader.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class OfficialScenarioTests : Scene
{
    private readonly GameScene scene;
    private readonly CMainOfficialSubScreen official;

    public OfficialScenarioTests()
    {
        scene = StartScene();
        official = scene.officialSub;
    }

    private void Open()
    {
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        scene.newGameSub.buttonOfficial.SendMessage("OnClick");
        scene.newGameSub.buttonStart.SendMessage("OnClick");
        Engine.Step();
    }

    private List<ScenarioButton> Listed()
    {
        var buttons = new List<ScenarioButton>();
        foreach (UITable table in new[] { official.scenarioUnlockedTable, official.scenarioLockedTable })
        {
            foreach (Transform child in table.children)
                buttons.Add(child.GetComponent<ScenarioButton>());
        }
        return buttons;
    }

    [Fact]
    public void TheListShowsUnlockedAboveLockedAndStartsOnlyAnUnlockedScenario()
    {
        Open();
        List<ScenarioButton> buttons = Listed();
        // By default only outbreak is unlocked and listed first, and progress shows 8%.
        Assert.Equal(new[] { "outbreak", "island", "frost" }, buttons.ConvertAll(b => b.scenario.id));
        Assert.Equal(new[] { false, true, true }, buttons.ConvertAll(b => b.IsLocked));
        Assert.Equal("8%", official.progressLabel.text);
        Assert.Equal("Outbreak", official.textTypeTitle.text);

        Press(KeyCode.DownArrow);
        Assert.Equal("Island", official.textTypeTitle.text);
        // The locked island hides Continue, and clicking it starts no game.
        Assert.False(official.scenarioContinue.gameObject.activeSelf);
        official.scenarioContinue.SendMessage("OnClick");
        Engine.Step();
        Assert.Null(CGameManager.game);

        // Up at the top of the list stays there. Clicking outbreak starts an Official game with
        // that scenario and switches to game setup.
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Assert.Equal("Outbreak", official.textTypeTitle.text);
        buttons[0].SendMessage("OnClick");
        Engine.Step();
        Assert.Equal(IGame.GameType.Official, CGameManager.gameType);
        Assert.Equal("outbreak", CGameManager.game.scenario.scenarioInformation.id);
        Assert.Same(scene.gameSetup, scene.ui.activeScreen);
    }

    [Fact]
    public void AScenarioWithoutAnIdIsLeftOutOfTheList()
    {
        var unnamed = new ScenarioInformation { scenName = "Speed tutorial" };
        // The id-less entry is removed in finally, so the shared static list is unchanged for
        // later tests.
        CGameManager.OfficialScenarios.Add(unnamed);
        try
        {
            Open();
            Assert.Equal(3, Listed().Count);
            // The skipped entry also leaves the progress figure unchanged.
            Assert.Equal("8%", official.progressLabel.text);
        }
        finally
        {
            CGameManager.OfficialScenarios.Remove(unnamed);
        }
    }

    [Fact]
    public void AStarOnADefaultScenarioUnlocksAllNewestFirstWithTheirProgress()
    {
        // A star record on the default scenario unlocks every scenario. Outbreak drops to last,
        // showing difficulty_2 as its first rating sprite, and progress rises to 33%.
        PlayerPrefs.SetString("ScenarioStars_outbreak", "2,1,0");
        Open();
        List<ScenarioButton> buttons = Listed();
        Assert.Equal(new[] { "island", "frost", "outbreak" }, buttons.ConvertAll(b => b.scenario.id));
        Assert.DoesNotContain(buttons, b => b.IsLocked);
        Assert.Equal("difficulty_2", buttons[2].rating[0].spriteName);
        Assert.Equal("33%", official.progressLabel.text);

        // The last one stays selected at the end of the list.
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal("Outbreak", official.textTypeTitle.text);
    }

    [Fact]
    public void MoreInfoOpensTheLinkOfAScenarioThatHasOneAndItsGameHasItsOwnCountries()
    {
        // With every scenario unlocked, island is selected first and has a link; More Info records
        // it among the opened links.
        PlayerPrefs.SetString(IPlayerInfo.ALL_SCENARIOS_UNLOCKED, "1");
        ElvotixAnalytics.openedURLs.Clear();
        Open();
        Assert.True(official.moreInfoButton.gameObject.activeSelf);
        official.moreInfoButton.SendMessage("OnClick");
        Assert.Equal(new[] { "https://example.org/scenarios/island" }, ElvotixAnalytics.openedURLs);

        // The next scenario has no link, so More Info is hidden.
        Press(KeyCode.DownArrow);
        Assert.False(official.moreInfoButton.gameObject.activeSelf);

        Press(KeyCode.UpArrow);
        // Starting island loads its own two countries, with the UK having a single route.
        official.scenarioContinue.SendMessage("OnClick");
        Engine.Step();
        Assert.Equal(new[] { "uk", "egypt" }, World.instance.countries.ConvertAll(c => c.id));
        Assert.Single(World.instance.countries[0].routes);
    }

    [Fact]
    public void ClosingTheListRecyclesItsButtonsAndReopeningListsThemAgain()
    {
        Open();
        List<ScenarioButton> first = Listed();
        // Escape empties both tables and deactivates every button; reopening lists three again and
        // reuses at least one earlier button.
        Press(KeyCode.Escape);
        Assert.Empty(Listed());
        Assert.All(first, b => Assert.False(b.gameObject.activeSelf));

        scene.newGameSub.buttonStart.SendMessage("OnClick");
        Engine.Step();
        Assert.Equal(3, Listed().Count);
        Assert.Contains(Listed(), b => first.Contains(b));
    }

    [Fact]
    public void AnExportedScenarioLoadsBackWithTheSameFields()
    {
        var si = new ScenarioInformation { scenTitle = "T", scenDescription = "line one\r\nline two", scenIcon = "icon", scenCreatedDate = "20260101", scenStartDate = "2026-02-03", scenName = "N", scenDifficulty = "2", scenEndMessageText = "end" };
        string path = Path.Combine(Path.GetTempPath(), "exported.txt");
        // The first two export arguments are null, so the loaded scenario has no country data.
        File.WriteAllText(path, ScenarioDataExporter.StartExport(null, null, si));

        // Loading by path takes the id from the file name without its extension. CRLF in the
        // description comes back as LF, the other fields return unchanged, and the scenario is not
        // official.
        Scenario loaded = Scenario.LoadScenario(path, false);
        ScenarioInformation back = loaded.scenarioInformation;

        Assert.Equal("exported", back.id);
        Assert.Equal("line one\nline two", back.scenDescription);
        Assert.Equal(new[] { "T", "icon", "20260101", "2026-02-03", "N", "2", "end" }, new[] { back.scenTitle, back.scenIcon, back.scenCreatedDate, back.scenStartDate, back.scenName, back.scenDifficulty, back.scenEndMessageText });
        Assert.False(loaded.isOfficial);
        Assert.Null(loaded.countryData);
    }
}
