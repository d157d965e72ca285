/*
 * Gets the Steam network once when enabled, then polls its game channel on every frame from
 * Update.
 */
using UnityEngine;

public class SteamNetworkPoller : MonoBehaviour
{
    private CNetworkSteam network;

    private void OnEnable()
    {
        // The cast gives null when the current network is not the Steam one.
        this.network = CNetworkManager.network as CNetworkSteam;
        if (!this.network)
        {
            Debug.LogError("Unable to initialize SteamNetworkPoller");
        }
    }

    private void Update()
    {
        this.network.PollSteamNetwork(BravoVel.NetworkChannel.Game);
    }
}
