/// <summary>
/// Game counters for the MP and MP_Coop modes: games played, won and drawn (drawn for MP only),
/// plus one count for each listed disease type.
/// </summary>
public class PlayerStats
{
    public int MP_GamesPlayed;
    public int MP_GamesWon;
    public int MP_GamesDrawn;
    public int MP_Coop_GamesPlayed;
    public int MP_Coop_GamesWon;
    public int MP_Disease_BACTERIA;
    public int MP_Disease_VIRUS;
    public int MP_Disease_BIO_WEAPON;
    public int MP_Disease_FUNGUS;
    public int MP_Disease_PARASITE;
    public int MP_Coop_DISEASE_BACTERIA;
    public int MP_Coop_DISEASE_VIRUS;
    public int MP_Coop_DISEASE_BIO_WEAPON;
    public int MP_Coop_DISEASE_FUNGUS;
    public int MP_Coop_DISEASE_PARASITE;
}
