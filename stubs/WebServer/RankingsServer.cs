// Stand-in for the studio's multiplayer rankings server (the path MultiplayerRankings asks: .../mpstats/ranktable):
// pages of the versus table, or of a co-op difficulty's table (type=coop&difficulty=N), best first (versus: the
// highest rating; co-op: the fewest days to a win), with a player's rank and rating when steamID is given. Rows come
// from rankings.json in the web server's data folder: {"versus": [{"steamID": "...", "name": "...", "rating": 1200}, ...],
// "coop": {"0": [{"players": [{"steamID": "...", "name": "..."}, {...}], "rating": 900}, ...], "1": [...]}}, and from
// the results the game stores with the platform (PlatformFolder: the players' GAME_STEAM_FOLDER): a player who has
// finished a versus game with its MP_Rating, and on each co-op difficulty the players' best wins
// (MP_Coop_BestScore_v4_N, days); the stats name no partner, so the players with the same best are a team.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public sealed class RankingsServer
{
	/// <summary>The file of the tables.</summary>
	public string TablesFile { get; private set; }

	/// <summary>The platform stand-in's shared folder whose stored stats add rows; null for none.</summary>
	public string PlatformFolder { get; set; }

	public RankingsServer(string dataDir)
	{
		TablesFile = Path.Combine(dataDir, "rankings.json");
	}

	/// <summary>The ranktable's JSON for a GET of its path, or null for another path.</summary>
	public string Answer(string path, Dictionary<string, string> query)
	{
		if (!path.EndsWith("/mpstats/ranktable", StringComparison.Ordinal))
		{
			return null;
		}
		string value;
		bool coop = query.TryGetValue("type", out value) && value == "coop";
		JsonNode tables = File.Exists(TablesFile) ? JsonNode.Parse(File.ReadAllText(TablesFile)) : null;
		string difficulty = query.TryGetValue("difficulty", out value) ? value : "0";
		JsonArray table = (coop ? tables?["coop"]?[difficulty] : tables?["versus"]) as JsonArray ?? new JsonArray();
		// Best first; equal ratings keep the file's order, the platform's rows after the file's.
		List<JsonNode> rows = table.Concat(PlatformRows(coop, difficulty)).OrderBy(row => coop ? (int)row["rating"] : -(int)row["rating"]).ToList();
		int count = query.TryGetValue("count", out value) && int.TryParse(value, out count) && count > 0 ? count : 100;
		JsonObject answer = new JsonObject();
		int rank = 0;
		if (query.TryGetValue("steamID", out value) && value.Length > 0)
		{
			string player = value;
			rank = rows.FindIndex(row => Players(row, coop).Any(p => (string)p["steamID"] == player)) + 1;
			answer["rank"] = rank;
			answer["score"] = rank > 0 ? (int)rows[rank - 1]["rating"] : 0;
		}
		// Without a page, the page that holds the player's row.
		int page = query.TryGetValue("page", out value) && int.TryParse(value, out page) ? page : Math.Max(0, rank - 1) / count;
		JsonArray scores = new JsonArray();
		foreach (JsonNode row in rows.Skip(page * count).Take(count))
		{
			JsonArray score = new JsonArray();
			foreach (JsonNode player in Players(row, coop))
			{
				score.Add((string)player["name"]);
			}
			score.Add((int)row["rating"]);
			scores.Add(score);
		}
		answer["page"] = page;
		answer["totalPages"] = (rows.Count + count - 1) / count;
		answer["scores"] = scores;
		return answer.ToJsonString();
	}

	/// <summary>The rows of the players' stored stats in the platform's folder (stats/ACCOUNT.json, users/ACCOUNT.json), in account order.</summary>
	private List<JsonNode> PlatformRows(bool coop, string difficulty)
	{
		List<JsonNode> rows = new List<JsonNode>();
		string statsFolder = PlatformFolder == null ? null : Path.Combine(PlatformFolder, "stats");
		if (statsFolder == null || !Directory.Exists(statsFolder))
		{
			return rows;
		}
		foreach (string file in Directory.GetFiles(statsFolder, "*.json").OrderBy(f => Path.GetFileName(f).Length).ThenBy(f => f, StringComparer.Ordinal))
		{
			string userFile = Path.Combine(PlatformFolder, "users", Path.GetFileName(file));
			JsonNode stats = JsonNode.Parse(File.ReadAllText(file))?["Stats"]?["IntStats"];
			JsonNode user = File.Exists(userFile) ? JsonNode.Parse(File.ReadAllText(userFile)) : null;
			if (stats == null || user == null)
			{
				continue;
			}
			int rating = (int?)stats[coop ? "MP_Coop_BestScore_v4_" + difficulty : "MP_Rating"] ?? 0;
			if (coop ? rating > 0 && rating < NoCoopBestScore : ((int?)stats["MP_GamesCompleted"] ?? 0) > 0)
			{
				rows.Add(new JsonObject { ["steamID"] = ((ulong)user["Id"]).ToString(), ["name"] = (string)user["Name"], ["rating"] = rating });
			}
		}
		if (!coop)
		{
			return rows;
		}
		List<JsonNode> teams = new List<JsonNode>();
		foreach (IGrouping<int, JsonNode> best in rows.GroupBy(row => (int)row["rating"]))
		{
			List<JsonNode> players = best.ToList();
			for (int i = 0; i + 1 < players.Count; i += 2)
			{
				teams.Add(new JsonObject { ["players"] = new JsonArray(players[i].DeepClone(), players[i + 1].DeepClone()), ["rating"] = best.Key });
			}
		}
		return teams;
	}

	/// <summary>A co-op best score that no win has set yet.</summary>
	private const int NoCoopBestScore = 999999;

	/// <summary>A versus row is its one player; a co-op row holds its two.</summary>
	private static IEnumerable<JsonNode> Players(JsonNode row, bool coop)
	{
		return coop ? ((JsonArray)row["players"]).ToList() : new List<JsonNode> { row };
	}
}
