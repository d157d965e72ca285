// Stand-in for the studio's web servers that the game's menu talks to: the support form that takes bug
// reports (POST .../gamesupport.php, answered "ok" and kept), and the promo popup (its JSON and its
// image), the scenario server (ScenarioServer.cs) and the multiplayer rankings (RankingsServer.cs). It listens on 127.0.0.1; the game reaches it when
// GAME_WEB_HOSTS points the hosts at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class WebServer : IDisposable
{
	/// <summary>The hosts the game's code names for these services; "*" stands for the others, the scenario server's among them.</summary>
	public static readonly string[] Hosts = { "www.support-studio.example", "cdn.gamestudio.example", "*" };

	/// <summary>Where the popup's image is served; the popup's "icon" names it on cdn.gamestudio.example.</summary>
	public const string ImagePath = "/plague/popup.png";

	private readonly HttpListener listener = new HttpListener();
	private readonly Thread thread;
	private readonly object reportsLock = new object();
	private readonly ScenarioServer scenarios;
	private readonly RankingsServer rankings;

	/// <summary>The port it listens on.</summary>
	public int Port { get; private set; }

	/// <summary>The folder holding reports.jsonl (one report a line) and, if given, popup.json.</summary>
	public string DataDir { get; private set; }

	/// <summary>The rankings' server, whose PlatformFolder adds the players' stored results.</summary>
	public RankingsServer Rankings
	{
		get { return rankings; }
	}

	/// <summary>Written to for each request it answers (a line each); null for none.</summary>
	public TextWriter Log { get; set; }

	private WebServer(int port, string dataDir)
	{
		DataDir = dataDir;
		Directory.CreateDirectory(dataDir);
		scenarios = new ScenarioServer(dataDir);
		rankings = new RankingsServer(dataDir);
		Port = port > 0 ? port : FreePort();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true, Name = "WebServer" };
		thread.Start();
	}

	/// <summary>Starts serving on the port (0: a free one), keeping its files in dataDir.</summary>
	public static WebServer Start(int port, string dataDir)
	{
		return new WebServer(port, dataDir);
	}

	/// <summary>The GAME_WEB_HOSTS setting that points the game's hosts at this server.</summary>
	public string HostsSetting
	{
		get
		{
			List<string> pairs = new List<string>();
			foreach (string host in Hosts)
			{
				pairs.Add(host + "=127.0.0.1:" + Port);
			}
			return string.Join(",", pairs);
		}
	}

	public string ReportsFile
	{
		get { return Path.Combine(DataDir, "reports.jsonl"); }
	}

	/// <summary>The reports received so far, oldest first: each the form's fields by name.</summary>
	public List<Dictionary<string, string>> Reports()
	{
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		lock (reportsLock)
		{
			if (File.Exists(ReportsFile))
			{
				foreach (string line in File.ReadAllLines(ReportsFile))
				{
					if (line.Trim().Length > 0)
					{
						list.Add(JsonSerializer.Deserialize<Dictionary<string, string>>(line));
					}
				}
			}
		}
		return list;
	}

	/// <summary>The popup the menu shows: popup.json in the data folder, or the default one.</summary>
	public string PopupJson()
	{
		string file = Path.Combine(DataDir, "popup.json");
		if (File.Exists(file))
		{
			return File.ReadAllText(file);
		}
		Dictionary<string, string> popup = new Dictionary<string, string>
		{
			{ "id", "promo1" },
			{ "title", "New scenario pack" },
			{ "text", "Three new scenarios are out now." },
			{ "close", "Close" },
			{ "button", "Find out more" },
			{ "icon", "http://cdn.gamestudio.example" + ImagePath },
			{ "link", "http://www.game.example/scenarios" },
		};
		return JsonSerializer.Serialize(popup);
	}

	public void Dispose()
	{
		try
		{
			listener.Stop();
			listener.Close();
		}
		catch (ObjectDisposedException)
		{
		}
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Answer(context);
			}
			catch (Exception e)
			{
				try
				{
					Write(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
				catch (ObjectDisposedException)
				{
					// The answer went out before the fault, or the server was stopped: nothing more to send.
				}
			}
		}
	}

	private void Answer(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		string method = request.HttpMethod;
		Tuple<int, string, byte[]> scenario;
		string ranktable;
		if (method == "POST" && path.EndsWith("/gamesupport.php", StringComparison.OrdinalIgnoreCase))
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			Dictionary<string, string> form = ParseForm(body);
			string email, desc;
			// The form needs an address to answer and something to read.
			if (!form.TryGetValue("email", out email) || email.Trim().Length == 0 || !form.TryGetValue("desc", out desc) || desc.Trim().Length == 0)
			{
				Respond(context, 400, "missing email or desc", path);
				return;
			}
			form["received"] = DateTime.UtcNow.ToString("o");
			lock (reportsLock)
			{
				File.AppendAllText(ReportsFile, JsonSerializer.Serialize(form) + "\n");
			}
			Respond(context, 200, "ok", path);
		}
		else if (method == "POST" && (scenario = scenarios.Publish(path, ParseForm(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()))) != null)
		{
			Write(context.Response, scenario.Item1, scenario.Item2, scenario.Item3);
			Note(scenario.Item1 + " POST " + path);
		}
		else if (method == "GET" && path == "/reports")
		{
			Respond(context, 200, JsonSerializer.Serialize(Reports()), path, "application/json");
		}
		else if (method == "GET" && path.EndsWith("popup.json", StringComparison.OrdinalIgnoreCase))
		{
			Respond(context, 200, PopupJson(), path, "application/json");
		}
		else if (method == "GET" && path == ImagePath)
		{
			Write(context.Response, 200, "image/png", Png(96, 64));
			Note("200 " + path);
		}
		else if (method == "GET" && (ranktable = rankings.Answer(path, ParseForm(request.Url.Query.TrimStart('?')))) != null)
		{
			Respond(context, 200, ranktable, path, "application/json");
		}
		else if (method == "GET" && (scenario = scenarios.Answer(path, ParseForm(request.Url.Query.TrimStart('?')), request.Url.GetLeftPart(UriPartial.Authority), request.RemoteEndPoint.Address.ToString())) != null)
		{
			Write(context.Response, scenario.Item1, scenario.Item2, scenario.Item3);
			Note(scenario.Item1 + " GET " + path);
		}
		else
		{
			Respond(context, 404, "not found", path);
		}
	}

	private void Respond(HttpListenerContext context, int code, string text, string path, string type = "text/plain")
	{
		Write(context.Response, code, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
		Note(code + " " + context.Request.HttpMethod + " " + path);
	}

	private void Note(string line)
	{
		TextWriter log = Log;
		if (log != null)
		{
			lock (log)
			{
				log.WriteLine(line);
				log.Flush();
			}
		}
	}

	private static void Write(HttpListenerResponse response, int code, string type, byte[] data)
	{
		response.StatusCode = code;
		response.ContentType = type;
		response.ContentLength64 = data.Length;
		response.OutputStream.Write(data, 0, data.Length);
		response.OutputStream.Close();
	}

	/// <summary>Fields of an application/x-www-form-urlencoded body; '+' is a space.</summary>
	public static Dictionary<string, string> ParseForm(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			if (pair.Length == 0)
			{
				continue;
			}
			int eq = pair.IndexOf('=');
			string key = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? "" : pair.Substring(eq + 1);
			form[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
		}
		return form;
	}

	private static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>A width x height PNG: a red banner with a darker border.</summary>
	private static byte[] Png(int width, int height)
	{
		MemoryStream raw = new MemoryStream();
		for (int y = 0; y < height; y++)
		{
			raw.WriteByte(0);
			for (int x = 0; x < width; x++)
			{
				bool border = x < 3 || y < 3 || x >= width - 3 || y >= height - 3;
				raw.WriteByte(border ? (byte)120 : (byte)200);
				raw.WriteByte(border ? (byte)10 : (byte)30);
				raw.WriteByte(border ? (byte)10 : (byte)30);
			}
		}
		MemoryStream deflated = new MemoryStream();
		using (ZLibStream z = new ZLibStream(deflated, CompressionLevel.Optimal, true))
		{
			raw.WriteTo(z);
		}
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
		byte[] header = new byte[13];
		BigEndian(header, 0, width);
		BigEndian(header, 4, height);
		header[8] = 8;
		header[9] = 2;
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", deflated.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	private static void BigEndian(byte[] buffer, int offset, int value)
	{
		buffer[offset] = (byte)(value >> 24);
		buffer[offset + 1] = (byte)(value >> 16);
		buffer[offset + 2] = (byte)(value >> 8);
		buffer[offset + 3] = (byte)value;
	}

	private static void Chunk(Stream png, string type, byte[] data)
	{
		byte[] length = new byte[4];
		BigEndian(length, 0, data.Length);
		png.Write(length, 0, 4);
		byte[] typed = new byte[4 + data.Length];
		Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
		data.CopyTo(typed, 4);
		png.Write(typed, 0, typed.Length);
		byte[] crc = new byte[4];
		BigEndian(crc, 0, (int)Crc32(typed));
		png.Write(crc, 0, 4);
	}

	private static uint Crc32(byte[] data)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte b in data)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++)
			{
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
		}
		return ~crc;
	}
}
