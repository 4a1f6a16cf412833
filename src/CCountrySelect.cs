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

    public void CountrySelected(CountryView country, Vector3 position)
    {
        selectedCountry = country;
        selectedPosition = position;
    }
}
