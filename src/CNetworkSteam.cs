/*
 * Implements the game's network layer over Steamworks: it registers Steam callbacks and a lobby
 * handler in OnInitialize, tracks the local player and lobby members in connectedPlayerInfos, and
 * sends RPCs either into the local incomingRPCs queue or out as peer-to-peer packets.
 * PollSteamNetwork drains packets for one channel, keeps only those from known peers, and
 * dispatches everything queued to [PlagueRPC] methods by reflection, caching each component type's
 * methods. Lobby events drive NetworkState and isServer, and OnLobbyDataUpdated both shows invite
 * prompts and keeps the player list in step with lobby members. Player stats map to Steam stats by
 * PlayerStats field name. OnInitialize must run before sending or polling because it creates the
 * queue and the method cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Steamworks;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using BravoVel;
using BravoVel.Matchmaking;

public class CNetworkSteam : INetwork
{
	public int GameNetworkVersion;
	public bool IsBeta;

	/// <summary>
	/// Per component type, the methods tagged [PlagueRPC]; filled lazily by ProcessRPC the first
	/// time a type receives an RPC and cleared in OnTerminate.
	/// </summary>
	IDictionary<Type, HashSet<System.Reflection.MethodInfo>> rpcMethodCache;

	private int StatsVersion = 7;

	public delegate void OnGameVersionMismatch(bool isOlder);
	public delegate void           OnRPCReceive(RPCData rpcData);
	public delegate void              OnRPCSent(RPCData rpcData);

	public OnGameVersionMismatch onGameVersionMismatch = null;
    public delegate void OnUserStatsReceived(CSteamID forSteamUserID);
    /// <summary>
    /// Raised from UserStatsReceived once a connected player's Steam stats have been copied into
    /// their PlayerStats.
    /// </summary>
    public OnUserStatsReceived onUserStatsReceived = null;

	public event OnRPCSent onRPCSent = null;
	public event OnRPCReceive onRPCReceive = null;
    /// <summary>
    /// RPCs waiting for dispatch: SendRPC adds local deliveries and PollSteamNetwork adds received
    /// packets; the list is emptied at the end of every poll, processed or discarded.
    /// </summary>
    private List<RPCData> incomingRPCs;

    private GameObject pollObject; 
	private SteamLobbyHandler steamLobbyHandler;
    
	private Callback<UserStatsReceived_t> userStatsReceivedCallback;
	private Callback<UserStatsStored_t> userStatsStoredCallback;
	private Callback<P2PSessionRequest_t> p2pSessionRequestCallback;
	private Callback<P2PSessionConnectFail_t> p2pSessionConnectFailCallback;
	private Callback<GlobalStatsReceived_t> globalStatsReceivedCallback;

	/// <summary>
	/// Mirrors lobby ownership, set in OnLobbyDataUpdated; lobby create/enter handlers reset it to
	/// false until that update arrives.
	/// </summary>
	private bool isServer = false;
	private bool isOfflineGame = false;

	private int logBufferSize;
	private int totalDataSent;
	private float dataTime;

	public event Action<CNetworkManager.ENetworkState> onNetworkStateChanged;

	public SteamLobbyHandler LobbyHandler
	{
		get { return steamLobbyHandler; }
	}

	/// <summary>
	/// Parses playerID as a decimal 64-bit Steam ID; a non-numeric string, or an empty or null
	/// player list, gives null, as does an ID with no matching entry.
	/// </summary>
	public override IPlayerInfo GetPlayerInfo(string playerID)
	{
		CSteamID id = new CSteamID();
		if ( ulong.TryParse( playerID, out id.m_SteamID ) &&
			connectedPlayerInfos != null && connectedPlayerInfos.Count > 0)
		{
			return connectedPlayerInfos.Find( playerInfo => (((object)playerInfo as CPlayerInfoSteam).steamID == id) ) as CPlayerInfoSteam;
		}

		return null;
	}

	public override bool IsServer
	{
		// An offline game counts as server so that Server-targeted RPCs are queued locally instead
		// of being sent to a lobby owner that does not exist.
		get { return isServer || isOfflineGame; }
	}

    public override bool IsOfflineGame
	{
		get { return isOfflineGame; }
	}

	public override bool IsInternetAvailable
	{
		// True only while the Steam API is initialized and the user is logged on to Steam.
		get { return SteamManager.Initialized && SteamUser.BLoggedOn();}
	}

	public override CNetworkManager.ENetworkState NetworkState
	{
		get { return base.NetworkState; }
		set
		{
			// Equal values return early, so onNetworkStateChanged fires only on a real change of
			// state.
			if(value == NetworkState)
			{
				return;
			}

			base.NetworkState = value;

			if( onNetworkStateChanged != null )
			{
				onNetworkStateChanged(value);
			}
		}
	}

	public bool WasGameStartedBySteamLobbyInvite
	{
		get
		{
			// Looks for the exact token "+connect_lobby" anywhere in the command line; the lobby
			// ID that follows it is read by CheckForPreStartupLobyInvite.
			string[] args = Environment.GetCommandLineArgs();
			foreach(string arg in args)
			{
				if(arg == "+connect_lobby")
				{
					return true;
				}
			}

			return false;
		}
	}

	public override void OnInitialize()
	{
		// The cache and queue are created before the Steam check so polling and sending find them
		// even when Steam failed to initialize.
		rpcMethodCache = new Dictionary<Type, HashSet<System.Reflection.MethodInfo>>();

		incomingRPCs = new List<RPCData>();

		Debug.Log( "*******************************************SteamManager.Initialized:"  + SteamManager.Initialized);

		if(SteamManager.Initialized)
		{
			// Terminate is registered with SteamManager so Steam shutdown also unhooks this
			// object.
			SteamManager.AddCleanupCallback( new SteamManager.SteamManagerCleanup(Terminate) );

			// Each Callback is held in a field so OnTerminate can Unregister it; the handlers then
			// run when Steam dispatches the matching event.
			userStatsReceivedCallback = Callback<UserStatsReceived_t>.Create(UserStatsReceived);
			userStatsStoredCallback = Callback<UserStatsStored_t>.Create(UserStatsStored);
			p2pSessionRequestCallback = Callback<P2PSessionRequest_t>.Create(P2PSessionRequestCallback);
			p2pSessionConnectFailCallback = Callback<P2PSessionConnectFail_t>.Create(P2PSessionConnectFail);
			globalStatsReceivedCallback = Callback<GlobalStatsReceived_t>.Create(GlobalStatsReceived);

			// The local player is built only once; a later OnInitialize reuses the existing object
			// and does not re-request stats.
			if(localPlayerInfo == null)
			{
				CSteamID steamID = SteamUser.GetSteamID();
				localPlayerInfo = new CPlayerInfoSteam();
				localPlayerInfo.name = SteamFriends.GetPersonaName();
                ((CPlayerInfoSteam)localPlayerInfo).steamID = steamID;
                ((CPlayerInfoSteam)localPlayerInfo).countryCode = SteamUtils.GetIPCountry();
                // The avatar loads in a coroutine, so largeAvatar stays null for at least a frame
                // after this call.
                DownloadAvatarTexture(localPlayerInfo as CPlayerInfoSteam, true);

                MultiplayerRankings.instance.Init();
				// Results arrive asynchronously in UserStatsReceived, which fills the local
				// player's stats by matching its Steam ID in connectedPlayerInfos.
				SteamUserStats.RequestCurrentStats();

				// load the local global stats on startup
				SteamUserStats.RequestGlobalStats( 0 );
			}
            // Contains check keeps the local player from being listed twice when OnInitialize runs
            // again.
            if (!connectedPlayerInfos.Contains(localPlayerInfo))
            {
                connectedPlayerInfos.Add(localPlayerInfo);
            }

			// Unity's overloaded bool test: the poller object is created once and parented under
			// this component's GameObject.
			if(!pollObject)
			{
				pollObject = new GameObject("Steam Network Poller");
                pollObject.AddComponent<SteamNetworkPoller>();
                pollObject.transform.parent = base.gameObject.transform;
            }

			// A fresh handler each time; these subscriptions are removed in OnTerminate before the
			// handler is terminated.
			steamLobbyHandler = new SteamLobbyHandler();
			steamLobbyHandler.Initialize();
			steamLobbyHandler.onSteamLobbyDataUpdated += OnLobbyDataUpdated;
			steamLobbyHandler.onSteamLobbyCreated += OnSteamLobbyCreated;
			steamLobbyHandler.onSteamLobbyEntered += OnSteamLobbyEntered;
			steamLobbyHandler.onSteamLobbiesFound += OnSteamLobbiesFound;
			steamLobbyHandler.onSteamLobbyInvite += OnSteamLobbyInvite;
			steamLobbyHandler.onSteamLobbyConnectionError += OnSteamLobbyConnectionError;
		}
		else
		{
			Debug.LogError( "Unable to validate steam interface");
		}

		// Reached even when Steam could not be validated, so the state is always Idle after
		// initialize.
		NetworkState = CNetworkManager.ENetworkState.Idle;
	}

	public override void OnTerminate()
	{
		Debug.Log("CNetworkSteam.OnTerminate");

		// Unregisters each Steam callback that OnInitialize created; the null checks cover the
		// case where Steam never initialized.
		if(userStatsReceivedCallback != null)
		{
			userStatsReceivedCallback.Unregister();
		}

		if(userStatsStoredCallback != null)
		{
			userStatsStoredCallback.Unregister();
		}

		if(globalStatsReceivedCallback != null)
		{
			globalStatsReceivedCallback.Unregister();
		}

		if(p2pSessionRequestCallback != null)
		{
			p2pSessionRequestCallback.Unregister();
		}

		if(p2pSessionConnectFailCallback != null)
		{
			p2pSessionConnectFailCallback.Unregister();
		}

        if (rpcMethodCache != null)
        {
            rpcMethodCache.Clear();
        }

        if (incomingRPCs != null)
        {
            incomingRPCs.Clear();
        }

        // Closes the P2P session with every player except the local one; an exception for one
        // player is logged and the loop goes on to the rest.
        for (int i = 0; i < connectedPlayerInfos.Count; ++i)
        {
            if(connectedPlayerInfos[i] != LocalPlayerInfo)
            {
                try
                {
                    SteamNetworking.CloseP2PSessionWithUser((connectedPlayerInfos[i] as CPlayerInfoSteam).steamID);
                }
                catch (Exception e)
                {
                    Debug.LogError("Error closing p2p session:\n" + e);
                }
            }
        }

        //clear steam disconnect any clients in lobby that are in game.
        if (steamLobbyHandler != null)
        {
            // Handlers are detached before Terminate so lobby events raised during shutdown no
            // longer reach this object.
            steamLobbyHandler.onSteamLobbyDataUpdated -= OnLobbyDataUpdated;
            steamLobbyHandler.onSteamLobbyCreated -= OnSteamLobbyCreated;
            steamLobbyHandler.onSteamLobbyEntered -= OnSteamLobbyEntered;
            steamLobbyHandler.onSteamLobbiesFound -= OnSteamLobbiesFound;
            steamLobbyHandler.onSteamLobbyInvite -= OnSteamLobbyInvite;
            steamLobbyHandler.onSteamLobbyConnectionError -= OnSteamLobbyConnectionError;
            steamLobbyHandler.Terminate();
        }

        // Roles are reset before the state change so onNetworkStateChanged listeners see
        // consistent flags.
        isServer = false;
		isOfflineGame = false;

		NetworkState = CNetworkManager.ENetworkState.Idle;
	}

	/// <summary>
	/// Fills in a remote player's persona name and starts the avatar download; with
	/// requestUserStats the Steam stats are requested and arrive later in UserStatsReceived.
	/// </summary>
	private void LoadPlayerData( ref CPlayerInfoSteam steamPlayer, bool requestUserStats = false )
	{
		CSteamID steamID = steamPlayer.steamID;

		if(requestUserStats)
		{
			SteamUserStats.RequestUserStats(steamID);
		}

		steamPlayer.name = SteamFriends.GetFriendPersonaName( steamID );

		DownloadAvatarTexture( steamPlayer, true );
	}

	private void DownloadAvatarTexture( CPlayerInfoSteam steamPlayer, bool isLarge )
	{
		StartCoroutine( LoadAvatarTextureCo( steamPlayer, isLarge ) );
	}

	/// <summary>
	/// Clears the chosen avatar slot first, so readers see null for the whole time the image is
	/// loading.
	/// </summary>
	private IEnumerator LoadAvatarTextureCo( CPlayerInfoSteam steamPlayer, bool isLarge )
	{
		if(isLarge)
		{
			steamPlayer.largeAvatar = null;
		}
		else
		{
			steamPlayer.avatar = null;
		}

		int avatarHandle = -1;
		
		if(isLarge)
		{
			// Asks for the handle once per frame for as long as Steam returns -1; any other value,
			// including 0, ends the loop and GetImageSize then decides whether there is an image.
			while(avatarHandle == -1)
			{
				avatarHandle = SteamFriends.GetLargeFriendAvatar( steamPlayer.steamID );
				yield return null;
			}
		}
		else
		{
			while(avatarHandle == -1)
			{
				avatarHandle = SteamFriends.GetSmallFriendAvatar( steamPlayer.steamID );
				yield return null;
			}
		}

		Texture2D avatarTex = null;

		uint width, height;
		// The buffer holds 4 bytes per pixel (RGBA); a 64 by 64 image needs 4 * 64 * 64 = 16,384
		// bytes.
		if(SteamUtils.GetImageSize(avatarHandle, out width, out height))
		{
			// Allocate for the RGBA buffer
			byte[] buffer = new byte[4 * (int)width * (int)height];
			bool loaded = false;
			float startTime = Time.time;
			// Retries reading the pixels once per frame for up to 10 seconds of game time; if no
			// read succeeds the texture stays null.
			while(!loaded && Time.time < startTime + 10f)
			{
				if(SteamUtils.GetImageRGBA(avatarHandle, buffer, buffer.Length))
				{

					// Pixel i takes the four bytes starting at index 4 * i in r, g, b, a order, so
					// pixel 2 reads bytes 8 to 11.
					Color32[] colors = new Color32[width*height];
					
					for (int i = 0; i < colors.Length ; ++i)
					{
						int j = i*4;
						colors[i].r = buffer[j++];
						colors[i].g = buffer[j++];
						colors[i].b = buffer[j++];
						colors[i].a = buffer[j++];
					}

					avatarTex = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
					avatarTex.SetPixels32(colors);
					avatarTex.Apply();
					loaded = true;
				}
				yield return null;
			}
			buffer = null;
		}

		// Runs whether or not loading worked, so the slot ends up null when the size was unknown
		// or the read timed out.
		if(isLarge)
		{
			steamPlayer.largeAvatar = avatarTex;
		}
		else
		{
			steamPlayer.avatar = avatarTex;
		}
	}

	public override void SaveLocalPlayerData()
	{		
		// Each public field of PlayerStats is written as the Steam stat of the same name; only int
		// and float fields are sent, other types are logged and skipped.
		System.Reflection.FieldInfo[] fields = typeof(PlayerStats).GetFields();
		foreach(System.Reflection.FieldInfo f in fields)
		{
			if(f.FieldType == typeof(int))
			{
				SteamUserStats.SetStat( f.Name, (int)f.GetValue( localPlayerInfo.playerStats ));
			}
			else if(f.FieldType == typeof(float))
			{
				SteamUserStats.SetStat( f.Name, (float)f.GetValue( localPlayerInfo.playerStats ));
			}
			else
			{
				Debug.LogError("Unsupported field type: " + f.FieldType);
			}
		}

		// Uploads the values set above; success or failure is reported later through
		// UserStatsStored.
		SteamUserStats.StoreStats();
	}

    /// <summary>
    /// Handles a game launched from a Steam invite: the argument after "+connect_lobby" is parsed
    /// as the lobby ID, and only the first such token is used; if it does not parse, nothing else
    /// happens.
    /// </summary>
    public void CheckForPreStartupLobyInvite()
    {
		string[] args = Environment.GetCommandLineArgs();
		// Needs a CMainStartSubScreen in the loaded scene to reach the main menu screen.
		IGameScreen mainMenuScreen = FindObjectOfType<CMainStartSubScreen>().gameScreen;
		for(int i = 0; i < args.Length; ++i)
		{
			string arg = args[i];
			if(arg == "+connect_lobby")
			{
				ulong lobbyId = 0;
                if (ulong.TryParse(args[i + 1], out lobbyId))
                {
                    CSteamID lobby = new CSteamID(lobbyId);
                    Analytics.Event("MP Invited Game", "Offline", true);
                    Analytics.Event("Start Multiplayer", true);
                    CGameManager.gameType = IGame.GameType.Classic;
                    CUIManager.instance.SaveBreadcrumbCurrent();
                    mainMenuScreen.HideSubScreen("Start");
                    CUIManager.instance.SetSubScreen( mainMenuScreen.GetSubScreen("MultiplayerLobby") );
                    LobbyHandler.EnterLobby(lobby);
                }
                break;
			}
		}
    }
 
    void GlobalStatsReceived(GlobalStatsReceived_t globalStats)
    {
		Debug.Log("GLOBAL STATS RECEIVED CALLBACK");
		// Only results for this app with an OK result are used; the three global bubble totals are
		// read and just logged.
		if(globalStats.m_nGameID == (ulong)SteamUtils.GetAppID().m_AppId  &&
			globalStats.m_eResult == EResult.k_EResultOK)
		{
			Debug.Log("global stats receivd for :" + globalStats.m_nGameID);
			double coopBubbles, vsBubbles, singlePlayerBubbles;
			bool success;

			success = SteamUserStats.GetGlobalStat("MP_Coop_Lifetime_Bubbles_Popped", out coopBubbles);
			Debug.Log("COOP GLOBAL BUBBLES: " + coopBubbles);

			success = SteamUserStats.GetGlobalStat("MP_VS_Lifetime_Bubbles_Popped", out vsBubbles);
			Debug.Log("VS GLOBAL BUBBLES: " + vsBubbles);

			success = SteamUserStats.GetGlobalStat("SP_Lifetime_Bubbles_Popped", out singlePlayerBubbles);
			Debug.Log("SP GLOBAL BUBBLES: " + singlePlayerBubbles);
        }
    }

	/// <summary>
	/// Copies a player's Steam stats into their PlayerStats, field by field by name; results for
	/// other apps or failed requests are only logged.
	/// </summary>
	void UserStatsReceived(UserStatsReceived_t userStats)
	{
		Debug.Log("USER STATS RECEIVED CALLBACK");
		if(userStats.m_nGameID == (ulong)SteamUtils.GetAppID().m_AppId &&
			userStats.m_eResult == EResult.k_EResultOK)
		{
			Debug.Log("User stats received for :" + userStats.m_steamIDUser);
			// The stats are applied only to a player already in connectedPlayerInfos; an unknown
			// ID falls to the else branch, which logs every known ID.
			IPlayerInfo player = connectedPlayerInfos.Find( a => (((object)a as CPlayerInfoSteam).steamID == userStats.m_steamIDUser) );
			if(player != null)
			{
				System.Reflection.FieldInfo[] fields = typeof(PlayerStats).GetFields();
				foreach(System.Reflection.FieldInfo f in fields)
				{
					if(f.FieldType == typeof(int))
					{
						int val;
						if(SteamUserStats.GetUserStat( userStats.m_steamIDUser, f.Name, out val ))
						{
							// MP_Rating gets extra error logging both for a zero value and for a
							// failed read; other int fields that fail are skipped silently.
							if(val == 0 && f.Name == "MP_Rating")
							{
								Debug.LogError("******* STEAM RETURNED A 0 VALUE FOR MP_RATING FOR " + userStats.m_steamIDUser + " ********");
							}
							f.SetValue( player.playerStats, val );
						}
						else if(f.Name == "MP_Rating")
						{
							Debug.LogError("******* FAILED TO READ MP_RATING FOR " + userStats.m_steamIDUser + " ********");
						}
					}
					else if(f.FieldType == typeof(float))
					{
						float val;
						if(SteamUserStats.GetUserStat( userStats.m_steamIDUser, f.Name, out val ))
						{
							f.SetValue( player.playerStats, val );
						}
						else
						{
							Debug.LogWarning("Failed to read " + f.Name);
						}
					}
					else
					{
						Debug.LogWarning("Unsupported field type: " + f.FieldType);
					}
				}

				if(player.playerStats.MP_Rating == 0)
				{
					Debug.LogError("******* LOADED PLAYER STATS BUT ZERO MP_RATING FOR " + userStats.m_steamIDUser + " ********");
				}

				// Marked loaded even when some fields failed to read, so the RPC handlers below
				// will not overwrite these stats with the serialized block.
				player.statsLoaded = true;
				if( onUserStatsReceived != null )
				{
					onUserStatsReceived( userStats.m_steamIDUser );
				}
			}
			else
			{
				Debug.LogError("Received stats for unknown steam ID: " + userStats.m_steamIDUser);
				for(int i = 0; i < connectedPlayerInfos.Count; ++i)
				{
					Debug.LogError("Player "+i+" ID: " + (connectedPlayerInfos[i] as CPlayerInfoSteam).steamID);
				}
			}
		}
		else
		{
			Debug.Log("*******Failed to download user stats, ID: " + userStats.m_steamIDUser + ", Result: " + userStats.m_eResult + " game ID: "+ userStats.m_nGameID);
		}
	}

	void UserStatsStored(UserStatsStored_t value)
	{
		// Only stores for this app are reported; other app IDs are ignored.
		if(value.m_nGameID == (ulong)SteamUtils.GetAppID().m_AppId  )
		{
			if(value.m_eResult == EResult.k_EResultOK)
			{
				Debug.Log("Successfully saved stats to the server.");
			}
			else
			{
				Debug.LogWarning("Failed to save stats to the server.");
			}
		}
	}

	/// <summary>
	/// Only the host acts: it sends RPCConnectGameSession to everyone else with its Steam ID as
	/// text and its serialized public stats, and the true flag selects the reliable unbuffered
	/// send.
	/// </summary>
	public override void ConnectGameSession()
    {
        MultiplayerLobbyScreen.instance.LobbyDebug("CNetworkSteam.ConnectGameSession - IsServer:" + IsServer);
        if (IsServer)
        {
			Debug.Log( Time.realtimeSinceStartup + " SEND CONNECT RPC");

            // send the rpc so all clients will communicate to us and load our stats        
            CPlayerInfoSteam info = localPlayerInfo as CPlayerInfoSteam;
            networkView.RPC( NetworkChannel.Game, "RPCConnectGameSession", RPCTarget.Others, true, info.steamID.ToString(), info.playerStats.SerializePublicStats());
		}
    }
    
    public void P2PSessionConnectFail( P2PSessionConnectFail_t fail)
    {
        // A timeout gets a longer message; other error codes are logged by value.
        EP2PSessionError error = (EP2PSessionError)fail.m_eP2PSessionError;
		if(error == EP2PSessionError.k_EP2PSessionErrorTimeout)
		{
			Debug.LogError("P2P session connection failure to " + fail.m_steamIDRemote +" error: The remote user isn't responding. This could be because no physical connection could be made, or the remote end isn't calling AcceptP2PSessionWithUser. " + NetworkState);
		}
		else
		{
			Debug.LogError("P2P session connection failure to " + fail.m_steamIDRemote +" error: " + fail.m_eP2PSessionError );
		}

		MultiplayerGame game = CGameManager.game as MultiplayerGame;
        // In a running game a failed session ends the match with LOST_CONNECTION; otherwise a chat
        // line is added if a game object exists.
        if(NetworkState == CNetworkManager.ENetworkState.InGame)
        {
			game.EndGame(IGame.EndGameReason.LOST_CONNECTION);
        }
        else
		{
			if(CGameManager.game != null)
			{
				CGameManager.game.AddChatMessage(null, "Connection has been lost");
			}
		}
    }

    public void P2PSessionRequestCallback( P2PSessionRequest_t request )
    {
        Debug.Log("REQUEST CALLBACK: " + request.m_steamIDRemote);
        
        // Sessions are accepted only from players already in connectedPlayerInfos or members of
        // the current lobby; any other request is logged and left unaccepted.
        if (connectedPlayerInfos.Find(a => (a as CPlayerInfoSteam).steamID == request.m_steamIDRemote) != null)
        {
		    SteamNetworking.AcceptP2PSessionWithUser(request.m_steamIDRemote);
		}
		else if( LobbyHandler.IsUserInLobby(request.m_steamIDRemote) )
		{
			SteamNetworking.AcceptP2PSessionWithUser(request.m_steamIDRemote);
		}
		else
		{
			Debug.LogError("P2P request from user not in lobby: " + request.m_steamIDRemote);
		}
	}

	/// <summary>
	/// Runs on each client when the host starts the session: the client answers with
	/// RPCGameSessionConnected to All, so every peer and the client itself get its stats and move
	/// to InGame, then it applies the host's stats if Steam has not supplied them.
	/// </summary>
	[PlagueRPC]
    private void RPCConnectGameSession(string hostID, string statBlock)
    {
		MultiplayerLobbyScreen.instance.LobbyDebug ( Time.realtimeSinceStartup + " RPCConnectGameSession - from:" + (localPlayerInfo as CPlayerInfoSteam).steamID.ToString() );

        Debug.Log(Time.realtimeSinceStartup + " RPC CONNECT GAME SESSION: " );
        CPlayerInfoSteam info = localPlayerInfo as CPlayerInfoSteam;
        networkView.RPC(NetworkChannel.Game, "RPCGameSessionConnected", RPCTarget.All, info.steamID.ToString(), info.playerStats.SerializePublicStats());

        // load host stats if we dont have them as a friend
        for ( int i = 0; i < connectedPlayerInfos.Count; ++i )
        {
            if(connectedPlayerInfos[i] != LocalPlayerInfo)
            {
                CPlayerInfoSteam playerInfo = connectedPlayerInfos[i] as CPlayerInfoSteam;
				// Host stats come from the block only once, and only when statsLoaded is still
				// false, so stats already read from Steam are kept.
				if(playerInfo.steamID.ToString() == hostID && !playerInfo.statsLoaded)
				{				
					playerInfo.statsLoaded = true;
					playerInfo.playerStats.DeserializePublicStats(statBlock);
					Debug.Log("*******SETTING STATS for HOST NON-FRIEND " + playerInfo.steamID );
					Debug.Log("RATING: " + playerInfo.playerStats.MP_Rating);
				}
            }
        }
    }

    /// <summary>
    /// Received by every peer, the sender included through the local queue; the sender's stats
    /// block is applied unless stats are already loaded, and the state becomes InGame.
    /// </summary>
    [PlagueRPC]
    private void RPCGameSessionConnected(string playerID, string statBlock)
    {   
        MultiplayerLobbyScreen.instance.LobbyDebug ( Time.realtimeSinceStartup + " RPCGameSessionConnected("+playerID+")" );

        Debug.Log(Time.realtimeSinceStartup + " SESSION CONNECTED: " + playerID); 

        //io load stats of anoyone we dont have stats for
        for ( int i = 0; i < connectedPlayerInfos.Count; ++i )
        {
            if(connectedPlayerInfos[i] != LocalPlayerInfo)
            {
                CPlayerInfoSteam playerInfo = connectedPlayerInfos[i] as CPlayerInfoSteam;
				if(playerInfo.steamID.ToString() == playerID && !playerInfo.statsLoaded)
				{				
					playerInfo.statsLoaded = true;
					playerInfo.playerStats.DeserializePublicStats(statBlock);
					Debug.Log("*******SETTING STATS for NON-FRIEND " + playerInfo.steamID );

					Debug.Log("RATING: " + playerInfo.playerStats.MP_Rating);
				}
            }
        }

		NetworkState = CNetworkManager.ENetworkState.InGame;
    }


    /// <summary>
    /// Both modes are reliable; flush sends at once, otherwise Steam may buffer and group small
    /// packets before sending.
    /// </summary>
    EP2PSend SendType(bool flush)
    {
        if (flush)
        {
            return EP2PSend.k_EP2PSendReliable;
        }

        return EP2PSend.k_EP2PSendReliableWithBuffering;
    }

	/// <summary>
	/// Called on every remote send with the packet size and flush flag; its body is empty.
	/// </summary>
	private void LogRPCSend(RPCData rpcData, int packet, bool flush)
	{
		// Do nothing.
	}

	/// <summary>
	/// Routes an RPC: local deliveries go into incomingRPCs and wait for the next PollSteamNetwork,
	/// remote ones are serialized and sent as P2P packets on the RPC's channel.
	/// </summary>
	public override void SendRPC(RPCData rpcData, IPlayerInfo targetPlayerInfo = null, bool flush = false)
	{
		// Offline, only RPCs aimed at the local player or at the Server are queued; any other RPC
		// is not delivered.
		if(isOfflineGame)
		{
			//need to expand server rpcs
			if(targetPlayerInfo != null && targetPlayerInfo == LocalPlayerInfo)
			{
				incomingRPCs.Add( rpcData );
			}
			else if(rpcData.target == RPCTarget.Server)
			{
				RPCData.ExpandMethodParameters( ref rpcData, this );
				incomingRPCs.Add( rpcData );
			}
		}
		else if(targetPlayerInfo != null)
		{
			// A target that is the local player is queued as is, without serializing.
			if( targetPlayerInfo as CPlayerInfoSteam == localPlayerInfo as CPlayerInfoSteam )
			{
				incomingRPCs.Add(rpcData);
			}
			else
			{
				// Remote sends are trimmed before Serialize, while every locally queued RPC that
				// did not come straight from a caller goes through ExpandMethodParameters first.
				RPCData.TrimMethodParameters( ref rpcData );
                
				byte[] buffer = rpcData.Serialize();

				CSteamID steamID = (targetPlayerInfo as CPlayerInfoSteam).steamID;
				LogRPCSend( rpcData, buffer.Length, flush );
				SteamNetworking.SendP2PPacket( steamID, buffer, (uint)buffer.Length, SendType(flush), (int)rpcData.channel );
			}
		}
		else
		{
			if( rpcData.target == RPCTarget.Server )
			{
				if(IsServer)
				{
					RPCData.ExpandMethodParameters( ref rpcData, this );
					incomingRPCs.Add( rpcData );
				}
				else
				{
					RPCData.TrimMethodParameters( ref rpcData );

					byte[] buffer = rpcData.Serialize();
					// A client sends Server RPCs to the owner of the current Steam lobby, which is
					// the host.
					CSteamID steamID = SteamMatchmaking.GetLobbyOwner( steamLobbyHandler.CurrentLobbyID );

					LogRPCSend( rpcData, buffer.Length, flush );

					SteamNetworking.SendP2PPacket( steamID, buffer, (uint)buffer.Length, SendType(flush), (int)rpcData.channel );
				}
			}
			else
			{
				RPCData.TrimMethodParameters( ref rpcData );

				// The buffer is serialized once and the same bytes go to every connected player
				// except the local one.
				byte[] buffer = rpcData.Serialize();
				for(int i = 0; i < connectedPlayerInfos.Count; ++i)
				{
					CPlayerInfoSteam playerInfo = connectedPlayerInfos[i] as CPlayerInfoSteam;
					if( playerInfo != localPlayerInfo as CPlayerInfoSteam )
					{
						LogRPCSend( rpcData, buffer.Length, flush );

						SteamNetworking.SendP2PPacket( playerInfo.steamID, buffer, (uint)buffer.Length, SendType(flush), (int)rpcData.channel );
					}
				}

				// All also runs locally through the queue; Others is not kept, so its RPCData is
				// recycled here.
				if(rpcData.target == RPCTarget.All)
				{
					RPCData.ExpandMethodParameters( ref rpcData, this );
					incomingRPCs.Add( rpcData );
				}
				else
				{
					rpcData.Recycle();
				}
			}
		}

		if( onRPCSent != null )
		{
			onRPCSent( rpcData );
		}
	}

    /// <summary>
    /// Reads every waiting packet on the channel, each into a buffer of exactly its reported size;
    /// packets from senders that are neither players nor lobby members are dropped with a warning.
    /// </summary>
    public void PollSteamNetwork(NetworkChannel channel)
    {
        bool hasMoreData = true;
		while(hasMoreData)
        {
            uint cbMsgSize = 0;
            if(SteamNetworking.IsP2PPacketAvailable( out cbMsgSize, (int)channel ) && cbMsgSize > 0)
            {
				byte[] buffer = new byte[cbMsgSize];
                CSteamID steamIDRemote;
                uint cbMsgRead = 0;
				if(SteamNetworking.ReadP2PPacket( buffer, cbMsgSize, out cbMsgRead, out steamIDRemote, (int)channel))
				{
					if(IsKnownPeer( steamIDRemote ))
					{
						RPCData rpcData = RPCData.Unserialize( buffer );

						RPCData.ExpandMethodParameters( ref rpcData, this );
						incomingRPCs.Add( rpcData );
					}
					else
					{
						Debug.LogWarning("Ignored P2P packet from user not in lobby: " + steamIDRemote);
					}
				}
			}
			else
			{
				hasMoreData = false;
			}
		}
		// The queue is dispatched on any channel above 0, or on channel 0 when not joining a
		// lobby; channel 0 while JoiningLobby discards everything queued, local RPCs included.
		if ((int)channel > 0 || NetworkState != CNetworkManager.ENetworkState.JoiningLobby)
		{
			// Count is re-read on each pass, so RPCs that handlers queue during dispatch are also
			// run in this same poll before the Clear below.
			for(int i = 0; i < incomingRPCs.Count; ++i)
			{
				RPCData rpcData = incomingRPCs[i];

				ProcessRPC( rpcData );
				rpcData.Recycle();
			}
		}
		else if(incomingRPCs.Count > 0)
		{
			foreach(RPCData rpc in incomingRPCs)
			{
				rpc.Recycle();
			}

			Debug.LogWarning("Received and ignored "+incomingRPCs.Count+" RPC calls due to not being connected.");
		}

		incomingRPCs.Clear();
	}

	/// <summary>
	/// A peer is known if it is in connectedPlayerInfos or, with a lobby handler present, a member
	/// of the current lobby.
	/// </summary>
	private bool IsKnownPeer( CSteamID steamID )
	{
		if (connectedPlayerInfos.Find(a => (a as CPlayerInfoSteam).steamID == steamID) != null)
		{
			return true;
		}

		return steamLobbyHandler != null && steamLobbyHandler.IsUserInLobby(steamID);
	}

	private void ProcessRPC( RPCData rpcData )
	{
		if(rpcData == null) return;

		// RPCs are addressed by view ID; an unknown view is logged and the RPC is not run.
		INetworkView networkView = CNetworkManager.network.FindNetworkView( rpcData.viewID );

		if(!networkView)
		{
            Debug.LogError( "NetworkView not found for id: " + rpcData.viewID );
			return;
		}

		// Records the runtime type of each argument; a null argument gets a null type, which the
		// matching below accepts for any parameter.
		Type[] types = Type.EmptyTypes;
		if(rpcData.parameters.Length > 0)
		{
			types = new Type[ rpcData.parameters.Length ];

			for(int i = 0; i < rpcData.parameters.Length; ++i)
			{
				types[i] = rpcData.parameters[i] == null ? null : rpcData.parameters[i].GetType();
			}
		}

		MonoBehaviour[] components = networkView.GetComponents<MonoBehaviour>();

		bool rpcCalled = false;
        bool foundRPCTag = false;

		for(int nc = 0, ncl = components.Length; nc < ncl; ++nc)
		{
			MonoBehaviour component = components[nc];
			Type type = component.GetType();

			HashSet< System.Reflection.MethodInfo > methods;
			// First time a component type is seen, all its instance methods, public and
			// non-public, are scanned once for the PlagueRPC attribute and the result is kept for
			// later calls.
			if(!rpcMethodCache.ContainsKey( type ))
			{
				methods = new HashSet<System.Reflection.MethodInfo>();

				System.Reflection.MethodInfo[] memberMethods = type.GetMethods( System.Reflection.BindingFlags.Instance |
																				System.Reflection.BindingFlags.Public |
																				System.Reflection.BindingFlags.NonPublic );
				for(int i = 0; i < memberMethods.Length; ++i)
				{
					if( memberMethods[i].IsDefined( typeof (PlagueRPC), false ))
					{
						methods.Add( memberMethods[i] );
					}
				}

				rpcMethodCache[ type ] = methods;
			}
			else
			{
				methods = rpcMethodCache[ type ];
			}
        
			// Every [PlagueRPC] method with the RPC's name and argument count is tried on every
			// component of the view, so more than one method can run for one RPC.
			foreach(System.Reflection.MethodInfo method in methods )
			{
				if(method.Name == rpcData.method)
				{
                    foundRPCTag = true;
					System.Reflection.ParameterInfo[] paramInfo = method.GetParameters();
					if(paramInfo.Length == rpcData.parameters.Length)
					{
						bool found = true;
						bool paramIsArray = false;
						for(int i = 0; i < paramInfo.Length; ++i)
						{
							if(types[i] != null)
							{
								// A parameter matches when its type equals or is assignable from
								// the argument type; otherwise a numeric widening (int, long or
								// float to double, int to float, int to long) or an array argument
								// for an array parameter is allowed.
								if(paramInfo[i].ParameterType != types[i] && !paramInfo[i].ParameterType.IsAssignableFrom( types[i] ))
								{
									//http://msdn.microsoft.com/en-us/library/ms173105.aspx
									bool easyCast = (paramInfo[i].ParameterType == typeof(double) && (types[i] == typeof(float) || types[i] == typeof(int) || types[i] == typeof(long)) )
										|| (paramInfo[i].ParameterType == typeof(float) && types[i] == typeof(int) )
										|| (paramInfo[i].ParameterType == typeof(long) && types[i] == typeof(int) );

									if(paramInfo[i].ParameterType.IsArray && types[i].IsArray )
									{
										paramIsArray = true;
									}

									if( easyCast || paramIsArray )
									{
										break;
									}

									found = false;
									Debug.Log("COULDNT MATCH ON FIELD: " + paramInfo[i].Name + " parameter type: " + paramInfo[i].ParameterType + " arg: " + types[i] );
									break;
								}
							}
						}

						if(found)
						{
							try
							{
								// Array arguments are rebuilt as typed arrays: each element of the
								// object[] is converted with Convert.ChangeType, so object[] {1,
								// 2} for an int[] parameter becomes a new int[2]; object[]
								// parameters are passed unchanged.
								if( paramIsArray )
								{
									for(int i = 0; i < paramInfo.Length; ++i)
									{
										if(paramInfo[i].ParameterType.IsArray && types[i].IsArray)
										{
											Type elementType = paramInfo[i].ParameterType.GetElementType();
											if( elementType != typeof(object) )
											{
												object[] elements = (object[])rpcData.parameters[i];
												Array array = Array.CreateInstance( elementType, elements.Length );
												for(int j = 0; j < elements.Length; ++j)
												{
													array.SetValue(Convert.ChangeType( elements[j], elementType), j);
												}

												rpcData.parameters[i] = array;
											}
										}
									}
								}
								// Set before Invoke, so a method that throws still counts as
								// called and is reported only by the catch below.
								rpcCalled = true;
								method.Invoke( component, rpcData.parameters );
							}
							catch(Exception e)
							{
								Debug.LogError("Error calling: " + rpcData.ToString() + " (on " + networkView.name + ")\n" + e );
							}
						}
					}
				}
			}
        }   
		// The error tells apart a name that was never found from a name that was found with
		// parameters that did not match.
		if(rpcCalled == false)
		{
            if (foundRPCTag == true)
            {
                Debug.LogError("Unable to match [PlagueRPC] call " + rpcData.ToString() + " (on " + networkView.name + ") - Method found but parameters do not match");
            }
            else
            {
                Debug.LogError("No [PlagueRPC] receiver found for " + rpcData.ToString() + " (on " + networkView.name + ") - no Method found with that name");
            }
		}
	}

	public override void SetIsOfflineGame( bool offline )
	{
		isOfflineGame = offline;
	}

#pragma warning disable
	/// <summary>
	/// Parallel lists: the same index pairs an invited lobby with its inviter; entries are added in
	/// OnSteamLobbyInvite and removed together in OnLobbyDataUpdated.
	/// </summary>
	private List<CSteamID> inviteLobbyIDs = new List<CSteamID>();
	private List<CSteamID> inviteUserIDs = new List<CSteamID>();

	private void OnSteamLobbyCreated(CSteamID steamLobbyID)
	{
		Debug.Log("Created lobby : " + steamLobbyID);
		// Creating a lobby does not set the host role here; isServer is set from
		// LobbyHandler.IsOwner on the next lobby data update.
		isServer = false;
		isOfflineGame = false;
		NetworkState = CNetworkManager.ENetworkState.InLobby;
	}
	
	private void OnSteamLobbyEntered(CSteamID joinedSteamLobbyID, bool isLocked, uint chatPermissions)
	{
		Debug.Log("Entered lobby : " + joinedSteamLobbyID);
		isServer = false;
		isOfflineGame = false;
		NetworkState = CNetworkManager.ENetworkState.InLobby;
	}
	
	private void OnSteamLobbiesFound (IList<CSteamID> lobbies)
	{
		Debug.Log(lobbies.Count + " lobbies found");
	}

	/// <summary>
	/// Invites arriving while a join dialog is up are dropped; otherwise the invite is stored and
	/// lobby data requested, and the prompt is shown once that data arrives in OnLobbyDataUpdated.
	/// </summary>
	private void OnSteamLobbyInvite (CSteamID InviterSteamID, CSteamID toSteamLobbyID)
	{
		if( joinDialogueShowing)
		{
			// cant handle a second invite until we cleanup this flow
			return;
		}
		Debug.Log("Lobby invite received from "+InviterSteamID+" to lobby: "+toSteamLobbyID );
		inviteLobbyIDs.Add( toSteamLobbyID );
		inviteUserIDs.Add( InviterSteamID );
		SteamMatchmaking.RequestLobbyData(toSteamLobbyID);
	}

	/// <summary>
	/// Only on the title screen does a lobby connection error reset the main menu and report it;
	/// elsewhere it is ignored here.
	/// </summary>
	private void OnSteamLobbyConnectionError()
	{
		// Are we still on the title screen?
		if( CUIManager.instance.GetCurrentScreen() == CUIManager.instance.initialScreen )
		{
			Analytics.Event("MP Connection Failure", true);
			IGameScreen screen = CUIManager.instance.GetScreen("MainMenuScreen");
			screen.HideAllSubScreens();
			screen.ShowInitialSubScreen();
			(screen as CMainMenuScreen).OnNetworkConnectionError();
		}
	}

#pragma warning restore

    /// <summary>
    /// True from showing an invite or join warning until it is confirmed or cancelled; while true,
    /// new invites are ignored.
    /// </summary>
    private bool joinDialogueShowing = false;
    private CConfirmOverlay inviteDialogue;
    /// <summary>
    /// Lobby chosen through an accepted invite prompt; set only when the lobby's game version
    /// matched.
    /// </summary>
    private CSteamID lobbyId;

	/// <summary>
	/// On the title screen it goes straight to the multiplayer lobby with the invite's game type;
	/// in a running game it first asks whether to leave, Yes leading to JoinWhenInSingleplayer and
	/// No to CancelJoinLobby; with neither, only the overlays are hidden.
	/// </summary>
	private void ConfirmJoinLobby (IGame.GameType gameType)
	{
		Debug.Log ("ConfirmJoinLobby");
		joinDialogueShowing = false;
		CUIManager.instance.HideAllOverlays();

		// Are we still on the title screen?
		if (CUIManager.instance.GetCurrentScreen () == CUIManager.instance.initialScreen) {
			Analytics.Event ("MP Invited Game", "Menu", true);
			Analytics.Event ("Start Multiplayer", true);
			CUIManager.instance.ClearHistory ();
			IGameScreen mainMenuScreen = CUIManager.instance.GetScreen ("MainMenuScreen");
			CUIManager.instance.SaveBreadcrumbCurrent ();
			mainMenuScreen.HideAllSubScreens ();
			MultiplayerLobbyScreen lobby = CUIManager.instance.GetCurrentScreen ().GetSubScreen ("MultiplayerLobby") as MultiplayerLobbyScreen;
			lobby.SetGameType (gameType);
			CUIManager.instance.SetSubScreen (lobby);
			LobbyHandler.EnterLobby (lobbyId);
		} else {
			// We're in a scene and accepted an invite
			if( CGameManager.game != null )
			{
				joinDialogueShowing = true;

                inviteDialogue = CUIManager.instance.standardConfirmOverlay;
                inviteDialogue.ShowLocalised(
                "IG_No_Save_Game_Warning_Title",
                "IG_No_Save_Game_Warning_Text",
                "Yes",
                "No",
                () =>
                {
                    JoinWhenInSingleplayer();
                },
                () =>
                {
                    CancelJoinLobby();
                },
                null,
                null,
                true,
                false,
                false);

            }
        }
	}

    /// <summary>
    /// Drops the current game, rebuilds the screens and sets the history to the main menu page with
    /// the multiplayer lobby active, so backing out of the lobby returns to the main menu; then it
    /// enters the saved lobbyId as a Classic game.
    /// </summary>
    private void JoinWhenInSingleplayer()
    {
        joinDialogueShowing = false;
        CGameManager.ClearGame();
        CUIManager.instance.SetupScreens();
        DynamicMusic.instance.FadeOut();
        IGameScreen mainMenuScreen = CUIManager.instance.GetScreen("MainMenuScreen");
        CUIManager.instance.ClearHistory();
        List<IGameSubScreen> breadcrumbs = new List<IGameSubScreen>();
        breadcrumbs.Add(mainMenuScreen.GetSubScreen("Main_Sub_Main"));
        CUIManager.instance.SaveBreadcrumb(mainMenuScreen, breadcrumbs);
        breadcrumbs.Clear();
        breadcrumbs.Add(mainMenuScreen.GetSubScreen("MultiplayerLobby"));
        CUIManager.instance.SetActiveScreen(mainMenuScreen, 00f, 0f, breadcrumbs, false);
        CGameManager.gameType = IGame.GameType.Classic;
        LobbyHandler.EnterLobby(lobbyId);

        Analytics.Event("MP Invited Game", "SinglePlayer", true);
        Analytics.Event("Start Multiplayer", true);
    }

    private void CancelJoinLobby ()
	{
		Debug.Log ("CancelJoinLobby");
		joinDialogueShowing = false;
        // Relies on inviteDialogue having been set by the prompt that led here.
        inviteDialogue.Hide();
    }

	/// <summary>
	/// On each lobby data update, a pending invite for that lobby is turned into a prompt first;
	/// otherwise the player list is synced with the lobby members.
	/// </summary>
	private void OnLobbyDataUpdated(CSteamID lobbyID, CSteamID playerID)
	{
		for(int i = 0; i < inviteLobbyIDs.Count; ++i)
		{
			// this is one of our recently received invitations
			if(inviteLobbyIDs[i] == lobbyID)
			{
				GameParameters lobbyParams = LobbyHandler.GetLobbyParameters(lobbyID);

                joinDialogueShowing = true;

                inviteDialogue = CUIManager.instance.standardConfirmOverlay;
                // A game version different from GameNetworkVersion gets an OK-only error naming
                // the inviter, and lobbyId is left unchanged so the invite cannot be joined.
                if ( lobbyParams.multiplayerGameVersion != GameNetworkVersion )
    			{
                    inviteDialogue.ShowLocalised(
							"FE_Multiplayer_PopUp_Friend_Invite_Title",
							"FE_Multiplayer_PopUp_Update_Error_Text",
							"OK",
							null,
							() =>
							{ CancelJoinLobby(); }, null, null,
							new Dictionary<string, string> { { "u", SteamFriends.GetFriendPersonaName(inviteUserIDs[i]) } }, 
							false, false, false);
				}
				else
				{
                    string key1 = "MP_PopUp_Lobby_Invite_Title";
                    string key2 = "MP_PopUp_Lobby_Invite_Text";
                    if (lobbyParams.gameType == IGame.GameType.CoopMP)
                    {
                        key1 = "MP_Coop_PopUp_Lobby_Invite_Title";
                        key2 = "MP_Coop_PopUp_Lobby_Invite_Text";
					}

                    // In this dialog the first button is No, wired to cancel, and the second is
                    // Yes, wired to ConfirmJoinLobby with the lobby's game type.
                    inviteDialogue.ShowLocalised(
						key1,
						key2,
						"No",
						"Yes",
						() =>
						{ CancelJoinLobby(); },
						() =>
						{ ConfirmJoinLobby(lobbyParams.gameType); }, null,
						new Dictionary<string, string> { { "u", SteamFriends.GetFriendPersonaName(inviteUserIDs[i]) } }, 
						false, false, false);
					
                    lobbyId = lobbyID;
				}

				// Only the first matching invite is handled and removed; the early return skips
				// the member sync below for this update.
				inviteLobbyIDs.RemoveAt(i);
				inviteUserIDs.RemoveAt(i);
				return;
			}
		}

		// the connected players may have changed if we are updating a lobby we just joined
		for(int i = 0; i < LobbyHandler.ConnectedLobbyMembers.Count; ++i)
		{
			CSteamID steamID = LobbyHandler.ConnectedLobbyMembers[i];
            // Adds each lobby member not yet known, loading its name and avatar and requesting its
            // Steam stats; the local player is never re-added here.
            if (steamID != (localPlayerInfo as CPlayerInfoSteam).steamID)
            {
                CPlayerInfoSteam playerInfo = connectedPlayerInfos.Find(playerInfoIt => (playerInfoIt as CPlayerInfoSteam).steamID == steamID) as CPlayerInfoSteam;
                if (playerInfo == null)
                {
                    playerInfo = new CPlayerInfoSteam();
                    playerInfo.steamID = steamID;
                    LoadPlayerData(ref playerInfo, true);
                    connectedPlayerInfos.Add(playerInfo);
                }
            }
		}

		//remove non connected saved players from our list
        connectedPlayerInfos.RemoveAll( playerInfo => !LobbyHandler.ConnectedLobbyMembers.Contains( (playerInfo as CPlayerInfoSteam).steamID ) );
        
		isServer = LobbyHandler.IsOwner;
	}

	/// <summary>
	/// Builds a new player info for every Steam friend with a status string, an online flag and
	/// whether they are playing this app, and starts an avatar download for each.
	/// </summary>
	public List<CPlayerInfoSteam> GetAllFriends()
	{
		List<CPlayerInfoSteam> friends = new List<CPlayerInfoSteam>();

		int friendCount = SteamFriends.GetFriendCount( EFriendFlags.k_EFriendFlagAll );
		for(int i = 0; i < friendCount; ++i)
		{
			CPlayerInfoSteam info = new CPlayerInfoSteam();
			info.steamID = SteamFriends.GetFriendByIndex( i, EFriendFlags.k_EFriendFlagAll );

			// shouldnt ever happen as we wont steam wont list ourselves as a friend, but lets not include it anyway
			if( info.steamID == SteamUser.GetSteamID()) continue;

			EPersonaState state = SteamFriends.GetFriendPersonaState( info.steamID );

			// Every state other than Away, Busy and Offline is shown as "Online"; only Offline
			// clears isOnline.
			info.isOnline = true;

			if(state == EPersonaState.k_EPersonaStateAway)
			{
				info.playerStatus = "Away";
			}
			else if( state == EPersonaState.k_EPersonaStateBusy )
			{
				info.playerStatus = "Busy";
			}
			else if( state == EPersonaState.k_EPersonaStateOffline)
			{
				info.playerStatus = "Offline";
				info.isOnline = false;
			}
			else
			{
				info.playerStatus = "Online";
			}

			FriendGameInfo_t gameInfo;
			// Game info is checked only for online friends; a friend in this app is marked in
			// game, one in any other game gets "Playing other game".
			if( info.isOnline && SteamFriends.GetFriendGamePlayed( info.steamID , out gameInfo) )
			{
				if(gameInfo.m_gameID.m_GameID ==  SteamUtils.GetAppID().m_AppId )
				{
					info.isInGame = true;
				}
				else
				{
					info.playerStatus = "Playing other game";
				}
			}

			info.name = SteamFriends.GetFriendPersonaName( info.steamID );
			DownloadAvatarTexture( info, true );

			friends.Add( info );
		}

		// The parameters are swapped to sort descending, and in-game counts ten times online: for
		// an in-game offline friend x against an online friend y not in game, 1 * 10 + (-1) = 9,
		// so in-game friends come first, then online, then offline.
		friends.Sort(
			( CPlayerInfoSteam y, CPlayerInfoSteam x ) =>
			((x.isInGame.CompareTo(y.isInGame)*10) + (x.isOnline.CompareTo(y.isOnline)))
		);

		return friends;
	}

	// ********** DEBUG **********
	
	[ContextMenu("Test ratings")]
	private void TestRatings()
	{
		// Runs a winning result at rating 1000 against an opponent rated 1000 and logs the updated
		// rating; started from the component's inspector context menu.
		int rating = 1000;
		CPlayerInfoSteam.CalculateResult( true, ref rating, 1000 );
		Debug.Log("   p1Rating:" + rating );
	}

}
