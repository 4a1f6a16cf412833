using UnityEngine;

/// <summary>
/// A vehicle moving across the map.
/// </summary>
public class VehicleObject : MonoBehaviour
{
    public const float BASE_SPEED_MULTIPLIER = 1f;

    protected Vehicle mpVehicle;

    protected bool arrived;

    protected float mfFactor;

    protected float mfFactorSpeed;

    protected float mfDistance;

    protected Vector3 mStartPos;

    public virtual void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
    {
        mpVehicle = vehicle;
        arrived = false;
        gameObject.SetActive(true);
    }

    public virtual void Recycle()
    {
    }

    protected void FinishRecycle()
    {
        mpVehicle = null;
        if (CInterfaceManager.instance)
            CInterfaceManager.instance.RecycleObject(gameObject);
        else
            gameObject.SetActive(false);
    }

    protected void InitialiseDiseaseTrail()
    {
    }

    protected void UpdateDiseaseTrail()
    {
    }
}
