/*
 * Exercises World, the game manager and Country together in games made by CGameManager.CreateGame,
 * with the game type always set before creation. WorldTests starts a scene and covers turns,
 * events, government actions, nexus seeding and population transfers. WorldVehicleTests covers
 * arrivals, replay records, hordes, lab planes and drones. WorldBonusTests adds a second disease
 * for bonus icons, achievements, forts and mutation popups, switching gameType mid-test to change
 * which rules apply.
 */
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
        scene = StartScene();
        CGameManager.gameType = IGame.GameType.Classic;
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
        world = World.instance;
        mine = CGameManager.game.GetMyDisease();
    }

    /// <summary>
    /// Because this method is named Country, the bare name means the method inside this class,
    /// which is why the population enums are written global::Country.
    /// </summary>
    private Country Country(string id) => world.GetCountry(id);

    private void Days(int days)
    {
        // Days(3) runs 181 steps, and the first test expects DiseaseTurn to reach 3 afterwards, so
        // each day is taken as 60 steps plus one extra step overall.
        for (int i = 0; i < days * 60 + 1; i++)
        {
            Engine.Step();
        }
    }

    [Fact]
    public void ANewGameStartsOnTheNexusChosenAndPlaysATurnAndItsEventsEachDay()
    {
        Assert.Same(scene.gameSetup, scene.ui.activeScreen);
        // The world has these six countries in this order and a combined population of
        // 3,423,570,000.
        Assert.Equal(new[] { "usa", "brazil", "uk", "egypt", "india", "china" }, world.countries.ConvertAll(c => c.id));
        Assert.Equal(3423570000L, world.totalPopulation);
        Assert.Same(mine, CNetworkManager.network.LocalPlayerInfo.disease);

        // China gets the single infected person, so scene.countries[0] is China even though
        // world.countries lists it last. Choosing the nexus also starts play.
        CCountrySelect.instance.CountrySelected(scene.countries[0], Vector3.zero);
        Assert.Equal(IGame.GameState.InGame, CGameManager.game.CurrentGameState);
        Assert.Equal(1L, Country("china").totalInfected);

        Days(3);
        Assert.Equal(3, world.DiseaseTurn);
        Assert.Equal(3, world.eventTurn);
        // Headlines keep their %s placeholder in the text, the recorded turns are 1, 1 and 3, and
        // firedEvents is keyed by event id and then by disease id.
        Assert.Equal(new[] { "%s starts health screening", "Doctors report unusual illness", "Illness spreads beyond the first country" }, world.news.ConvertAll(n => n.headline.text));
        Assert.Equal(new[] { 1, 1, 3 }, world.news.ConvertAll(n => n.turn));
        Assert.Equal(3, world.firedEvents["spreading"][mine.id]);

        // While the game is paused, two more days of steps leave the turn at 3.
        CGameManager.game.ActualSpeed = IGame.EActualSpeed.ACT_PAUSED;
        Days(2);
        Assert.Equal(3, world.DiseaseTurn);
    }

    [Fact]
    public void AWorldWithNoPeopleStillCountsOne()
    {
        // An empty GameWorld still reports a total population of 1, while the ape total stays 0.
        World.Initialise(new GameWorld(), null, "", "", "", "");
        Assert.Equal(1L, World.instance.totalPopulation);
        Assert.Equal(0L, World.instance.apeTotalPopulation);
    }

    [Fact]
    public void TheNexusIsSeededOnceByDiseaseTypeAndTheTurboCheatInfectsEveryone()
    {
        // Seeding the same country twice still leaves one infected person, so a second SetNexus
        // adds nothing.
        world.SetNexus(mine, Country("uk"));
        world.SetNexus(mine, Country("uk"));
        Assert.Equal(1L, Country("uk").totalInfected);

        // A vampire nexus starts as one dead person rather than one infected.
        Disease vampire = Add(Disease.EDiseaseType.VAMPIRE);
        world.SetNexus(vampire, Country("egypt"));
        Assert.Equal(1L, Country("egypt").deadPopulation);

        // With TURBO, a cure nexus infects all 209,300,000 people of Brazil and leaves no healthy
        // people.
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
        // Event lines are pipe-separated, and filtering by STANDARD and news keeps only event a.
        // It fires once for mine despite two evaluations and once more for other, which gives two
        // A headlines.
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
        // The threshold is 0.5. Infecting one person short of half the original population takes
        // no action, one more person reaches it, and a repeated check adds no second headline.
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
        // Egypt starts with no infected. Moving 4 healthy people to infected leaves 0 over. Asking
        // 10 infected to die then moves only those 4 and returns the 6 that could not move, so the
        // dead count, the kills and the world's healthy total each change by 4.
        Assert.Equal(0.0, egypt.TransferPopulation(4, global::Country.EPopulationType.HEALTHY, mine, global::Country.EPopulationType.INFECTED));
        Assert.Equal(6.0, egypt.TransferPopulation(10, global::Country.EPopulationType.INFECTED, mine, global::Country.EPopulationType.DEAD));
        Assert.Equal(4L, egypt.deadPopulation);
        Assert.Equal(4L, mine.GetCurrentTotalKilled());
        Assert.Equal(3423570000L - 4L, world.GetTotalHealthy());
    }

    [Fact]
    public void TheTurnCheckFailsWhenTheTurnIsSetBehindTheSetter()
    {
        // Assigning DiseaseTurn directly passes the check, but after SetDiseaseTurn(10) the check
        // is expected to fail.
        world.DiseaseTurn = 8;
        Assert.True(world.CheckDiseaseTurn());
        world.SetDiseaseTurn(10);
        Assert.False(world.CheckDiseaseTurn());
    }

    /// <summary>
    /// Sets the type before AddDisease and also adds the disease to the game's list, so both World
    /// and the game can find it.
    /// </summary>
    private Disease Add(Disease.EDiseaseType type)
    {
        Disease disease = world.CreateDisease();
        disease.diseaseType = type;
        world.AddDisease(disease);
        CGameManager.game.diseases.Add(disease);
        return disease;
    }
}

public class WorldVehicleTests : Scene
{
    private readonly World world;
    private readonly Disease mine;

    public WorldVehicleTests()
    {
        CGameManager.gameType = IGame.GameType.Classic;
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
        world = World.instance;
        mine = CGameManager.game.GetMyDisease();
    }

    /// <summary>
    /// Builds a ZombieHorde with single-slot arrays read at index 0 and a horde ratio of 0.5, then
    /// registers it with TrackHorde.
    /// </summary>
    private Vehicle Horde(Country from, long apes)
    {
        var horde = new Vehicle { type = Vehicle.EVehicleType.ZombieHorde, currentCountry = from, apes = new[] { apes }, apesStashed = new long[1], apesEnteringDead = new float[1], apesHordeRatio = new[] { 0.5f } };
        world.TrackHorde(horde);
        return horde;
    }

    [Fact]
    public void AnArrivingVehicleBringsItsDiseaseAndIsRecordedForTheReplay()
    {
        Country uk = world.GetCountry("uk");
        var boat = new Vehicle { type = Vehicle.EVehicleType.Boat, source = world.GetCountry("usa"), destination = uk, actingDisease = mine };
        world.AddVehicle(boat);

        // Arrival destroys the boat, infects one person in the UK with its acting disease, and
        // records one VEHICLE_ARRIVED replay event carrying the boat's id.
        CGameManager.game.VehicleArrived(boat, null);

        Assert.True(boat.destroyed);
        Assert.Equal(1L, uk.totalInfected);
        ReplayData.ReplayEvent recorded = Assert.Single(CGameManager.game.ReplayData.events);
        Assert.Equal(ReplayData.ReplayEventType.VEHICLE_ARRIVED, recorded.type);
        Assert.Equal(boat.id, recorded.id);
    }

    [Fact]
    public void MiniFortsAndReplaysLeaveNoRecord()
    {
        Country uk = world.GetCountry("uk");
        // Neither a MiniFort arrival nor any arrival during an active replay adds a replay event.
        world.VehicleArrived(new Vehicle { subType = Vehicle.EVehicleSubType.MiniFort, destination = uk });
        CGameManager.game.IsReplayActive = true;
        world.VehicleArrived(new Vehicle { destination = uk });
        Assert.Empty(CGameManager.game.ReplayData.events);
    }

    [Fact]
    public void OnlyHordesAndLabPlanesAreTracked()
    {
        // Only the ApeLabPlane subtype is tracked as a lab plane, and a boat is not taken as a
        // horde.
        world.TrackHorde(new Vehicle { type = Vehicle.EVehicleType.Boat });
        world.TrackLabPlane(new Vehicle { type = Vehicle.EVehicleType.Airplane });
        var plane = new Vehicle { type = Vehicle.EVehicleType.Airplane, subType = Vehicle.EVehicleSubType.ApeLabPlane };
        world.TrackLabPlane(plane);
        Vehicle horde = Horde(world.GetCountry("uk"), 10);

        Assert.Same(horde, world.GetHordeFromCountry(world.GetCountry("uk")));
        Assert.Same(plane, Assert.Single(world.trackedLabPlanes));
        Assert.Single(world.trackedHordes);
    }

    [Fact]
    public void AHordeLeavesIntoTheStashAndIsReleasedIntoTheNextCountry()
    {
        Country uk = world.GetCountry("uk"), egypt = world.GetCountry("egypt");
        Vehicle horde = Horde(uk, 100);
        // The UK holds 100 infected apes and 20 dead apes. Leaving it moves 90 apes into the horde
        // and into this disease's stash and leaves 10 behind. Entering Egypt then releases all 90
        // there and clears both the stash and the horde's stashed slot.
        uk.TransferPopulation(100, global::Country.EPopulationType.NONE, mine, global::Country.EPopulationType.APE_INFECTED);
        uk.TransferPopulation(20, global::Country.EPopulationType.NONE, mine, global::Country.EPopulationType.APE_DEAD);

        world.ChangeApeHordeCountry(horde, uk, null);
        Assert.Equal(90L, horde.apes[0]);
        Assert.Equal(90L, mine.apeHordeStash);
        Assert.Equal(10L, mine.GetLocalDisease(uk).apeInfectedPopulation);

        world.ChangeApeHordeCountry(horde, null, egypt);
        Assert.Equal(90L, mine.GetLocalDisease(egypt).apeInfectedPopulation);
        Assert.Equal(0L, mine.apeHordeStash);
        Assert.Equal(0L, horde.apesStashed[0]);
    }

    [Fact]
    public void AHordeKilledBetweenCountriesTurnsAtMostTheStashIntoApeDeaths()
    {
        Country uk = world.GetCountry("uk");
        // With no current country, the kill falls back to lastHordeCountry. A 50-ape horde with a
        // stash of 30 adds only 30 ape deaths to the UK, empties the stash and untracks the horde.
        Vehicle horde = Horde(null, 50);
        horde.lastHordeCountry = uk;
        mine.apeHordeStash = 30;

        world.HordeKilled(horde);

        Assert.Equal(30f, mine.GetLocalDisease(uk).apeDeadPopulation);
        Assert.Equal(0L, mine.apeHordeStash);
        Assert.Empty(world.trackedHordes);
    }

    [Fact]
    public void ADroneCirclesIsDestroyedAndRaisesItsThreshold()
    {
        Country uk = world.GetCountry("uk");
        var drone = new Vehicle { destination = uk, actingDisease = mine };
        mine.GetLocalDisease(uk).consumeFlag = 1;
        mine.droneThreshold = 100;

        // Circling switches the drone to the circular subtype. After destruction and reset, the
        // UK's consumeFlag goes from 1 to 0, its vampire activity becomes 15, the threshold rises
        // from 100 to 104, and two replay events exist.
        world.DroneStartCircling(drone);
        world.DroneDestroyed(drone);
        world.ResetDroneData(drone);

        Assert.Equal(Vehicle.EVehicleSubType.TargetingDrone_Circular, drone.subType);
        Assert.Equal(0, mine.GetLocalDisease(uk).consumeFlag);
        Assert.Equal(15f, mine.GetLocalDisease(uk).localVampireActivity);
        Assert.Equal(104, mine.droneThreshold);
        Assert.Equal(2, CGameManager.game.ReplayData.events.Count);
    }
}

public class WorldBonusTests : Scene
{
    private readonly World world;
    private readonly Disease mine;
    private readonly Disease theirs;

    public WorldBonusTests()
    {
        // The second disease goes into both the world and the game list, so GetTheirDisease
        // returns it.
        CGameManager.gameType = IGame.GameType.VersusMP;
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
        world = World.instance;
        mine = CGameManager.game.GetMyDisease();
        theirs = world.CreateDisease();
        world.AddDisease(theirs);
        CGameManager.game.diseases.Add(theirs);
    }

    [Fact]
    public void TheOwnerCollectsACoopIconGoesToItsOwnerAndAVersusIconCanBeStolen()
    {
        Assert.Same(theirs, CGameManager.game.GetTheirDisease());
        var own = new BonusIcon(mine, world.GetCountry("uk"), BonusIcon.EBonusIconType.NEURAX);
        var stolen = new BonusIcon(theirs, world.GetCountry("uk"), BonusIcon.EBonusIconType.NEURAX);
        // In versus, clicking the opponent's icon as well as an own icon puts both in this
        // disease's clicked list and reassigns the stolen icon to it.
        CGameManager.game.ClickBonusIcon(own);
        CGameManager.game.ClickBonusIcon(stolen);
        Assert.Equal(new[] { own, stolen }, mine.clickedBonusIcons);
        Assert.Same(mine, stolen.disease);

        // In co-op, clicking another disease's icon succeeds but records the icon under its owner.
        // In Classic the same kind of click returns false.
        CGameManager.gameType = IGame.GameType.CoopMP;
        var shared = new BonusIcon(theirs, world.GetCountry("uk"), BonusIcon.EBonusIconType.NEURAX);
        Assert.True(world.ClickBonusIcon(shared, mine));
        Assert.Same(shared, Assert.Single(theirs.clickedBonusIcons));

        CGameManager.gameType = IGame.GameType.Classic;
        Assert.False(world.ClickBonusIcon(new BonusIcon(theirs, null, BonusIcon.EBonusIconType.NEURAX), mine));

        // Hiding an icon files it in its owner's hidden list.
        CGameManager.game.HideBonusIcon(shared);
        Assert.Same(shared, Assert.Single(theirs.hiddenBonusIcons));
    }

    [Fact]
    public void AchievementsAreHeldBackInTheCureTutorial()
    {
        CGameManager.gameType = IGame.GameType.CureTutorial;
        world.AddAchievement(EAchievement.none);
        Assert.Empty(world.achievements);
        CGameManager.gameType = IGame.GameType.Classic;
        world.AddAchievement(EAchievement.none);
        Assert.Single(world.achievements);
    }

    [Fact]
    public void DestroyedFortsMoveFromTheFortListToTheDestroyedList()
    {
        Country uk = world.GetCountry("uk"), egypt = world.GetCountry("egypt");
        world.AddFort(uk);
        world.AddFort(egypt);
        // After a game update, the destroyed UK moves from the fort list to the destroyed list,
        // while the created list keeps both countries in the order they were added.
        uk.fortState = EFortState.FORT_DESTROYED;

        world.GameUpdate();

        Assert.Equal(new[] { egypt }, world.fortCountries);
        Assert.Equal(new[] { uk }, world.GetDestroyedForts());
        Assert.Equal(new[] { uk, egypt }, world.GetCreatedForts());
    }

    [Fact]
    public void AMutationShowsAPopupForTheLocalPlayerOnlyInMultiplayer()
    {
        // In versus, the opponent's mutation shows no popup, while the local one shows
        // Mp_popup_disease and evolves cough. With cough already evolved, picking only from cough
        // returns null. De-evolving adds a Warning popup, and in Classic even the other disease's
        // mutation shows popup_disease.
        world.EvolveRandomTech(theirs, null, null);
        Assert.Empty(world.popupMessages);
        world.EvolveRandomTech(mine, new[] { "cough" }, null);
        PopupMessage popup = Assert.Single(world.popupMessages);
        Assert.Equal("Mp_popup_disease", popup.image);
        Assert.True(mine.GetTechnology("cough").evolved);
        Assert.Null(mine.EvolveRandomTech(new[] { "cough" }));

        world.DeEvolveRandomTech(mine);
        Assert.Equal(PopupMessage.PopupType.Warning, world.popupMessages[1].type);
        Assert.False(mine.GetTechnology("cough").evolved);

        CGameManager.gameType = IGame.GameType.Classic;
        world.EvolveRandomTech(theirs, null, null);
        Assert.Equal("popup_disease", world.popupMessages[2].image);
    }
}
