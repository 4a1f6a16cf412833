public class CNetworkManager
{
    public static CNetworkManager network;

    public IPlayerInfo LocalPlayerInfo { get; set; }
}
