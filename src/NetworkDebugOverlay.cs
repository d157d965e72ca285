/*
 * Debug overlay that, while shown, fills labels with the connected peers, the network state and
 * the server flag from the Steam network object. Initialise caches the UI manager, the network and
 * the task handler, and wires the hide button to HideOverlay. SetActive then adds or cancels a
 * task on TaskHandler under one fixed name, so the label updates are tied to whether the overlay
 * is active.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class NetworkDebugOverlay : CGameOverlay
{
    // Controls
    public UIButton hideButton;

    // Networking-specific
    public UILabel connectedPeersLabel;
    public UILabel networkStateLabel;
    public UILabel isServerLabel;
    public UILabel latencyLabel;
    public UILabel pollDurationLabel;
    public UILabel receivedRPCLogLabel;
    public UILabel sentRPCLogLabel;
    public UILabel lobbyIDLabel;
    public UILabel hostNameLabel;

    // Metadata descriptors
    public UILabel friendModeLabel;
    public UILabel diseaseModeLabel;
    public UILabel countryStartChoiceLabel;
    public UILabel winConditionLabel;
    public UILabel numberOfPlayersLabel;

    CUIManager uiManager;
    CNetworkSteam network;
    TaskHandler taskHandler;

    public override void Initialise()
    {
        base.Initialise();
        uiManager = CUIManager.instance;
        network = CNetworkManager.network as CNetworkSteam;
        taskHandler = TaskHandler.Instance;

        // Button events
        EventDelegate.Set(hideButton.onClick, () => { uiManager.HideOverlay(this); });
    }

    public override void Setup()
    {
        base.Setup();
    }

    public override void SetActive(bool state)
    {
        base.SetActive(state);
        // Showing and hiding use the same task name, so the cancel on hide removes the task that
        // was added on show.
        if (state)
        {
            // Initialise network label updates
            taskHandler.AddTask(delegate()
            {
                // Builds one line per peer: the name, a space, then "Speed:" and the game speed,
                // e.g. "host Speed:2".
                List<IPlayerInfo> peers = network.PlayerInfos;
                StringBuilder builder = new StringBuilder();
                foreach(IPlayerInfo peer in peers)
                {
                    builder.Append(peer.name);
                    builder.Append(' ');
                    builder.Append("Speed:");
                    builder.Append(peer.gameSpeed);
                    builder.AppendLine();
                }
                this.connectedPeersLabel.text = builder.ToString();

                // The network state and server flag are shown as their ToString text.
                this.networkStateLabel.text = network.NetworkState.ToString();
                this.isServerLabel.text = network.IsServer.ToString();
            }, "networkDebugLabelUpdates");
        }
        else
        {
            // Kill network label updates
            taskHandler.CancelTask("networkDebugLabelUpdates");
        }
    }
}
