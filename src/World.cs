/*
 * Holds the shared state of one running game: countries, diseases, vehicles, news, popups, bonus
 * icons and lists of changes made during a turn, all reachable through the static instance.
 * Initialise fills a world built by a subclass from country and route text, sums the populations
 * and creates the event and government action managers. Subclasses supply the turn simulation and
 * the disease and country factories. GameUpdate and EventUpdate advance two separate turn
 * counters. Other systems record changed labs, castles, colonies and forts in lists that are read
 * through Get methods and emptied by the matching Clear methods.
 */
using BravoVel;
using System;
using System.Collections.Generic;
using UnityEngine;
public abstract class World
{
    /// <summary>
    /// Set by Initialise before the data import runs, and read directly by the horde lookups and
    /// drone handlers below.
    /// </summary>
    public static World instance;

    /// <summary>
    /// Fields marked NonSerialized are skipped by serializers that honour the attribute. Unmarked
    /// fields such as bonusIcons, firedEvents and the turn counters stay part of serialized state.
    /// </summary>
    [NonSerialized]
    public List<Country> countries = new List<Country>();

    [NonSerialized]
    public List<Disease> diseases = new List<Disease>();

    [NonSerialized]
    public List<IGame.NewsItem> news = new List<IGame.NewsItem>();

    [NonSerialized]
    public List<PopupMessage> popupMessages = new List<PopupMessage>();

    /// <summary>
    /// Forts added this turn. Drained by ClearForts, separately from fortCountries, which keeps
    /// every fort that is still standing.
    /// </summary>
    [NonSerialized]
    public List<Country> createdForts = new List<Country>();

    /// <summary>
    /// Filled only by UpdateDestroyedForts as forts leave fortCountries, and drained by ClearForts.
    /// </summary>
    [NonSerialized]
    public List<Country> destroyedForts = new List<Country>();

    [NonSerialized]
    public List<Country> fortCountries = new List<Country>();

    [NonSerialized]
    public List<Country> updatedLabs = new List<Country>();

    [NonSerialized]
    public List<Country> updatedCoopLabs = new List<Country>();

    [NonSerialized]
    public List<Country> updatedColonies = new List<Country>();

    [NonSerialized]
    public List<LocalDisease> updatedCastles = new List<LocalDisease>();

    [NonSerialized]
    public List<Vampire> destroyedVampires = new List<Vampire>();

    /// <summary>
    /// Private so that callers go through AddVehicle, GetVehicles and ClearVehicles. GetVehicles
    /// still hands out the live list.
    /// </summary>
    private List<Vehicle> vehicles = new List<Vehicle>();

    public List<BonusIcon> bonusIcons = new List<BonusIcon>();

    public List<DynamicNewsItem> dynamicNews = new List<DynamicNewsItem>();

    public List<string> dynamicNewsSeen = new List<string>();

    public List<EAchievement> achievements = new List<EAchievement>();

    public HashSet<Country> nexusCountries = new HashSet<Country>();

    public float scenarioScoreMultiplier = 1f;

    /// <summary>
    /// Starts at 1, and Initialise and Clear keep it at least 1.
    /// </summary>
    public long totalPopulation = 1L;

    public long apeTotalPopulation = 1L;

    public int landRoutesMult = 11;

    internal IDictionary<string, IDictionary<int, int>> firedEvents = new Dictionary<string, IDictionary<int, int>>();

    internal List<Vehicle> trackedHordes = new List<Vehicle>();

    internal List<Vehicle> trackedLabPlanes = new List<Vehicle>();

    public float gameSpeedModifier = 1f;

    internal IDictionary<int, Country.PopulationPipe> countryTransferPipes = new Dictionary<int, Country.PopulationPipe>();

    [NonSerialized]
    public List<PetriDishSymptom> petriDishSymptoms = new List<PetriDishSymptom>();

    [NonSerialized]
    public GameEventManager eventManager;

    [NonSerialized]
    public GovernmentActionManager governmentActionManager;

    [NonSerialized]
    public Disease winner;

    public bool scenarioEventRestriction;

    public bool isScenario;

    public bool isSpeedRun;

    public long startDate;

    internal bool testWinGame;

    public bool gameWon;

    public bool gameEnded;

    public IGame.EndGameResult gameEndResult;

    public int turnsUntilGameEnd;

    public int eventTurn;

    private int diseaseTurn;

    private int _dt2;

    /// <summary>
    /// The setter applies the change as a delta to both diseaseTurn and _dt2, so the two stay equal
    /// while the turn is changed only through this property. Assigning 5 when the turn is 3 adds 2
    /// to each.
    /// </summary>
    public int DiseaseTurn
    {
        get { return diseaseTurn; }
        set
        {
            var delta = value - diseaseTurn;
            diseaseTurn += delta;
            _dt2 += delta;
        }
    }

    /// <summary>
    /// Protected, so a world is only built through a concrete subclass and then passed to
    /// Initialise.
    /// </summary>
    protected World()
    {
    }

    /// <summary>
    /// Configures an already constructed world and also returns it. Before importing, a scenario's
    /// country data or route data replaces the matching text argument, but only when the scenario
    /// value is non-empty.
    /// </summary>
    public static World Initialise(World world, Scenario scenario, string countryText, string routeText, string countryOrderText, string symptomText)
    {
        if (scenario != null)
        {
            if (!string.IsNullOrEmpty(scenario.countryData))
            {
                countryText = scenario.countryData;
            }
            if (!string.IsNullOrEmpty(scenario.routeData))
            {
                routeText = scenario.routeData;
            }
        }
        // Assigned before ImportWorld, so any code reached from the import that reads
        // World.instance sees this world rather than a previous one.
        instance = world;
        DataImporter.ImportWorld(world, countryText, routeText, countryOrderText);
        world.petriDishSymptoms = DataImporter.ImportPetriDishSymptoms(symptomText, scenario);
        // Initialise resets the scenario and speed-run flags to their defaults, so any
        // scenario-specific values have to be applied after this call returns.
        world.isSpeedRun = false;
        world.scenarioEventRestriction = false;
        world.scenarioScoreMultiplier = 1f;
        world.isScenario = false;
        world.trackedHordes.Clear();
        world.eventManager = new GameEventManager();
        Debug.Log("EVENT MANAGER CREATED");
        world.governmentActionManager = new GovernmentActionManager();
        // The totals are zeroed and rebuilt from each country's original populations only after
        // country.Initialise has run for that country.
        world.totalPopulation = 0L;
        world.apeTotalPopulation = 0L;
        foreach (Country country in world.countries)
        {
            country.Initialise();
            world.totalPopulation += country.originalPopulation;
            world.apeTotalPopulation += country.apeOriginalPopulation;
        }
        // With no countries, or only empty ones, the total would be 0. The clamp keeps it at 1,
        // the same floor as the field initialiser and Clear. The ape total is not clamped and can
        // stay 0.
        if (world.totalPopulation < 1L)
        {
            world.totalPopulation = 1L;
        }
        Vehicle.ResetCounter();
        BonusIcon.ResetCounter();
        world.testWinGame = false;
        // Unity objects overload the bool conversion, so this also skips a minimap object that has
        // been destroyed but not yet nulled.
        if (MiniMapController.instance)
        {
            MiniMapController.instance.Initialise();
        }
        return world;
    }

    public abstract void StartSimulation();

    /// <summary>
    /// Resets the counters and empties most collections, and leaves the event and government
    /// managers in place. DiseaseTurn is reset through the property, so _dt2 moves by the same
    /// delta and CheckDiseaseTurn keeps its result.
    /// </summary>
    public virtual void Clear()
    {
        countries.Clear();
        eventTurn = 0;
        DiseaseTurn = 0;
        totalPopulation = 1L;
        testWinGame = false;
        winner = null;
        gameWon = false;
        gameEnded = false;
        turnsUntilGameEnd = 0;
        dynamicNewsSeen.Clear();
        diseases.Clear();
        news.Clear();
        popupMessages.Clear();
        vehicles.Clear();
        bonusIcons.Clear();
        createdForts.Clear();
        destroyedForts.Clear();
        fortCountries.Clear();
        firedEvents.Clear();
        nexusCountries.Clear();
        trackedHordes.Clear();
        updatedLabs.Clear();
        updatedCastles.Clear();
        updatedCoopLabs.Clear();
        countryTransferPipes.Clear();
    }

    public void LoadDynamicNews(string newsData)
    {
        dynamicNews = DataImporter.ImportDynamicNews(newsData);
    }

    /// <summary>
    /// Both overloads pass through to the event manager, so eventManager must already exist, which
    /// Initialise ensures.
    /// </summary>
    public void LoadEvents(string eventData = null, GameEvent.EEventDiseaseType eventType = GameEvent.EEventDiseaseType.STANDARD, bool allowAchievements = false, string categories = null)
    {
        eventManager.LoadEvents(eventData, eventType, allowAchievements, categories);
    }

    public void LoadEvents(byte[] eventData, GameEvent.EEventDiseaseType eventType, bool allowAchievements, string categories = null)
    {
        eventManager.LoadEvents(eventData, eventType, allowAchievements, categories);
    }

    public void LoadGovernmentActions(string actionData, GovernmentAction.EActionDiseaseType actionType)
    {
        governmentActionManager.LoadActions(actionData, actionType);
    }

    /// <summary>
    /// Marks the country as the disease's nexus and seeds it only if no one there is infected yet.
    /// A vampire disease moves one healthy person into DEAD, a CURE disease moves ten into
    /// INFECTED, and every other type moves one into INFECTED. The TURBO cheat then converts the
    /// nexus's entire healthy population to infected, even if seeding was skipped.
    /// </summary>
    public virtual void SetNexus(Disease forDisease, Country forCountry)
    {
        forDisease.SetNexus(forCountry);
        nexusCountries.Add(forCountry);
        if (forDisease.GetLocalDisease(forCountry).allInfected < 1L)
        {
            Debug.Log("INITIAL TRANSFER OF POP: " + forDisease.name + " in " + forCountry.name);
            if (forDisease.diseaseType == Disease.EDiseaseType.VAMPIRE)
            {
                forDisease.nexus.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.DEAD);
            }
            else if (forDisease.diseaseType == Disease.EDiseaseType.CURE)
            {
                forDisease.nexus.TransferPopulation(10.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED);
            }
            else
            {
                forDisease.nexus.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED);
            }
        }
        if (forDisease.HasCheat(Disease.ECheatType.TURBO))
        {
            forDisease.nexus.TransferPopulation(forDisease.nexus.totalHealthy, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED);
        }
    }

    /// <summary>
    /// Same seeding as SetNexus, but it always seeds one infected whatever the disease type. It
    /// also does not add the country to nexusCountries.
    /// </summary>
    public void SetSecondNexus(Disease forDisease, Country forCountry)
    {
        forDisease.secondNexus = forCountry;
        if (forDisease.GetLocalDisease(forCountry).allInfected < 1L)
        {
            Debug.Log("INITIAL TRANSFER OF POP: " + forDisease.name + " in " + forCountry.name);
            forDisease.secondNexus.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED);
        }
        if (forDisease.HasCheat(Disease.ECheatType.TURBO))
        {
            forDisease.secondNexus.TransferPopulation(forDisease.secondNexus.totalHealthy, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED);
        }
    }

    /// <summary>
    /// Empty in the base class. Subclasses may override it to react when a nexus needs
    /// re-evaluation.
    /// </summary>
    public virtual void CheckAndUpdateNexus(Disease forDisease, Country forCountry)
    {
    }

    /// <summary>
    /// Bounds-checked access by index. It logs and returns null instead of throwing, so callers
    /// must handle null. Disease ids equal their list index because AddDisease assigns id =
    /// diseases.Count.
    /// </summary>
    public Disease GetDisease(int id)
    {
        if (id < 0 || id >= diseases.Count)
        {
            Debug.Log("Invalid disease access");
            return null;
        }
        return diseases[id];
    }

    public void EventUpdate()
    {
        DoEventUpdate(eventTurn + 1);
    }

    /// <summary>
    /// Evaluates events for every disease once, starting at a rotating offset so that no disease is
    /// always first. With 3 diseases and turn 4, the order is diseases[1], diseases[2], then
    /// diseases[0]. When there are no diseases the loop body never runs, so the modulo by zero is
    /// never reached.
    /// </summary>
    public void DoEventUpdate(int turn)
    {
        eventTurn = turn;
        for (int i = 0; i < diseases.Count; i++)
        {
            eventManager.Evaluate(this, diseases[(i + eventTurn) % diseases.Count]);
        }
    }

    public abstract void DoGameUpdate(int turn);

    /// <summary>
    /// The pre-increment goes through the DiseaseTurn setter, so both counters advance by one, and
    /// the new value is the one passed to DoGameUpdate.
    /// </summary>
    public void GameUpdate()
    {
        DoGameUpdate(++DiseaseTurn);
    }

    public void CheckGovernmentActions(Country forCountry)
    {
        governmentActionManager.CheckGovernmentActions(forCountry);
    }

    public abstract void UseActiveAbility(EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1);

    public abstract Disease CreateDisease();

    public abstract Country CreateCountry();

    /// <summary>
    /// Writes only diseaseTurn and bypasses the property, so afterwards CheckDiseaseTurn reports
    /// false unless toTurn happens to equal _dt2.
    /// </summary>
    internal void SetDiseaseTurn(int toTurn)
    {
        diseaseTurn = toTurn;
    }

    /// <summary>
    /// True while diseaseTurn and _dt2 are equal, which holds as long as every change has gone
    /// through the DiseaseTurn property.
    /// </summary>
    internal bool CheckDiseaseTurn()
    {
        return diseaseTurn == _dt2;
    }

    /// <summary>
    /// The id is taken from the list count before the add, keeping id equal to index. The speed-run
    /// flag is copied before disease.Initialise runs.
    /// </summary>
    public void AddDisease(Disease disease)
    {
        disease.id = diseases.Count;
        disease.isSpeedRun = isSpeedRun;
        disease.Initialise();
        diseases.Add(disease);
    }

    /// <summary>
    /// Unlike AddDisease, Initialise runs before the country number is assigned. The number still
    /// ends up equal to the country's index in the list.
    /// </summary>
    public void AddCountry(Country country)
    {
        country.Initialise();
        country.countryNumber = countries.Count;
        countries.Add(country);
    }

    /// <summary>
    /// Linear search by id. List.Find returns null when no country matches.
    /// </summary>
    public Country GetCountry(string id)
    {
        return countries.Find(delegate (Country a)
        {
            return a.id == id;
        });
    }

    /// <summary>
    /// Unchecked index, so an out-of-range number throws ArgumentOutOfRangeException instead of
    /// returning null.
    /// </summary>
    public Country GetCountry(int number)
    {
        return countries[number];
    }

    public void ShowGameEndMessage(Disease disease)
    {
        AddNewsItem(new IGame.NewsItem(disease.endMessageTitle, disease, null, 3));
        popupMessages.Add(new PopupMessage(disease.endMessageImage, disease.endMessageTitle, CGameManager.GetDisplayDate(), disease.endMessageText, disease, null));
    }

    /// <summary>
    /// Stamps the item with the current disease turn, overwriting any turn the caller set.
    /// </summary>
    public void AddNewsItem(IGame.NewsItem newsItem)
    {
        newsItem.turn = DiseaseTurn;
        news.Add(newsItem);
    }

    public List<IGame.NewsItem> GetNewsItems()
    {
        return news;
    }

    public void ClearNewsItems()
    {
        news.Clear();
    }

    public void AddVehicle(Vehicle vehicle)
    {
        vehicles.Add(vehicle);
    }

    public List<Vehicle> GetVehicles()
    {
        return vehicles;
    }

    public void ClearVehicles()
    {
        vehicles.Clear();
    }

    /// <summary>
    /// Searches the static instance's tracked hordes, not this object's, and returns the first one
    /// currently in the country, or null.
    /// </summary>
    public Vehicle GetHordeFromCountry(Country country)
    {
        for (int i = 0; i < instance.trackedHordes.Count; i++)
        {
            Vehicle vehicle = instance.trackedHordes[i];
            if (vehicle.currentCountry == country)
            {
                return vehicle;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first tracked horde whose destination is the country, or null. Hordes in transit
    /// are matched here even though their currentCountry is null.
    /// </summary>
    public Vehicle GetHordeToCountry(Country country)
    {
        for (int i = 0; i < instance.trackedHordes.Count; i++)
        {
            Vehicle vehicle = instance.trackedHordes[i];
            if (vehicle.destination == country)
            {
                return vehicle;
            }
        }
        return null;
    }

    /// <summary>
    /// Only zombie hordes are accepted. Any other vehicle type is logged and ignored.
    /// </summary>
    public void TrackHorde(Vehicle vehicle)
    {
        if (vehicle.type != Vehicle.EVehicleType.ZombieHorde)
        {
            Debug.LogWarning("Unable to track vehicle : " + vehicle.type);
            return;
        }
        trackedHordes.Add(vehicle);
    }

    /// <summary>
    /// Accepts only airplanes of the ape lab plane subtype.
    /// </summary>
    public void TrackLabPlane(Vehicle vehicle)
    {
        if (vehicle.type != Vehicle.EVehicleType.Airplane || vehicle.subType != Vehicle.EVehicleSubType.ApeLabPlane)
        {
            Debug.LogWarning("Unable to track plane vehicle : " + vehicle.type);
            return;
        }
        trackedLabPlanes.Add(vehicle);
    }

    /// <summary>
    /// Records the arrival for replay unless a replay is playing back, or the vehicle is a
    /// MiniFort. It then lets the destination handle the arrival before destroying the vehicle.
    /// Removing it from both tracking lists does nothing for lists that never held it.
    /// </summary>
    public void VehicleArrived(Vehicle vehicle, int presetInt = -1)
    {
        if (!CGameManager.game.IsReplayActive && vehicle.subType != Vehicle.EVehicleSubType.MiniFort)
        {
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.VEHICLE_ARRIVED, DiseaseTurn, eventTurn, null, vehicle.id);
        }
        vehicle.destination.VehicleArrived(vehicle, presetInt);
        vehicle.Destroy();
        trackedHordes.Remove(vehicle);
        trackedLabPlanes.Remove(vehicle);
    }

    /// <summary>
    /// Recorded for replay in the same way as arrivals, then switches the drone to circling by
    /// changing its subtype.
    /// </summary>
    public void DroneStartCircling(Vehicle v)
    {
        if (!CGameManager.game.IsReplayActive)
        {
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.DRONE_CIRCLE, instance.DiseaseTurn, instance.eventTurn, v.actingDisease, v.id);
        }
        v.subType = Vehicle.EVehicleSubType.TargetingDrone_Circular;
    }

    public void DroneDestroyed(Vehicle v)
    {
        if (!CGameManager.game.IsReplayActive)
        {
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.DRONE_DESTROYED, instance.DiseaseTurn, instance.eventTurn, v.actingDisease, v.id);
        }
        Debug.Log("DRONE DESTROYED IN: " + v.destination.id);
        // Shooting the drone down clears the consume flag of the drone's disease in the target
        // country and raises its local vampire activity by 15.
        LocalDisease localDisease = v.actingDisease.GetLocalDisease(v.destination);
        localDisease.consumeFlag = 0;
        localDisease.localVampireActivity += 15f;
    }

    /// <summary>
    /// Unlike VehicleArrived, the destination is not notified, and the vehicle is removed only from
    /// trackedHordes.
    /// </summary>
    public void VehicleDisappeared(Vehicle vehicle)
    {
        vehicle.Destroy();
        trackedHordes.Remove(vehicle);
    }

    /// <summary>
    /// Stamps the icon with the turn it appeared, overwriting any value already set.
    /// </summary>
    public virtual void AddBonusIcon(BonusIcon bonusIcon)
    {
        bonusIcon.bornTurn = DiseaseTurn;
        bonusIcons.Add(bonusIcon);
    }

    public List<BonusIcon> GetBonusIcons()
    {
        return bonusIcons;
    }

    public void ClearBonusIcons()
    {
        bonusIcons.Clear();
    }

    /// <summary>
    /// Resolves a click in priority order: the owner collects its own icon, then in co-op any click
    /// collects it for the owner, then the clicker may steal it. Otherwise the click is logged and
    /// rejected with false.
    /// </summary>
    public bool ClickBonusIcon(BonusIcon bonusIcon, Disease clicker)
    {
        if (clicker == bonusIcon.disease)
        {
            clicker.OnBonusIconClicked(bonusIcon);
            return true;
        }
        if (CGameManager.IsCoopMPGame)
        {
            bonusIcon.disease.OnBonusIconClicked(bonusIcon);
            return true;
        }
        if (clicker.CanSteal(bonusIcon))
        {
            Debug.Log("Bonus icon: " + bonusIcon.id + " stolen by: " + clicker.id);
            clicker.StealBonusIcon(bonusIcon);
            return true;
        }
        Debug.Log("Bonus icon: " + bonusIcon.id + " clicked by: " + clicker.id + " - owner: " + ((bonusIcon.disease == null) ? "null" : ("" + bonusIcon.disease.id)) + " clicker: " + ((clicker == null) ? "null" : ("" + clicker.id)) + " but unable to steal");
        return false;
    }

    public void HideBonusIcon(BonusIcon bonusIcon)
    {
        bonusIcon.disease.OnBonusIconHidden(bonusIcon);
    }

    public void AddNeuraxBubble(Country inCountry, Disease disease)
    {
        AddBonusIcon(new BonusIcon(disease, inCountry, BonusIcon.EBonusIconType.NEURAX));
    }

    /// <summary>
    /// Cure tutorials never record achievements. The standard tutorial records them only once its
    /// Free Play section is complete. Every other game type, and the case with no current game,
    /// always records them.
    /// </summary>
    public void AddAchievement(EAchievement achievement)
    {
        if (CGameManager.gameType == IGame.GameType.CureTutorial)
        {
            return;
        }
        if (CGameManager.game == null || CGameManager.gameType != IGame.GameType.Tutorial || TutorialSystem.IsModuleSectionComplete("Free Play"))
        {
            achievements.Add(achievement);
        }
    }

    public void ClearAchievements()
    {
        achievements.Clear();
    }

    public void UpdateApeLab(Country country)
    {
        updatedLabs.Add(country);
    }

    public void UpdateCoopLab(Country country)
    {
        updatedCoopLabs.Add(country);
    }

    public void UpdateCastle(LocalDisease ld)
    {
        updatedCastles.Add(ld);
    }

    public void ClearApeLabs()
    {
        updatedLabs.Clear();
    }

    public void ClearCoopLabs()
    {
        updatedCoopLabs.Clear();
    }

    public void ClearCastles()
    {
        updatedCastles.Clear();
    }

    public List<Country> GetUpdatedLabs()
    {
        return updatedLabs;
    }

    public List<Country> GetUpdatedCoopLabs()
    {
        return updatedCoopLabs;
    }

    public List<LocalDisease> GetUpdatedCastles()
    {
        return updatedCastles;
    }

    public void UpdateApeColony(Country country)
    {
        updatedColonies.Add(country);
    }

    public void ClearApeColonies()
    {
        updatedColonies.Clear();
    }

    public List<Country> GetUpdatedColonies()
    {
        return updatedColonies;
    }

    public void AddFort(Country country)
    {
        fortCountries.Add(country);
        createdForts.Add(country);
    }

    /// <summary>
    /// Collects destroyed forts first and removes them in a second pass, because removing from
    /// fortCountries inside the indexed scan would skip the element after each removal.
    /// </summary>
    public void UpdateDestroyedForts()
    {
        List<Country> destroyed = new List<Country>();
        for (int i = 0; i < fortCountries.Count; i++)
        {
            if (fortCountries[i].fortState == EFortState.FORT_DESTROYED)
            {
                destroyed.Add(fortCountries[i]);
            }
        }
        for (int j = 0; j < destroyed.Count; j++)
        {
            fortCountries.Remove(destroyed[j]);
            destroyedForts.Add(destroyed[j]);
        }
    }

    /// <summary>
    /// Returns array copies, so callers can keep the result after ClearForts empties the lists.
    /// </summary>
    public Country[] GetCreatedForts()
    {
        return createdForts.ToArray();
    }

    public Country[] GetDestroyedForts()
    {
        return destroyedForts.ToArray();
    }

    public void ClearForts()
    {
        createdForts.Clear();
        destroyedForts.Clear();
    }

    public long GetTotalDead()
    {
        long total = 0L;
        for (int i = 0; i < diseases.Count; i++)
        {
            total += diseases[i].GetCurrentTotalKilled();
        }
        return total;
    }

    /// <summary>
    /// Counts each disease's controlled infected, so a person counted by more than one disease may
    /// be summed more than once.
    /// </summary>
    public long GetTotalInfected()
    {
        long total = 0L;
        for (int i = 0; i < diseases.Count; i++)
        {
            total += diseases[i].GetCurrentTotalControlledInfected();
        }
        return total;
    }

    public long GetTotalHealthy()
    {
        long total = 0L;
        for (int i = 0; i < countries.Count; i++)
        {
            total += countries[i].totalHealthy;
        }
        return total;
    }

    /// <summary>
    /// Applies only to a horde killed while travelling between countries, when currentCountry is
    /// null and the country it left is known. For each disease index, the apes it carried are
    /// capped at that disease's stash, added to the last country as ape dead, and taken out of the
    /// stash. With 50 apes and a stash of 30, 30 become dead and the stash drops to 0.
    /// </summary>
    public void HordeKilled(Vehicle horde)
    {
        if (horde.currentCountry == null && horde.lastHordeCountry != null)
        {
            for (int i = 0; i < horde.apes.Length; i++)
            {
                long apes = horde.apes[i];
                if (apes > 0)
                {
                    Disease disease = GetDisease(i);
                    if (apes > disease.apeHordeStash)
                    {
                        apes = disease.apeHordeStash;
                    }
                    horde.lastHordeCountry.TransferPopulation(apes, Country.EPopulationType.NONE, disease, Country.EPopulationType.APE_DEAD);
                    disease.apeHordeStash -= apes;
                }
            }
        }
        VehicleDisappeared(horde);
    }

    /// <summary>
    /// Resets the global drone counter and raises the threshold by 4 percent, truncated to an int.
    /// A threshold of 30 becomes 31. Any threshold from 0 to 24 never changes, because the increase
    /// is under 1 and the cast drops it.
    /// </summary>
    public void ResetDroneData(Vehicle droneVehicle)
    {
        Disease actingDisease = droneVehicle.actingDisease;
        actingDisease.daysSinceGlobalDrone = 0;
        actingDisease.droneThreshold = (int)(actingDisease.droneThreshold * 1.04f);
    }

    /// <summary>
    /// Moves a horde's apes for each disease between countries, or between a country and the
    /// disease's apeHordeStash while the horde travels (a null side means in transit). Clearing
    /// apeHordeMoving on the origin happens before the null check on apes, so it runs even when the
    /// method then returns early.
    /// </summary>
    public void ChangeApeHordeCountry(Vehicle apeHorde, Country from, Country to)
    {
        if (apeHorde.currentCountry == from && from != null)
        {
            from.apeHordeMoving = false;
        }
        if (apeHorde.apes == null)
        {
            Debug.LogError("HORDE CHANGING COUNTRY WITH NO APES! ID " + apeHorde.id);
            return;
        }
        for (int i = 0; i < apeHorde.apes.Length; i++)
        {
            long apes = apeHorde.apes[i];
            if (apes > 0)
            {
                float enteringDead = apeHorde.apesEnteringDead[i];
                float hordeRatio = apeHorde.apesHordeRatio[i];
                long stashed = apeHorde.apesStashed[i];
                Disease disease = GetDisease(i);
                // Leaving into transit. The horde loses apes in proportion to the ape deaths in
                // the origin since it entered, weighted by its ratio. With 100 apes, 30 dead now
                // against 10 on entry, and a ratio of 0.5, it keeps 90. The max with 0 stops a
                // falling death count from adding apes. The amount not reported back by the
                // transfer becomes this horde's stash and is added to the disease-wide stash.
                if (from != null && to == null)
                {
                    LocalDisease localDisease = from.GetLocalDisease(disease);
                    apes = (long)(apes - Mathf.Max(0f, localDisease.apeDeadPopulation - enteringDead) * hordeRatio);
                    stashed = (long)(apes - from.TransferPopulation(apes, Country.EPopulationType.APE_INFECTED, disease));
                    disease.apeHordeStash += stashed;
                }
                else if (from == null && to != null)
                {
                    to.TransferPopulation(stashed, Country.EPopulationType.NONE, disease, Country.EPopulationType.APE_INFECTED);
                    enteringDead = to.GetLocalDisease(disease).apeDeadPopulation;
                    disease.apeHordeStash -= stashed;
                    stashed = 0L;
                }
                else if (from != null && to != null)
                {
                    LocalDisease fromLocalDisease = from.GetLocalDisease(disease);
                    apes = (long)(apes - Mathf.Max(0f, fromLocalDisease.apeDeadPopulation - enteringDead) * hordeRatio);
                    long moving = (long)(apes - from.TransferPopulation(apes, Country.EPopulationType.APE_INFECTED, disease));
                    to.TransferPopulation(moving, Country.EPopulationType.NONE, disease, Country.EPopulationType.APE_INFECTED);
                    enteringDead = to.GetLocalDisease(disease).apeDeadPopulation;
                }
                // The per-disease values are written back to the horde's arrays in every case,
                // including branches that left them unchanged.
                apeHorde.apesHordeRatio[i] = hordeRatio;
                apeHorde.apesEnteringDead[i] = enteringDead;
                apeHorde.apes[i] = apes;
                apeHorde.apesStashed[i] = stashed;
            }
        }
    }

    /// <summary>
    /// Applies a random mutation and, if one happened, flags the disease as mutated this turn. The
    /// %s markers are filled by the ParameterisedString parameters, while string.Format inserts
    /// only the technology's grid type. A popup shows in single player, using a separate image for
    /// vampire diseases, and in multiplayer only when the disease belongs to the local player.
    /// </summary>
    public void EvolveRandomTech(Disease disease, string[] randomTech, Country country)
    {
        Technology technology = disease.EvolveRandomTech(randomTech);
        if (technology != null)
        {
            disease.mutatedThisTurn = true;
            StringParameter diseaseName = new StringParameter("disease.name", null);
            StringParameter techName = new StringParameter(null, technology.name);
            ParameterisedString text = new ParameterisedString(string.Format("%s has mutated and developed the %s {0} without using DNA points", technology.gridType), diseaseName, techName);
            ParameterisedString title = new ParameterisedString(string.Format("%s {0} mutated", technology.gridType), techName);
            if (!CGameManager.IsMultiplayerGame)
            {
                string imageName = "popup_disease";
                if (disease.diseaseType == Disease.EDiseaseType.VAMPIRE)
                {
                    imageName = "vamp_shadow_plague";
                }
                popupMessages.Add(new PopupMessage(imageName, title, CGameManager.GetDisplayDate(), text, disease, country));
            }
            else if (disease == CNetworkManager.network.LocalPlayerInfo.disease)
            {
                popupMessages.Add(new PopupMessage("Mp_popup_disease", title, CGameManager.GetDisplayDate(), text, disease, country));
            }
        }
    }

    /// <summary>
    /// Reverses a random technology and builds localisation keys from its grid type. The warning
    /// popup is shown only for the local player's disease, and it reads the network manager's local
    /// player even outside multiplayer games.
    /// </summary>
    public void DeEvolveRandomTech(Disease disease)
    {
        Technology technology = disease.DeEvolveRandomTech();
        if (technology != null)
        {
            disease.mutatedThisTurn = true;
            StringParameter diseaseName = new StringParameter("disease.name");
            StringParameter techName = new StringParameter(null, technology.name);
            string titleKey = "MP_Mutation_Devolve_" + technology.gridType.ToString() + "_Title";
            string textKey = "MP_Mutation_Devolve_" + technology.gridType.ToString() + "_Text";
            ParameterisedString title = new ParameterisedString(titleKey, techName);
            ParameterisedString text = new ParameterisedString(textKey, diseaseName, techName);
            if (disease == CNetworkManager.network.LocalPlayerInfo.disease)
            {
                popupMessages.Add(new PopupMessage("Mp_popup_disease", title, CGameManager.GetDisplayDate(), text, disease, null, PopupMessage.PopupType.Warning));
            }
        }
    }
}
