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
		port = new Uri(line.Substring(READY.Length).Split(',')[0]).Port;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	static int port;

	// The server's test-only call: sets a field of a player's record (the value is JSON, e.g. "true").
	public static void SetRecord(string uid, string key, string value)
	{
		using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
		{
			FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { ["uid"] = uid, ["key"] = key, ["value"] = value });
			client.PostAsync("http://127.0.0.1:" + port + "/test/record", form).Result.EnsureSuccessStatusCode();
		}
	}
}
