/// <summary>
/// A vehicle travelling between countries, carrying a disease and ape counts. Each new Vehicle
/// takes the next id from a static counter shared by all vehicles, which ResetCounter sets back to
/// 0, so ids run 0, 1, 2 from the last reset. Destroy only sets destroyed.
/// </summary>
public class Vehicle
{
    public enum EVehicleType
    {
        Boat,
        Airplane,
        ZombieHorde
    }

    public enum EVehicleSubType
    {
        None,
        ApeLabPlane,
        MiniFort,
        TargetingDrone_Circular
    }

    private static int counter;

    public int id;

    public EVehicleType type;

    public EVehicleSubType subType;

    public Country source;

    public Country destination;

    public Country currentCountry;

    public Country lastHordeCountry;

    public Disease actingDisease;

    public long[] apes = new long[0];

    public long[] apesStashed = new long[0];

    public float[] apesEnteringDead = new float[0];

    public float[] apesHordeRatio = new float[0];

    public bool destroyed;

    public Vehicle()
    {
        id = counter++;
    }

    public void Destroy()
    {
        destroyed = true;
    }

    public static void ResetCounter()
    {
        counter = 0;
    }
}
