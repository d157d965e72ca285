// Stand-in for the studio's multiplayer rankings server (the path MultiplayerRankings asks: .../mpstats/ranktable):
// pages of the versus table, or of a co-op difficulty's table (type=coop&difficulty=N), best rating first, with a
// player's rank and rating when steamID is given. The tables are kept in the web server's data folder, in
// rankings.json: {"versus": [{"steamID": "...", "name": "...", "rating": 1200}, ...],
// "coop": {"0": [{"players": [{"steamID": "...", "name": "..."}, {...}], "rating": 900}, ...], "1": [...]}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public sealed class RankingsServer
{
	/// <summary>The file of the tables.</summary>
	public string TablesFile { get; private set; }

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
		JsonArray table = (coop ? tables?["coop"]?[query.TryGetValue("difficulty", out value) ? value : "0"] : tables?["versus"]) as JsonArray ?? new JsonArray();
		// Best first; equal ratings keep the file's order.
		List<JsonNode> rows = table.OrderByDescending(row => (int)row["rating"]).ToList();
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

	/// <summary>A versus row is its one player; a co-op row holds its two.</summary>
	private static IEnumerable<JsonNode> Players(JsonNode row, bool coop)
	{
		return coop ? ((JsonArray)row["players"]).ToList() : new List<JsonNode> { row };
	}
}
