/*
 * Player info that also carries the player's Steam ID.
 */
using Steamworks;

public class CPlayerInfoSteam : IPlayerInfo
{
    public CSteamID steamID;
}
