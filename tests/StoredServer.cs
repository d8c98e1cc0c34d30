using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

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
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "server", "bin")), "Server.dll");
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + port + " --data \"" + file + "\"");
		start.RedirectStandardOutput = true;
		process = Process.Start(start);
		process.BeginOutputReadLine();
		Url = "http://127.0.0.1:" + port;
		for (int i = 0; i < 100; i++)
		{
			try
			{
				using (new TcpClient("127.0.0.1", port))
					break;
			}
			catch (SocketException)
			{
				Thread.Sleep(100);
			}
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", Url);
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
