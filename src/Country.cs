/*
 * Keeps a country's head counts: country-wide healthy, infected, dead, zombie and healthy-ape
 * numbers, and, for each disease, a LocalDisease with that disease's own counts. Initialise resets
 * the counts from the original populations and drops every LocalDisease, which GetLocalDisease
 * then recreates at zero the first time each disease asks for it. Every change to a count goes
 * through TransferPopulation and Change, which keep a disease's counts and the country totals in
 * step.
 */
using System;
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

    /// <summary>
    /// totalInfected, deadPopulation and totalZombie are the sums of every disease's matching
    /// LocalDisease counts, and Change moves each of them together with those counts; totalHealthy
    /// and apeHealthy are shared by all diseases.
    /// </summary>
    public long totalInfected;

    public long deadPopulation;

    public long totalZombie;

    public long apeHealthy;

    public List<Country> routes = new List<Country>();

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
        apeHealthy = apeOriginalPopulation;
        localDiseases.Clear();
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

    /// <summary>
    /// The vehicle brings its disease into the country.
    /// </summary>
    public void VehicleArrived(Vehicle vehicle, int presetInt)
    {
        arrivedVehicles.Add(vehicle);
        if (vehicle.actingDisease != null)
        {
            BringDisease(vehicle.actingDisease);
        }
    }

    /// <summary>
    /// The disease reaches the country: one person is infected if none was.
    /// </summary>
    public void BringDisease(Disease disease)
    {
        // allInfected counts only this disease, so a country already infected by another disease
        // still gets its one seed; with no healthy people left, the transfer moves nobody.
        if (GetLocalDisease(disease).allInfected < 1L)
        {
            TransferPopulation(1.0, EPopulationType.HEALTHY, disease, EPopulationType.INFECTED);
        }
    }

    public double TransferPopulation(double amount, EPopulationType fromType, Disease disease)
    {
        return TransferPopulation(amount, fromType, disease, EPopulationType.NONE);
    }

    /// <summary>
    /// Moves up to amount people from one group to another and returns what could not be moved.
    /// NONE is outside the country: it gives any amount and takes any amount away.
    /// </summary>
    public double TransferPopulation(double amount, EPopulationType fromType, Disease disease, EPopulationType toType)
    {
        LocalDisease ld = GetLocalDisease(disease);
        // Fractions are cut off and negatives become 0: asking for 2.7 from 5 healthy moves 2 and
        // returns 0.7, asking for 10 from 4 moves 4 and returns 6, and asking for -3 moves nobody
        // and returns -3.
        long moved = (long)Math.Max(0.0, fromType == EPopulationType.NONE ? amount : Math.Min(amount, Population(fromType, ld)));
        // Because moved never exceeds the source group (NONE aside), this method never takes a
        // group below zero.
        Change(fromType, ld, -moved);
        Change(toType, ld, moved);
        return amount - moved;
    }

    private double Population(EPopulationType type, LocalDisease ld)
    {
        switch (type)
        {
            case EPopulationType.HEALTHY: return totalHealthy;
            case EPopulationType.INFECTED: return ld.allInfected;
            case EPopulationType.DEAD: return ld.deadPopulation;
            case EPopulationType.ZOMBIE: return ld.zombiePopulation;
            case EPopulationType.APE_HEALTHY: return apeHealthy;
            case EPopulationType.APE_INFECTED: return ld.apeInfectedPopulation;
            case EPopulationType.APE_DEAD: return ld.apeDeadPopulation;
        }
        return 0.0;
    }

    /// <summary>
    /// Adds amount, negative to take away. INFECTED, DEAD and ZOMBIE also move the country total,
    /// APE_INFECTED and APE_DEAD have no total, and NONE matches no case, so it changes nothing.
    /// </summary>
    private void Change(EPopulationType type, LocalDisease ld, long amount)
    {
        switch (type)
        {
            case EPopulationType.HEALTHY:
                totalHealthy += amount;
                break;
            case EPopulationType.INFECTED:
                ld.allInfected += amount;
                totalInfected += amount;
                break;
            case EPopulationType.DEAD:
                ld.deadPopulation += amount;
                deadPopulation += amount;
                break;
            case EPopulationType.ZOMBIE:
                ld.zombiePopulation += amount;
                totalZombie += amount;
                break;
            case EPopulationType.APE_HEALTHY:
                apeHealthy += amount;
                break;
            case EPopulationType.APE_INFECTED:
                ld.apeInfectedPopulation += amount;
                break;
            case EPopulationType.APE_DEAD:
                ld.apeDeadPopulation += amount;
                break;
        }
    }
}
