/*
 * Holds the network state the game shares: the local player, the list of connected players, and a
 * table of RPC views keyed by their byte view id. Initialize, Terminate and
 * TerminateAndReinitialise only forward to the subclass's OnInitialize and OnTerminate hooks, and
 * sessions, player lookup and sending are left abstract. Views add and remove themselves through
 * RegisterNetworkView and UnregisterNetworkView, and FindNetworkView or networkView fetch them by
 * id.
 */
using System;
using System.Collections.Generic;
using BravoVel;
using UnityEngine;

/// <summary>
/// The network service: the local player, the connected players and the RPC views. The platform
/// subclass (CNetworkSteam) does the sessions and the transport.
/// </summary>
public abstract class INetwork : MonoBehaviour
{
	public enum FriendMode { Public, Private }

	protected IPlayerInfo localPlayerInfo;

	protected List<IPlayerInfo> connectedPlayerInfos = new List<IPlayerInfo>();

	private readonly Dictionary<byte, INetworkView> networkViews = new Dictionary<byte, INetworkView>();

	private CNetworkManager.ENetworkState networkState = CNetworkManager.ENetworkState.Idle;

	public Action<string, IPlayerInfo> chatMessageReceived;

	public IPlayerInfo LocalPlayerInfo
	{
		get { return localPlayerInfo; }
		set { localPlayerInfo = value; }
	}

	/// <summary>The first connected player that is not the local one.</summary>
	public IPlayerInfo OpponentPlayerInfo
	{
		// Compares by reference and returns null when nobody but the local player is connected.
		get { return connectedPlayerInfos.Find(p => p != localPlayerInfo); }
	}

	public List<IPlayerInfo> PlayerInfos
	{
		get { return connectedPlayerInfos; }
	}

	public int NumberOfConnectedPlayers
	{
		get { return connectedPlayerInfos.Count; }
	}

	public virtual bool IsServer
	{
		get { return true; }
	}

	public virtual bool IsOfflineGame
	{
		get { return false; }
	}

	public virtual bool IsInternetAvailable
	{
		get { return false; }
	}

	public virtual CNetworkManager.ENetworkState NetworkState
	{
		get { return networkState; }
		set { networkState = value; }
	}

	public virtual INetworkView networkView
	{
		// The view registered under id 0, or null when none is.
		get { return FindNetworkView(0); }
	}

	public void Initialize()
	{
		OnInitialize();
	}

	public void Terminate()
	{
		OnTerminate();
	}

	public void TerminateAndReinitialise()
	{
		// Tears the old state down before setting up again, both through the subclass hooks.
		OnTerminate();
		OnInitialize();
	}

	public abstract void OnInitialize();

	public abstract void OnTerminate();

	public abstract IPlayerInfo GetPlayerInfo(string playerID);

	public abstract void SaveLocalPlayerData();

	public abstract void SetIsOfflineGame(bool offline);

	public abstract void ConnectGameSession();

	public abstract void SendRPC(RPCData rpcData, IPlayerInfo targetPlayerInfo = null, bool flush = false);

	public void RegisterNetworkView(INetworkView view)
	{
		// Indexer assignment, so a second view with the same id replaces the first instead of
		// throwing as Add would.
		networkViews[view.viewID] = view;
	}

	public void UnregisterNetworkView(INetworkView view)
	{
		// Removes the entry only while it still points at this view, so a view that was replaced
		// by another with the same id does not unregister its replacement.
		if (networkViews.ContainsKey(view.viewID) && networkViews[view.viewID] == view)
		{
			networkViews.Remove(view.viewID);
		}
	}

	public INetworkView FindNetworkView(byte viewID)
	{
		INetworkView view;
		// An unregistered id gives null instead of throwing.
		return networkViews.TryGetValue(viewID, out view) ? view : null;
	}
}
