/*
 * GameParameters holds the settings for one multiplayer game and turns them into string key-value
 * lobby data, either from its own fields or as a fixed placeholder set for an empty lobby.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameParameters
{
	public string hostPlayerID = "";
	public INetwork.FriendMode friendMode;
	public int multiplayerGameVersion;
	public int numberOfPlayers = 2;
	public int playerRating;
	public string lobbyID = string.Empty;
	public IGame.GameType gameType = IGame.GameType.VersusMP;
	public int gameDifficulty;

	/// <summary>
	/// Excluded from serialization, so it keeps its initializer of 5 after deserialization rather
	/// than a stored value.
	/// </summary>
	[System.NonSerialized]
	public int gameSearchTimeout = 5;

	/// <summary>
	/// Placeholder values such as "-1" stand in for unset numbers, and there is no "playerRating"
	/// key.
	/// </summary>
	public static IDictionary<string, string> GetEmptyLobbyData()
	{
		return new Dictionary<string, string> {
			{
				"hostPlayerID",
				""
			},
			{
				"friendMode",
				INetwork.FriendMode.Private.ToString()
			},
			{
				"multiplayerGameVersion",
				"-1"
			},
			{
				"numberOfPlayers",
				"-1"
			},
			{
				"multiplayerGameType",
				6.ToString()
			},
			{
				"gameDifficulty",
				0.ToString()
			}
		};
	}

	/// <summary>
	/// Every field except gameSearchTimeout becomes a string, and gameType is written as its
	/// integer value rather than its name.
	/// </summary>
	public IDictionary<string, string> GetLobbyData()
	{
		return new Dictionary<string, string>
		{
			{
				"hostPlayerID",
				hostPlayerID
			},
			{
				"friendMode",
				friendMode.ToString()
			},
			{
				"multiplayerGameVersion",
				multiplayerGameVersion.ToString()
			},
			{
				"numberOfPlayers",
				numberOfPlayers.ToString()
			},
			{
				"playerRating",
				playerRating.ToString()
			},
			{
				"multiplayerGameType",
				((int)gameType).ToString()
			},
			{
				"gameDifficulty",
				gameDifficulty.ToString()
			}
		};
	}
}
