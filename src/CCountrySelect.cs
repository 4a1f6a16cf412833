/*
 * Records the country chosen on the map, where it was chosen, and the country given bonus DNA.
 * Choosing a country makes it the local disease's nexus, starts the simulation and puts the game
 * in the InGame state.
 */
using UnityEngine;

public class CCountrySelect
{
    public static CCountrySelect instance;

    public CountryView bonusDNACountry;

    public CountryView selectedCountry;

    public Vector3 selectedPosition;

    public void SetBonusDNA(CountryView country)
    {
        bonusDNACountry = country;
    }

    /// <summary>
    /// The chosen country becomes the local disease's nexus and the game begins.
    /// </summary>
    public void CountrySelected(CountryView country, Vector3 position)
    {
        selectedCountry = country;
        selectedPosition = position;
        World.instance.SetNexus(CNetworkManager.network.LocalPlayerInfo.disease, country.GetCountry());
        World.instance.StartSimulation();
        CGameManager.game.CurrentGameState = IGame.GameState.InGame;
    }
}
