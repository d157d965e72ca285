// Stand-in for the studio's scenario server (the paths CustomScenarioClient asks): lists of community
// scenarios, their downloads, update checks and votes, from the scenarios kept in the web server's data
// folder: scenarios/<id>.zip (the scenario's files) and scenarios/<id>.json (its title, description,
// author, tags, featured, ...; the votes are kept there too, one a voter). The creator's studio upload (POST scenarios_publish)
// puts a scenario there, or takes it out when it is no longer public.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json.Nodes;

public sealed class ScenarioServer
{
	/// <summary>How the scenario server writes dates (CustomScenarioMetadata.JsonDateFormat).</summary>
	public const string DateFormat = "MM/dd/yyyy HH:mm:ss";

	private readonly object votesLock = new object();

	/// <summary>The folder of the scenarios: an id's zip and its metadata.</summary>
	public string Folder { get; private set; }

	public ScenarioServer(string dataDir)
	{
		Folder = Path.Combine(dataDir, "scenarios");
		Directory.CreateDirectory(Folder);
	}

	/// <summary>
	/// The answer to a GET of one of its paths (by its last part), or null for another path:
	/// status, content type and body. baseUrl is the address the request came to, voter the one it came from.
	/// </summary>
	public Tuple<int, string, byte[]> Answer(string path, Dictionary<string, string> query, string baseUrl, string voter)
	{
		string name = path.Substring(path.LastIndexOf('/') + 1);
		if (name == "scenarios")
		{
			return Json(List(query, baseUrl));
		}
		if (name != "scenarios_download" && name != "scenarios_play" && name != "scenarios_rate" && name != "scenarios_file" && name != "scenarios_icon")
		{
			return null;
		}
		long id;
		string zip = long.TryParse(Get(query, "id"), out id) ? Path.Combine(Folder, id + ".zip") : null;
		if (zip == null || !File.Exists(zip))
		{
			return Tuple.Create(404, "text/plain", System.Text.Encoding.UTF8.GetBytes("no scenario " + Get(query, "id")));
		}
		if (name == "scenarios_file")
		{
			return Tuple.Create(200, "application/zip", File.ReadAllBytes(zip));
		}
		if (name == "scenarios_icon")
		{
			return Tuple.Create(200, "image/png", Icon(zip));
		}
		JsonObject metadata = Metadata(id, baseUrl);
		string url = baseUrl + "/plague/scenarios_file?id=" + id;
		if (name == "scenarios_download")
		{
			return Json(new JsonObject { ["downloadUrl"] = url, ["dateUpdated"] = (string)metadata["dateUpdated"] });
		}
		if (name == "scenarios_play")
		{
			// A copy from another date is out of date: the answer then has the address of the new one.
			JsonObject answer = new JsonObject { ["dateUpdated"] = (string)metadata["dateUpdated"] };
			if (Get(query, "dateUpdated") != (string)metadata["dateUpdated"])
			{
				answer["updateUrl"] = url;
			}
			return Json(answer);
		}
		int rating;
		int.TryParse(Get(query, "rating"), out rating);
		return Json(Vote(id, rating, voter, baseUrl));
	}

	/// <summary>
	/// The creator's upload (POST .../scenarios_publish), a form: the scenario's "id", its
	/// "visibility", its "metadata" (JSON: title, description, author, tags) and its zipped files
	/// ("file", base64). A public one is kept (with the votes it had), any other is taken out of the
	/// list. Null for another path.
	/// </summary>
	public Tuple<int, string, byte[]> Publish(string path, Dictionary<string, string> form)
	{
		if (!path.EndsWith("/scenarios_publish", StringComparison.Ordinal))
		{
			return null;
		}
		long id;
		if (!long.TryParse(Get(form, "id"), out id) || id <= 0)
		{
			return Tuple.Create(400, "text/plain", System.Text.Encoding.UTF8.GetBytes("missing id"));
		}
		string zip = Path.Combine(Folder, id + ".zip"), file = Path.Combine(Folder, id + ".json");
		lock (votesLock)
		{
			if (Get(form, "visibility") != "Public")
			{
				File.Delete(zip);
				File.Delete(file);
				return Tuple.Create(200, "text/plain", System.Text.Encoding.UTF8.GetBytes("removed"));
			}
			JsonObject kept = File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : new JsonObject();
			JsonObject metadata = (JsonObject)JsonNode.Parse(Get(form, "metadata") ?? "{}");
			metadata["voteUps"] = (int?)kept["voteUps"] ?? 0;
			metadata["voteDowns"] = (int?)kept["voteDowns"] ?? 0;
			metadata["voters"] = kept["voters"]?.DeepClone();
			metadata["dateCreated"] = (string)kept["dateCreated"] ?? DateTime.UtcNow.ToString(DateFormat, CultureInfo.InvariantCulture);
			metadata["dateUpdated"] = DateTime.UtcNow.ToString(DateFormat, CultureInfo.InvariantCulture);
			File.WriteAllBytes(zip, Convert.FromBase64String(Get(form, "file") ?? ""));
			File.WriteAllText(file, metadata.ToJsonString());
		}
		return Tuple.Create(200, "text/plain", System.Text.Encoding.UTF8.GetBytes("ok"));
	}

	/// <summary>
	/// A list reply: {"total": the scenarios that match, "scenarios": the page of them from "from",
	/// "count" long}. Those of "ids" in that order, else those of the tab (featured ones, the newest
	/// first, or all of them, best voted first) that have the search text in their title,
	/// description, author or tags, and the category and language among their tags.
	/// </summary>
	public JsonObject List(Dictionary<string, string> query, string baseUrl)
	{
		List<JsonObject> all = new List<JsonObject>();
		foreach (string file in Directory.GetFiles(Folder, "*.zip"))
		{
			long id;
			if (long.TryParse(Path.GetFileNameWithoutExtension(file), out id))
			{
				all.Add(Metadata(id, baseUrl));
			}
		}
		IEnumerable<JsonObject> found;
		string ids = Get(query, "ids");
		if (ids != null)
		{
			found = ids.Split(',').Distinct().Select(id => all.Find(m => (string)m["uniqId"] == id.Trim())).Where(m => m != null);
		}
		else
		{
			string tab = Get(query, "tab") ?? "all";
			string search = Get(query, "search");
			string category = Get(query, "category");
			string language = Get(query, "language");
			found = all.Where(m => (tab != "featured" || (int)m["featured"] != 0)
				&& (string.IsNullOrEmpty(search) || Texts(m).Any(t => t.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0))
				&& (string.IsNullOrEmpty(category) || Tags(m).Contains(category, StringComparer.OrdinalIgnoreCase))
				&& (string.IsNullOrEmpty(language) || Tags(m).Contains(language, StringComparer.OrdinalIgnoreCase)));
			found = (tab == "new" ? found.OrderByDescending(m => Date((string)m["dateCreated"])) : found.OrderByDescending(m => (float)m["score"])).ThenBy(m => (string)m["title"]);
		}
		List<JsonObject> matches = found.ToList();
		int from, count;
		int.TryParse(Get(query, "from"), out from);
		if (!int.TryParse(Get(query, "count"), out count))
		{
			count = matches.Count;
		}
		JsonArray page = new JsonArray();
		foreach (JsonObject m in matches.Skip(Math.Max(from, 0)).Take(Math.Max(count, 0)))
		{
			page.Add(m);
		}
		return new JsonObject { ["total"] = matches.Count, ["scenarios"] = page };
	}

	/// <summary>
	/// A scenario's metadata as the game reads it (CustomScenarioMetadata.FromJson): its json file's
	/// fields, its id, the dates of its zip where the file gives none, its icon's address where the
	/// zip holds a picture, and the score of its votes (the share of them that are up).
	/// </summary>
	public JsonObject Metadata(long id, string baseUrl)
	{
		string file = Path.Combine(Folder, id + ".json");
		JsonObject m = File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : new JsonObject();
		string zipDate = File.GetLastWriteTimeUtc(Path.Combine(Folder, id + ".zip")).ToString(DateFormat, CultureInfo.InvariantCulture);
		// Who voted stays on the server.
		m.Remove("voters");
		m["uniqId"] = id.ToString(CultureInfo.InvariantCulture);
		m["title"] = (string)m["title"] ?? id.ToString(CultureInfo.InvariantCulture);
		m["dateUpdated"] = (string)m["dateUpdated"] ?? zipDate;
		m["dateCreated"] = (string)m["dateCreated"] ?? (string)m["dateUpdated"];
		if (m["tags"] == null)
		{
			m["tags"] = new JsonArray();
		}
		m["featured"] = (int?)m["featured"] ?? 0;
		int ups = (int?)m["voteUps"] ?? 0, downs = (int?)m["voteDowns"] ?? 0;
		m["voteUps"] = ups;
		m["voteDowns"] = downs;
		m["score"] = ups + downs > 0 ? (float)ups / (ups + downs) : 0f;
		using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(Folder, id + ".zip")))
		{
			if (zip.Entries.Any(e => e.Name.EndsWith(".png", StringComparison.OrdinalIgnoreCase)))
			{
				m["iconUrl"] = baseUrl + "/plague/scenarios_icon?id=" + id;
			}
		}
		return m;
	}

	/// <summary>The first picture in a scenario's zip (none: no bytes).</summary>
	private static byte[] Icon(string file)
	{
		using (ZipArchive zip = ZipFile.OpenRead(file))
		{
			ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => e.Name.EndsWith(".png", StringComparison.OrdinalIgnoreCase));
			if (entry == null)
			{
				return new byte[0];
			}
			using (Stream stream = entry.Open())
			{
				MemoryStream bytes = new MemoryStream();
				stream.CopyTo(bytes);
				return bytes.ToArray();
			}
		}
	}

	/// <summary>
	/// Counts a vote (above 0 up, below 0 down) in the scenario's file, one a voter: a voter's new
	/// vote replaces the one it had. The scenario's metadata after it.
	/// </summary>
	private JsonObject Vote(long id, int rating, string voter, string baseUrl)
	{
		lock (votesLock)
		{
			string file = Path.Combine(Folder, id + ".json");
			JsonObject kept = File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : new JsonObject();
			JsonObject voters = kept["voters"] as JsonObject;
			if (voters == null)
			{
				kept["voters"] = voters = new JsonObject();
			}
			int vote = Math.Sign(rating), old = (int?)voters[voter] ?? 0;
			if (vote != 0 && vote != old)
			{
				if (old != 0)
				{
					string oldKey = old > 0 ? "voteUps" : "voteDowns";
					kept[oldKey] = ((int?)kept[oldKey] ?? 0) - 1;
				}
				string key = vote > 0 ? "voteUps" : "voteDowns";
				kept[key] = ((int?)kept[key] ?? 0) + 1;
				voters[voter] = vote;
				File.WriteAllText(file, kept.ToJsonString());
			}
			return Metadata(id, baseUrl);
		}
	}

	private static IEnumerable<string> Texts(JsonObject m)
	{
		return new[] { (string)m["title"], (string)m["description"], (string)m["author"] }.Where(t => t != null).Concat(Tags(m));
	}

	private static IEnumerable<string> Tags(JsonObject m)
	{
		return m["tags"].AsArray().Select(t => (string)t);
	}

	private static DateTime Date(string text)
	{
		DateTime date;
		DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
		return date;
	}

	private static string Get(Dictionary<string, string> query, string key)
	{
		string value;
		return query.TryGetValue(key, out value) ? value : null;
	}

	private static Tuple<int, string, byte[]> Json(JsonObject json)
	{
		return Tuple.Create(200, "application/json; charset=utf-8", System.Text.Encoding.UTF8.GetBytes(json.ToJsonString()));
	}
}
