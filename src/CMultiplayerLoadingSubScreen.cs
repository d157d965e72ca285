/*
 * When the sub-screen is activated, fills each loading slot with the name, disease name, disease
 * type, colour and avatar of the connected player at the same index, sets the counter label to "0"
 * and starts the LoadGame coroutine. The slots are filled only when their count equals the
 * network's connected player count; otherwise an error is logged and nothing is filled or started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CMultiplayerLoadingSubScreen : IGameSubScreen
{
    public MPLoadingPlayerSlotUI[] playerSlots;

    public UILabel counterLabel;

    INetwork network;

    public override void Initialise()
    {
        base.Initialise();
    }

    public override void SetActive(bool state)
    {
        base.SetActive(state);
        if (state)
        {
            // The network is fetched again on each activation, so every showing reads the current
            // player list.
            network = CNetworkManager.network;

            // Requiring the counts to match keeps the index i within PlayerInfos as the foreach
            // walks the slots.
            if (playerSlots != null && playerSlots.Length > 0 &&
                playerSlots.Length == network.NumberOfConnectedPlayers)
            {
                var i = 0;
                foreach (var slot in playerSlots)
                {
                    var player = network.PlayerInfos[i];
                    string playerName = player.name;
                    string plagueName = player.disease.name;
                    string plagueType = player.disease.diseaseType.ToString();
                    Color diseaseColor = player.diseaseColor;
                    Texture2D playerAvatar = player.avatar;

                    slot.Set(playerName, plagueName, plagueType, diseaseColor, playerAvatar);
                    i++;
                }

                // set counter/timer to 0
                if (counterLabel != null)
                {
                    counterLabel.text = "0";
                }

                StartCoroutine(LoadGame());
            }
            else
            {
                Debug.LogError("Player slots mismatch or invalid. Therefore unable to setup playerslots and load game");
            }
        }
    }

    IEnumerator LoadGame()
    {
        yield return null;
    }
}
