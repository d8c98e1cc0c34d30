using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Xunit;

/// <summary>
/// The server stand-in on a free port with a data file, so a test can read back what it stored
/// (optionally starting from a seed of that file), and post as another player's device would.
/// GAME_SERVER points at it while it runs.
/// </summary>
sealed class StoredServer : IDisposable
{
	public readonly string Url;
	readonly Process process;
	readonly string file = Path.Combine(TestHost.FreshFolder(), "server.json");
	static readonly HttpClient Client = new HttpClient();

	public StoredServer(string seed = null)
	{
		if (seed != null)
			File.WriteAllText(file, seed);
		int port = FreePort();
		string dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "server", "bin")), "Server.dll");
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + port + " --data \"" + file + "\"");
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		// No connection before the server's first line: one made while its listener starts aborts it.
		ManualResetEventSlim listening = new ManualResetEventSlim();
		StringBuilder errors = new StringBuilder();
		process = Process.Start(start);
		process.OutputDataReceived += (sender, line) => { if (line.Data != null && line.Data.StartsWith("game server on")) listening.Set(); };
		process.ErrorDataReceived += (sender, line) => { lock (errors) errors.AppendLine(line.Data); };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
		Url = "http://127.0.0.1:" + port;
		Stopwatch waited = Stopwatch.StartNew();
		while (!listening.Wait(100))
		{
			if (process.HasExited || waited.Elapsed.TotalSeconds > 10)
			{
				Dispose();
				Assert.Fail("the server stand-in did not start:\n" + errors);
			}
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", Url);
	}

	// A port on this machine that nothing listens on.
	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// One list of what the server stored ("statistics", "records", "ghosts", "tracks", "ratings").
	public JsonElement Stored(string list)
	{
		return JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty(list);
	}

	// A form post to a path below /games/htr/; the form's values as the server reads them.
	public string Post(string path, string form)
	{
		StringContent body = new StringContent(form.Replace("|", "%7C"), Encoding.UTF8, "application/x-www-form-urlencoded");
		return Client.PostAsync(Url + "/games/htr/" + path, body).Result.Content.ReadAsStringAsync().Result;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		process.Kill();
		process.WaitForExit();
	}
}
