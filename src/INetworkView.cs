using BravoVel;
using UnityEngine;

/// <summary>Who an RPC goes to.</summary>
public enum RPCTarget { Invalid, All, Others, Host, Server }

namespace BravoVel
{
	/// <summary>The channel an RPC travels on.</summary>
	public enum NetworkChannel { Invalid, Game }
}

/// <summary>
/// An object that sends and receives RPCs under its view id: a call is packed into an RPCData
/// and handed to the network, which runs the [PlagueRPC] method of that name on the view with
/// the same id at the receiving end.
/// </summary>
public class INetworkView : MonoBehaviour
{
	public byte viewID;

	public void RPC(NetworkChannel channel, string method, RPCTarget target, params object[] parameters)
	{
		Send(channel, method, target, null, false, parameters);
	}

	public void RPC(NetworkChannel channel, string method, RPCTarget target, bool flush, params object[] parameters)
	{
		Send(channel, method, target, null, flush, parameters);
	}

	public void RPC(NetworkChannel channel, string method, IPlayerInfo player, params object[] parameters)
	{
		Send(channel, method, RPCTarget.Others, player, false, parameters);
	}

	public void RPC(NetworkChannel channel, string method, IPlayerInfo player, bool flush, params object[] parameters)
	{
		Send(channel, method, RPCTarget.Others, player, flush, parameters);
	}

	private void Send(NetworkChannel channel, string method, RPCTarget target, IPlayerInfo player, bool flush, object[] parameters)
	{
		RPCData data = RPCData.Create();
		data.viewID = viewID;
		data.method = method;
		data.target = target;
		data.channel = channel;
		data.parameters = parameters ?? new object[0];
		data.owner = CNetworkManager.network.LocalPlayerInfo;
		CNetworkManager.network.SendRPC(data, player, flush);
	}
}
