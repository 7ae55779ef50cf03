using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;

// The server stand-in (stubs/GameServer) for the tests that go online: started once for the test run as a
// child process on a free port of 127.0.0.1, with the game's HTTP requests sent through it as their proxy.
public static class TestGameServer
{
	const string READY = "GameServer listening on ";

	static Process server;

	// The server's data folder: a file player-ID.json for each player.
	public static string DataDir;

	// Call before the game's first request.
	public static void Start()
	{
		if (server != null)
		{
			return;
		}
		ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll"))
		{
			RedirectStandardOutput = true,
			UseShellExecute = false
		};
		info.Environment["GAME_SERVER_PORT"] = "0";
		info.Environment["GAME_SERVER_DATA"] = DataDir = Path.Combine(Path.GetTempPath(), "slimepet-server-" + Guid.NewGuid().ToString("N"));
		server = Process.Start(info);
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill(true);
		string line;
		while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith(READY))
		{
		}
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + new Uri(line.Substring(READY.Length).Split(',')[0]).Port);
	}

	// A request of the game from the player's device when its clock read that time (the server keeps it as the
	// player's last connection), as the game's ServerController sends one.
	public static void RequestAt(string uid, DateTime clock)
	{
		using (HttpClient client = new HttpClient())
		{
			FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string>
			{
				["action"] = "100200", ["uid"] = uid, ["localLastConnection"] = clock.ToString("yyyy-MM-dd HH:mm:ss")
			});
			client.PostAsync("http://ws.game.example/ws.php", form).Result.EnsureSuccessStatusCode();
		}
	}
}
