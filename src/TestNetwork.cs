/*
 * Drives a lobby test screen. On start it reads the disconnected-game key and the saved games,
 * subscribes to network chat, and scans the command-line arguments for a lobby to join. Chat from
 * other players is appended to lobbyChat. An invite is recorded only outside a game or reconnect
 * wait. The invite window's buttons clear it, and ACCEPT also initializes the network. QuickStart
 * waits for frames before choosing difficulty, disease, genes and country on the current
 * StandardGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestNetwork : MonoBehaviour
{
	private List<ISaves.SaveMetaData> saves = new List<ISaves.SaveMetaData>();

	public string disconnectedGame;

	private bool multiplayer;

	private bool chosen;

	private bool invites;

	private string sendMessage = "";

	private Vector2 friendScroll;

	private Vector2 messageScroll;

	private List<IPlayerInfo> friendList;

	private int highScoreMode;

	private Rect inviteWindow = new Rect(100f, 100f, 200f, 200f);

	private string inviteID;

	private IPlayerInfo inviteSender;

	public List<IScores.Score> highScores;

	public List<string> lobbyChat = new List<string>();

	private void Start()
	{
		disconnectedGame = PlayerPrefs.GetString("disconnectedGame");
		saves = CGameManager.saves.GetSavedGames();
		CNetworkManager.network.chatMessageReceived += LobbyChatReceived;
		string[] args = Environment.GetCommandLineArgs();
		// Stopping one short of the end means args[i + 1] always exists, so for "game.exe
		// +connect_lobby 42" the value 42 is passed on.
		for (int i = 0; i < args.Length - 1; i++)
		{
			if (args[i] == "+connect_lobby")
			{
				StartCoroutine(TriggerInvite(args[i + 1]));
			}
		}
	}

	private IEnumerator TriggerInvite(string inviteID)
	{
		Debug.LogError("Unimplemented");
		yield return null;
	}

	public void OnGUI()
	{
	}

	public void DrawInviteWindow(int window)
	{
		GUILayout.BeginVertical(Array.Empty<GUILayoutOption>());
		if (inviteSender != null)
		{
			GUILayout.Label(inviteSender.avatar, Array.Empty<GUILayoutOption>());
			GUILayout.Label(inviteSender.name, Array.Empty<GUILayoutOption>());
			GUILayout.Label("Has invited you to a game.", Array.Empty<GUILayoutOption>());
		}
		GUILayout.BeginHorizontal(Array.Empty<GUILayoutOption>());
		if (GUILayout.Button("ACCEPT", Array.Empty<GUILayoutOption>()))
		{
			chosen = true;
			multiplayer = true;
			CNetworkManager.network.Initialize();
			inviteID = null;
		}
		if (GUILayout.Button("IGNORE", Array.Empty<GUILayoutOption>()))
		{
			inviteID = null;
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}

	public void ScoresLoaded(List<IScores.Score> scores)
	{
		highScores = scores;
	}

	public void LobbyChatReceived(string msg, IPlayerInfo player)
	{
		// The reference comparison filters out only the exact local player object.
		if ((object)player != (object)CNetworkManager.network.LocalPlayerInfo)
		{
			lobbyChat.Add(player.name + ": " + msg);
		}
	}

	public void LobbyInviteReceived(string id, IPlayerInfo sender)
	{
		// Invites that arrive in game or while waiting to reconnect are dropped, and any earlier
		// invite stays in place.
		if (CNetworkManager.network.NetworkState != CNetworkManager.ENetworkState.InGame && CNetworkManager.network.NetworkState != CNetworkManager.ENetworkState.WaitingForReconnect)
		{
			inviteID = id;
			inviteSender = sender;
		}
	}

	private IEnumerator QuickStart()
	{
		yield return null;
		yield return null;
		uint diff = 0u;
		StandardGame game = CGameManager.game as StandardGame;
		game.Difficulty = diff;
		game.ChooseDisease("Test", Disease.EDiseaseType.BACTERIA);
		game.ChooseGenes(new Gene[0]);
		yield return null;
		game.ChooseCountry("usa", false);
	}
}
