// Stand-in for Sony's PS Vita NP toolkit plug-in (Sony.NP): these paths run only on PS Vita; nobody is signed in, trophies are ignored.

#pragma warning disable 67 // most events are never raised: there is no PSN here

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

		public static ErrorCode Initialize(int createFlags)
		{
			return ErrorCode.NP_OK;
		}

		public static void Update()
		{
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

		public static bool IsSignedIn
		{
			get { return false; }
		}

		// Signing in fails at once: there is no PSN.
		public static ErrorCode SignIn()
		{
			if (OnSignInError != null)
				OnSignInError(new Messages.PluginMessage { Text = "not signed in" });
			return ErrorCode.NP_OK;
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
