using System.Collections.Generic;

public class Country
{
    public enum EPopulationType
    {
        NONE,
        HEALTHY,
        INFECTED,
        DEAD,
        ZOMBIE,
        APE_HEALTHY,
        APE_INFECTED,
        APE_DEAD
    }

    public class PopulationPipe
    {
    }

    public string id;

    public string name;

    public int countryNumber;

    public long originalPopulation;

    public long apeOriginalPopulation;

    public long totalHealthy;

    public long totalInfected;

    public long deadPopulation;

    public long totalZombie;

    public EFortState fortState;

    public bool apeHordeMoving;

    public List<Vehicle> arrivedVehicles = new List<Vehicle>();

    private Dictionary<Disease, LocalDisease> localDiseases = new Dictionary<Disease, LocalDisease>();

    public void Initialise()
    {
        totalHealthy = originalPopulation;
        totalInfected = 0;
        deadPopulation = 0;
        totalZombie = 0;
    }

    public LocalDisease GetLocalDisease(Disease disease)
    {
        LocalDisease ld;
        if (!localDiseases.TryGetValue(disease, out ld))
        {
            ld = new LocalDisease();
            localDiseases[disease] = ld;
        }
        return ld;
    }

    public void VehicleArrived(Vehicle vehicle, int presetInt)
    {
        arrivedVehicles.Add(vehicle);
    }

    public double TransferPopulation(double amount, EPopulationType fromType, Disease disease)
    {
        return TransferPopulation(amount, fromType, disease, EPopulationType.NONE);
    }

    /// <summary>
    /// Moves up to amount people from one group to another and returns how many moved.
    /// </summary>
    public double TransferPopulation(double amount, EPopulationType fromType, Disease disease, EPopulationType toType)
    {
        return amount;
    }
}
