using System;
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
		info.Environment["GAME_SERVER_DATA"] = Path.Combine(Path.GetTempPath(), "slimepet-server-" + Guid.NewGuid().ToString("N"));
		server = Process.Start(info);
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill(true);
		string line;
		while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith(READY))
		{
		}
		int port = new Uri(line.Substring(READY.Length).Split(',')[0]).Port;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}
}
