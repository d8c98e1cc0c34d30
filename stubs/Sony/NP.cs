// Stand-in for Sony's PS Vita NP toolkit plug-in (Sony.NP): a sign-in service (initialized a frame after the start, when the game signs the player in; a sign-in answers a frame later, traced); trophies are ignored.

using System;
using System.Collections.Generic;

#pragma warning disable 67 // most events are never raised: only a sign-in's answers are

namespace Sony.NP.Messages
{
	public class PluginMessage
	{
		public string Text;
		public int Int;
	}

	public delegate void EventHandler(PluginMessage msg);
}

namespace Sony.NP
{
	public enum ErrorCode
	{
		NP_OK
	}

	public class Main
	{
		public const int kNpToolkitCreate_CacheTrophyIcons = 1;
		public const int kNpToolkitCreate_NoRanking = 2;

		public static bool enableInternalLogging;

		public static event Messages.EventHandler OnNPInitialized;
		public static event Messages.EventHandler OnLog;
		public static event Messages.EventHandler OnLogWarning;
		public static event Messages.EventHandler OnLogError;

		// OnNPInitialized is raised by Update a frame later.
		public static ErrorCode Initialize(int createFlags)
		{
			Answer(() =>
			{
				if (OnNPInitialized != null)
					OnNPInitialized(new Messages.PluginMessage());
			});
			return ErrorCode.NP_OK;
		}

		// The plug-in's answers, raised by Update from the frame after the call that asked.
		private static readonly List<Action> s_Answers = new List<Action>();

		internal static void Answer(Action raise)
		{
			UnityEngine.EngineLoop.s_NextFrame.Add(() => s_Answers.Add(raise));
		}

		public static void Update()
		{
			Action[] due = s_Answers.ToArray();
			s_Answers.Clear();
			foreach (Action raise in due)
				raise();
		}

		// A new start of the program: nobody is signed in, no answer is pending.
		internal static void Reset()
		{
			s_Answers.Clear();
			User.s_SignedIn = false;
		}
	}

	public class Trophies
	{
		public static event Messages.EventHandler OnGotGameInfo;
		public static event Messages.EventHandler OnGotGroupInfo;
		public static event Messages.EventHandler OnGotTrophyInfo;
		public static event Messages.EventHandler OnGotProgress;
		public static event Messages.EventHandler OnAwardedTrophy;
		public static event Messages.EventHandler OnAwardTrophyFailed;
		public static event Messages.EventHandler OnAlreadyAwardedTrophy;
		public static event Messages.EventHandler OnUnlockedPlatinum;

		// Ignored.
		public static ErrorCode AwardTrophy(int id)
		{
			return ErrorCode.NP_OK;
		}
	}

	public class User
	{
		public class UserProfile
		{
			public string onlineID = "";
			public int contentRestricted;
			public int chatRestricted;
			public int age;
		}

		public class RemoteUserProfile
		{
			public string onlineID = "";
		}

		public static event Messages.EventHandler OnGotUserProfile;
		public static event Messages.EventHandler OnGotRemoteUserProfile;
		public static event Messages.EventHandler OnUserProfileError;
		public static event Messages.EventHandler OnSignedIn;
		public static event Messages.EventHandler OnSignedOut;
		public static event Messages.EventHandler OnSignInError;

		internal static bool s_SignedIn;
		// Set by a test's own call: a sign-in fails.
		internal static bool RefuseSignIn;

		public static bool IsSignedIn
		{
			get { return s_SignedIn; }
		}

		// Signs the player in: OnSignedIn (or, refused, OnSignInError) is raised by Main.Update a frame later.
		public static ErrorCode SignIn()
		{
			Main.Answer(() =>
			{
				s_SignedIn = !RefuseSignIn;
				UnityEngine.EngineLoop.Trace(s_SignedIn ? "signed in" : "sign-in failed");
				Messages.EventHandler answer = s_SignedIn ? OnSignedIn : OnSignInError;
				if (answer != null)
					answer(new Messages.PluginMessage());
			});
			return ErrorCode.NP_OK;
		}

		// A test's own call: the player is signed out; OnSignedOut is raised a frame later.
		internal static void SignOut()
		{
			s_SignedIn = false;
			Main.Answer(() =>
			{
				UnityEngine.EngineLoop.Trace("signed out");
				if (OnSignedOut != null)
					OnSignedOut(new Messages.PluginMessage());
			});
		}

		// No profile ever arrives.
		public static ErrorCode RequestUserProfile()
		{
			return ErrorCode.NP_OK;
		}

		public static UserProfile GetCachedUserProfile()
		{
			return new UserProfile();
		}

		public static RemoteUserProfile GetCachedRemoteUserProfile()
		{
			return new RemoteUserProfile();
		}
	}

	public class System
	{
		public static event Messages.EventHandler OnConnectionDown;
		public static event Messages.EventHandler OnConnectionUp;

		public static bool IsConnected
		{
			get { return false; }
		}
	}
}
