using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world of a game played on this machine.
/// </summary>
public class GameWorld : World
{
    public override Disease CreateDisease()
    {
        return new Disease();
    }

    public override Country CreateCountry()
    {
        return new Country();
    }

    /// <summary>
    /// The first day: the scenario's start date, or today, with no turn played.
    /// </summary>
    public override void StartSimulation()
    {
        DateTime start;
        Scenario scenario = CGameManager.game == null ? null : CGameManager.game.scenario;
        if (scenario == null || !DateTime.TryParse(scenario.scenarioInformation.scenStartDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out start))
            start = DateTime.Today;
        startDate = start.Ticks;
        eventTurn = 0;
        DiseaseTurn = 0;
    }

    public override void DoGameUpdate(int turn)
    {
        foreach (Country country in countries)
        {
            CheckGovernmentActions(country);
        }
        UpdateDestroyedForts();
    }

    /// <summary>
    /// The ability brings the disease into each target country, and the replay records it.
    /// </summary>
    public override void UseActiveAbility(EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1)
    {
        if (!CGameManager.game.IsReplayActive)
        {
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.ACTIVE_ABILITY, DiseaseTurn, eventTurn, disease, (int)abilityType);
        }
        foreach (Country country in targetCountries)
        {
            country.BringDisease(disease);
        }
    }
}
