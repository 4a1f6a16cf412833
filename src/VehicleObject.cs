/*
 * Moves a vehicle's view across the map and draws its disease trail. Initialise binds the Vehicle
 * and the trail colour and shows the object. InitialiseDiseaseTrail then starts the trail at the
 * current position, and each UpdateDiseaseTrail call adds one point. FinishRecycle unbinds the
 * vehicle and hands the object to the interface manager, or hides it when there is none.
 */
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

    /// <summary>The line the vehicle leaves behind it, in its disease's colour.</summary>
    public LineRenderer diseaseTrail;

    private Color mTrailColor;

    public virtual void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
    {
        mpVehicle = vehicle;
        arrived = false;
        mTrailColor = color;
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
        if (diseaseTrail == null)
            return;
        // The colour comes from Initialise; a trail started before Initialise gets default(Color),
        // which is transparent black.
        diseaseTrail.startColor = diseaseTrail.endColor = mTrailColor;
        diseaseTrail.positionCount = 1;
        diseaseTrail.SetPosition(0, transform.position);
    }

    protected void UpdateDiseaseTrail()
    {
        if (diseaseTrail == null)
            return;
        diseaseTrail.positionCount++;
        diseaseTrail.SetPosition(diseaseTrail.positionCount - 1, transform.position);
    }
}
