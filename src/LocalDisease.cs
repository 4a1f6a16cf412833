/// <summary>
/// One disease's counts in one country, created and changed through Country.
/// </summary>
public class LocalDisease
{
    public long allInfected;

    public long deadPopulation;

    public long zombiePopulation;

    public long apeInfectedPopulation;

    public float apeDeadPopulation;

    public int consumeFlag;

    public float localVampireActivity;
}
