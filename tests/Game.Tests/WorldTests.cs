using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests : Scene
{
    private readonly GameScene scene;
    private World world;
    private Disease mine;

    public WorldTests()
    {
        CGameManager.gameType = IGame.GameType.Classic;
        scene = Program.BuildScene();
        Engine.Step();
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
        world = World.instance;
        mine = CGameManager.game.GetMyDisease();
    }

    private Country Country(string id) => world.GetCountry(id);

    private void Days(int days)
    {
        for (int i = 0; i < days * 60 + 1; i++)
        {
            Engine.Step();
        }
    }

    [Fact]
    public void ANewGameStartsOnTheNexusChosenAndPlaysATurnAndItsEventsEachDay()
    {
        Assert.Same(scene.gameSetup, scene.ui.activeScreen);
        Assert.Equal(new[] { "usa", "brazil", "uk", "egypt", "india", "china" }, world.countries.ConvertAll(c => c.id));
        Assert.Equal(3423570000L, world.totalPopulation);
        Assert.Same(mine, CNetworkManager.network.LocalPlayerInfo.disease);

        CCountrySelect.instance.CountrySelected(scene.countries[0], Vector3.zero);
        Assert.Equal(IGame.GameState.InGame, CGameManager.game.CurrentGameState);
        Assert.Equal(1L, Country("china").totalInfected);

        Days(3);
        Assert.Equal(3, world.DiseaseTurn);
        Assert.Equal(3, world.eventTurn);
        Assert.Equal(new[] { "%s starts health screening", "Doctors report unusual illness", "Illness spreads beyond the first country" }, world.news.ConvertAll(n => n.headline.text));
        Assert.Equal(new[] { 1, 1, 3 }, world.news.ConvertAll(n => n.turn));
        Assert.Equal(3, world.firedEvents["spreading"][mine.id]);

        CGameManager.game.ActualSpeed = IGame.EActualSpeed.ACT_PAUSED;
        Days(2);
        Assert.Equal(3, world.DiseaseTurn);
    }

    [Fact]
    public void AWorldWithNoPeopleStillCountsOne()
    {
        World.Initialise(new GameWorld(), null, "", "", "", "");
        Assert.Equal(1L, World.instance.totalPopulation);
        Assert.Equal(0L, World.instance.apeTotalPopulation);
    }

    [Fact]
    public void TheNexusIsSeededOnceByDiseaseTypeAndTheTurboCheatInfectsEveryone()
    {
        world.SetNexus(mine, Country("uk"));
        world.SetNexus(mine, Country("uk"));
        Assert.Equal(1L, Country("uk").totalInfected);

        Disease vampire = Add(Disease.EDiseaseType.VAMPIRE);
        world.SetNexus(vampire, Country("egypt"));
        Assert.Equal(1L, Country("egypt").deadPopulation);

        Disease cure = Add(Disease.EDiseaseType.CURE);
        cure.cheats.Add(Disease.ECheatType.TURBO);
        world.SetNexus(cure, Country("brazil"));
        Assert.Equal(209300000L, Country("brazil").totalInfected);
        Assert.Equal(0L, Country("brazil").totalHealthy);
    }

    [Fact]
    public void EventsAreFilteredByTypeAndCategoryAndFireOncePerDisease()
    {
        var events = new GameEventManager();
        events.LoadEvents(System.Text.Encoding.UTF8.GetBytes("a|STANDARD|news|0|A\nb|STANDARD|cure|0|B\nc|OTHER|news|0|C"), GameEvent.EEventDiseaseType.STANDARD, false, "news");
        Disease other = Add(Disease.EDiseaseType.VIRUS);
        events.Evaluate(world, mine);
        events.Evaluate(world, mine);
        events.Evaluate(world, other);
        Assert.Equal(new[] { "A", "A" }, world.news.ConvertAll(n => n.headline.text));
    }

    [Fact]
    public void ACountryTakesAGovernmentActionOnceAtItsThreshold()
    {
        var actions = new GovernmentActionManager();
        actions.LoadActions("close|STANDARD|0.5|%s closes", GovernmentAction.EActionDiseaseType.STANDARD);
        Country uk = Country("uk");
        uk.TransferPopulation(uk.originalPopulation / 2 - 1, global::Country.EPopulationType.HEALTHY, mine, global::Country.EPopulationType.INFECTED);
        actions.CheckGovernmentActions(uk);
        Assert.Empty(world.news);
        uk.TransferPopulation(1, global::Country.EPopulationType.HEALTHY, mine, global::Country.EPopulationType.INFECTED);
        actions.CheckGovernmentActions(uk);
        actions.CheckGovernmentActions(uk);
        Assert.Equal("United Kingdom", Assert.Single(world.news).headline.parameters[0].value);
    }

    [Fact]
    public void ATransferMovesWhatThePoolHoldsAndReturnsTheRest()
    {
        Country egypt = Country("egypt");
        Assert.Equal(0.0, egypt.TransferPopulation(4, global::Country.EPopulationType.HEALTHY, mine, global::Country.EPopulationType.INFECTED));
        Assert.Equal(6.0, egypt.TransferPopulation(10, global::Country.EPopulationType.INFECTED, mine, global::Country.EPopulationType.DEAD));
        Assert.Equal(4L, egypt.deadPopulation);
        Assert.Equal(4L, mine.GetCurrentTotalKilled());
        Assert.Equal(3423570000L - 4L, world.GetTotalHealthy());
    }

    [Fact]
    public void TheTurnCheckFailsWhenTheTurnIsSetBehindTheSetter()
    {
        world.DiseaseTurn = 8;
        Assert.True(world.CheckDiseaseTurn());
        world.SetDiseaseTurn(10);
        Assert.False(world.CheckDiseaseTurn());
    }

    private Disease Add(Disease.EDiseaseType type)
    {
        Disease disease = world.CreateDisease();
        disease.diseaseType = type;
        world.AddDisease(disease);
        CGameManager.game.diseases.Add(disease);
        return disease;
    }
}
