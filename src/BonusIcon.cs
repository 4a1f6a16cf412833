/*
 * Describes one bonus icon of a given kind, tied to a disease and a country, with an id taken from
 * a counter that all icons share.
 */
using UnityEngine;

public class BonusIcon
{
    public enum EBonusIconType
    {
        COUNTRY_SELECT,
        NUKE,
        NEURAX,
        NECROA,
        NEXUS_FOUND
    }

    private static int counter;

    public int id;

    public EBonusIconType type;

    public Disease disease;

    public Country country;

    public float showTime;

    public bool disableAutoHide;

    public Vector3 position;

    public int bornTurn;

    public BonusIcon(Disease disease, Country country, EBonusIconType type)
    {
        // The first icon gets id 0 and the next gets 1. After ResetCounter, numbering starts at 0
        // again, so ids can repeat across resets.
        id = counter++;
        this.disease = disease;
        this.country = country;
        this.type = type;
    }

    public static void ResetCounter()
    {
        counter = 0;
    }
}
