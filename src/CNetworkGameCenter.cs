// Stand-in for the Game Center network of another platform, which this one does not have: nobody
// signs in, there are no other players and nothing is sent.
using BravoVel;

public class CNetworkGameCenter : INetwork
{
	public override void OnInitialize()
	{
		NetworkState = CNetworkManager.ENetworkState.Idle;
	}

	public override void OnTerminate()
	{
		connectedPlayerInfos.Clear();
	}

	public override IPlayerInfo GetPlayerInfo(string playerID)
	{
		return null;
	}

	public override void SaveLocalPlayerData()
	{
	}

	public override void SetIsOfflineGame(bool offline)
	{
	}

	public override void ConnectGameSession()
	{
	}

	public override void SendRPC(RPCData rpcData, IPlayerInfo targetPlayerInfo = null, bool flush = false)
	{
	}
}
