using UnityEngine;

/// <summary>
/// A country on the map, with the markers attached to it (the map scales them with its zoom); it shows the world's country of its id.
/// </summary>
public class CountryView : MonoBehaviour
{
    public string countryId;

    public Vector3 size = new Vector3(1f, 1f, 0f);

    public ApeColonyObject colony;

    public ApeLabObject lab;

    public CoopLabObject coopLab;

    public CastleObject castle;

    public void AttachColony(ApeColonyObject colony)
    {
        this.colony = colony;
        Attach(colony);
    }

    public void AttachLab(ApeLabObject lab)
    {
        this.lab = lab;
        Attach(lab);
    }

    public void AttachCoopLab(CoopLabObject lab)
    {
        coopLab = lab;
        Attach(lab);
    }

    public void AttachCastle(CastleObject castle)
    {
        this.castle = castle;
        Attach(castle);
    }

    // The marker goes under this view and joins the markers the map scales.
    private void Attach(ScaleObject marker)
    {
        marker.transform.parent = transform;
        CInterfaceManager.instance.scaleObjects.Add(marker);
    }

    /// <summary>
    /// A point within the country's box around its position.
    /// </summary>
    public Vector3 GetRandomPositionInsideCountry()
    {
        Vector3 p = transform.position;
        return new Vector3(p.x + CUtils.FloatRand(-0.5f, 0.5f) * size.x, p.y + CUtils.FloatRand(-0.5f, 0.5f) * size.y, p.z);
    }

    public Country GetCountry()
    {
        return World.instance == null ? null : World.instance.GetCountry(countryId);
    }
}
