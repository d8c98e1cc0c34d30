// Stand-in for UnityEngine's Application, Screen and SystemInfo (Unity 4 engine API): an Android device (a PS Vita with the setting GAME_PLATFORM=PSP2); level loads go through EngineLoop.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		PSP2 = 24
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return false; } }
		// The setting GAME_PLATFORM=PSP2 makes it the PS Vita.
		public static RuntimePlatform platform
		{
			get { return Environment.GetEnvironmentVariable("GAME_PLATFORM") == "PSP2" ? RuntimePlatform.PSP2 : RuntimePlatform.Android; }
		}
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		// The setting GAME_DATA, else a folder in the user's home; made if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".racing-game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name)
		{
			EngineLoop.RequestLevel(name);
		}

		public static void LoadLevel(int index)
		{
			string name = EngineLoop.LevelName(index);
			if (name == null)
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
			else
				LoadLevel(name);
		}

		public static void OpenURL(string url)
		{
			EngineLoop.Trace("url " + url);
		}

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class SystemInfo
	{
		// Made once and kept in persistentDataPath.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}
}
