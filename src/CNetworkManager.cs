/*
 * Picks the active network backend by finding a named scene object and storing its component in
 * the shared static network field; each initialiser overwrites that field, so the last call wins.
 */
using UnityEngine;

public static class CNetworkManager
{
    public enum ENetworkState
    {
        Idle = 0,
        CreatingLobby = 1,
        SearchingLobbies = 2,
        SearchLobbyTimeout = 3,
        JoiningLobby = 4,
        InLobby = 5,
        InGame = 6,
        WaitingForReconnect = 7,
        JoinLobbyFailed = 8
    }

    public static INetwork network;

    public static void InitialiseSteam()
    {
        CNetworkManager.network = GameObject.Find("SteamNetwork").GetComponent<CNetworkSteam>();
        // Casting through UnityEngine.Object uses Unity's own existence test, so a missing
        // component counts as false and only logs an error.
        if(!(bool)(Object)CNetworkManager.network)
        {
            Debug.LogError("Unable to find CNetworkSteam component therefore steam initialization failed");
        }
    }

    public static void InitialiseGameCenter()
    {
        CNetworkManager.network = GameObject.Find("GameCenter").GetComponent<CNetworkGameCenter>();
        if (!(bool)(Object)CNetworkManager.network)
        {
            Debug.LogError("Unable to find CNetworkSteam component therefore steam initialization failed");
        }
    }
}
