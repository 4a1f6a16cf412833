public class LocalDisease
{
    public long allInfected;

    public float apeDeadPopulation;

    public int consumeFlag;

    public float localVampireActivity;
}
