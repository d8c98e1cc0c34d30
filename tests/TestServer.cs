using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The game-server stand-in (stubs/server) started on a free port for one test, with GAME_SERVER
/// pointing the game's requests at it.
/// </summary>
public sealed class TestServer : IDisposable
{
	readonly Process process;
	public readonly string Url;

	public TestServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "server", "bin")), "Server.dll");
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + port);
		start.RedirectStandardOutput = true;
		process = Process.Start(start);
		process.OutputDataReceived += (sender, e) => { };
		process.BeginOutputReadLine();
		Url = "http://127.0.0.1:" + port;
		for (int i = 0; i < 100; i++)
		{
			try
			{
				using (TcpClient client = new TcpClient("127.0.0.1", port))
					break;
			}
			catch (SocketException)
			{
				Thread.Sleep(100);
			}
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", Url);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		process.Kill();
		process.WaitForExit();
	}
}
