/// <summary>
/// A single static manager whose local player starts out as a Steam player with the current user's
/// ID.
/// </summary>
public class CNetworkManager
{
    public static CNetworkManager network = new CNetworkManager();

    public IPlayerInfo LocalPlayerInfo { get; set; } = new CPlayerInfoSteam { steamID = Steamworks.SteamUser.GetSteamID() };
}
