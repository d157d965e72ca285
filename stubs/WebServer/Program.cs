// The stand-in web server as a program: dotnet run --project stubs/WebServer -- [PORT] [DATA-DIR]
using System;
using System.IO;
using System.Threading;

public static class WebServerProgram
{
	public static int Main(string[] args)
	{
		int port = 8085;
		if (args.Length > 0 && !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: WebServer [PORT] [DATA-DIR]");
			return 1;
		}
		string data = args.Length > 1 ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "webserver-data");
		using (WebServer server = WebServer.Start(port, data))
		{
			server.Log = Console.Out;
			// The players' shared platform folder: the rankings count the results stored there.
			server.Rankings.PlatformFolder = Environment.GetEnvironmentVariable("GAME_STEAM_FOLDER");
			Console.WriteLine("listening on 127.0.0.1:" + server.Port + ", keeping reports in " + server.ReportsFile);
			Console.WriteLine("start the game with GAME_WEB_HOSTS=" + server.HostsSetting);
			Console.WriteLine("popup: http://127.0.0.1:" + server.Port + "/popup.json, reports: http://127.0.0.1:" + server.Port + "/reports");
			// Runs until stopped (Ctrl+C or end of the process).
			Thread.Sleep(Timeout.Infinite);
		}
		return 0;
	}
}
