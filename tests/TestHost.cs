using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the host does, for the job tests: a fresh saves folder, the host's scene
/// list, and the trace checked in order.
/// </summary>
public static class TestHost
{
	public static string FreshFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "host-jobs-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A start of the program on the saves in that folder: the engine empty, the saves read again,
	// the game's "loaded once per run" flag down, the saves' screen pointed at the menu again (a
	// splash run leaves it at the intro), then the host's first scene and a second of frames.
	public static void StartHost(string data, string scene)
	{
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		EngineLoop.Reset();
		Scenes.Install();
		PlayerPrefsX.DeleteAll();
		PlayerPrefsX.Init();
		Navigation_StartingDatabase.nextLevel = "Menu_Plus_Mobile_New";
		typeof(MainScript).GetField("PlayerPrefsLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Program.Start(scene);
	}

	public static void AssertInOrder(params string[] lines)
	{
		int at = 0;
		foreach (string line in lines)
		{
			at = EngineLoop.TraceLines.IndexOf(line, at);
			Assert.True(at >= 0, "trace lacks, in order: " + line + "\n" + string.Join("\n", EngineLoop.TraceLines));
		}
	}

	// Typed commands, as a player types them into the host.
	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Assert.True(Program.Run(command));
	}

	// The scene's first active script of that type.
	public static T Find<T>() where T : UnityEngine.Object
	{
		UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(typeof(T));
		return found.Length > 0 ? (T)found[0] : null;
	}
}
