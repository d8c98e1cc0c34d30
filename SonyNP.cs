using System;
using Sony.NP;
using UnityEngine;

/// <summary>
/// Persistent bridge to the NP toolkit. Off PSP2 most queries return fixed answers (signed in,
/// unrestricted, not under age) so other platforms can run.
/// </summary>
public class SonyNP : MonoBehaviour {
	
	private static SonyNP _instance;
	
	public enum StatusProfile { NONE, REQUESTING, FINISHED_OK, FINISHED_ERROR };
	
	public static SonyNP Instance {
		get { return _instance; }
	}
	
	public static float MAX_TIMEOUT_REQUEST_PROFILE = 5.0f;
	
	public string debug;
	
	private string onlineID;
	private int contentRestricted, chatRestricted, age;
	/// <summary>
	/// Read only by IsConnected when not on PSP2.
	/// </summary>
	public bool connection = true;
	
	private StatusProfile requestProfile;
	
	public static event Action callbackAfterSignIn;
	public static event Action callbackAfterSignOut;
	public static event Action callbackSignInError;
	public static event Action callbackConnectionDown;
	public static event Action callbackConnectionUp;
	
	#region Accessors
	
	/// <summary>
	/// The setter always stores the value, but the stored ID is only returned on PSP2.
	/// </summary>
	public string UserOnlineID {
		get {
			if (Application.platform == RuntimePlatform.PSP2)
				return onlineID;
			else
				return MainScript.PlayerName;
		}
		set { onlineID = value; }
	}
	
	#endregion
	
	#region Monobehaviour Methods
	
	private void Awake() {
		// The last instance to wake replaces any earlier one; nothing here stops a second copy
		// from existing.
		_instance = this;
		
		requestProfile = StatusProfile.NONE;
		
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Every subscription here has a matching removal in OnDisable; keep both lists in step or
	/// handlers fire twice after re-enabling.
	/// </summary>
	private void OnEnable() {
		if (Application.platform == RuntimePlatform.PSP2) {
			// Trophy events
			Sony.NP.Trophies.OnGotGameInfo += OnTrophyGotGameInfo;
			Sony.NP.Trophies.OnGotGroupInfo += OnTrophyGotGroupInfo;
			Sony.NP.Trophies.OnGotTrophyInfo += OnTrophyGotTrophyInfo;
			Sony.NP.Trophies.OnGotProgress += OnTrophyGotProgress;
			Sony.NP.Trophies.OnAwardedTrophy += OnAwardedTrophy;
			Sony.NP.Trophies.OnAwardTrophyFailed += OnAwardedTrophyFailed;
			Sony.NP.Trophies.OnAlreadyAwardedTrophy += OnAlreadyAwardedTrophy;
			Sony.NP.Trophies.OnUnlockedPlatinum += OnUnlockedPlatinum;

			// User events
			Sony.NP.User.OnGotUserProfile += OnUserGotProfile;
			Sony.NP.User.OnGotRemoteUserProfile += OnGotRemoteUserProfile;
			Sony.NP.User.OnUserProfileError += OnUserProfileError;
			Sony.NP.User.OnSignedIn += OnSignedIn;
			Sony.NP.User.OnSignedOut += OnSignedOut;
			Sony.NP.User.OnSignInError += OnSignInError;
			
			// System events
			Sony.NP.System.OnConnectionDown += OnConnectionDown;
			Sony.NP.System.OnConnectionUp += OnConnectionUp;
		}
	}
	
	private void OnDisable() {
		if (Application.platform == RuntimePlatform.PSP2) {
			// Trophy events
			Sony.NP.Trophies.OnGotGameInfo -= OnTrophyGotGameInfo;
			Sony.NP.Trophies.OnGotGroupInfo -= OnTrophyGotGroupInfo;
			Sony.NP.Trophies.OnGotTrophyInfo -= OnTrophyGotTrophyInfo;
			Sony.NP.Trophies.OnGotProgress -= OnTrophyGotProgress;
			Sony.NP.Trophies.OnAwardedTrophy -= OnAwardedTrophy;
			Sony.NP.Trophies.OnAwardTrophyFailed -= OnAwardedTrophyFailed;
			Sony.NP.Trophies.OnAlreadyAwardedTrophy -= OnAlreadyAwardedTrophy;
			Sony.NP.Trophies.OnUnlockedPlatinum -= OnUnlockedPlatinum;

			// User events
			Sony.NP.User.OnGotUserProfile -= OnUserGotProfile;
			Sony.NP.User.OnGotRemoteUserProfile -= OnGotRemoteUserProfile;
			Sony.NP.User.OnUserProfileError -= OnUserProfileError;
			Sony.NP.User.OnSignedIn -= OnSignedIn;
			Sony.NP.User.OnSignedOut -= OnSignedOut;
			Sony.NP.User.OnSignInError -= OnSignInError;
			
			// System events
			Sony.NP.System.OnConnectionDown -= OnConnectionDown;
			Sony.NP.System.OnConnectionUp -= OnConnectionUp;
		}
	}
	
	// Use this for initialization
	private void Start () {
		if (Application.platform == RuntimePlatform.PSP2) {
			// Subscribed before Initialize so the handler is already attached when initialization
			// reports back.
			Sony.NP.Main.OnNPInitialized += OnNPInitialized;
			
			Sony.NP.Main.enableInternalLogging = true;
			Sony.NP.Main.OnLog += OnLog;
			Sony.NP.Main.OnLogWarning += OnLogWarning;
			Sony.NP.Main.OnLogError += OnLogError;
			
			// Flags are bit values combined with OR.
			int createFlags = Main.kNpToolkitCreate_CacheTrophyIcons | Main.kNpToolkitCreate_NoRanking;
			
			Sony.NP.Main.Initialize(createFlags);
			
			debug = "Calling Start()";
		}
	}
	
	private void Update() {
		if (Application.platform == RuntimePlatform.PSP2) {
			// Call NP main plugin update, IMPORTANT!
			Sony.NP.Main.Update();
		}
	}
	
	private void OnGUI() {
	}
	
	#endregion
	
	// Awards a trophy on connection
	public void AwardTrophy(int idxTrophy) {
		if (Application.platform == RuntimePlatform.PSP2) {
			debug = "Calling AwardTrophy()";
			// The result arrives later through OnAwardedTrophy or OnAwardTrophyFailed.
			// MarkTrophyAwarded maps only indices 0 to 10.
			Sony.NP.Trophies.AwardTrophy(idxTrophy);
		}
	}
	
	// Requests user to sign in
	public void UserSignIn() {
		debug = "Calling UserSignIn()";
		if (Application.platform == RuntimePlatform.PSP2)
			Sony.NP.User.SignIn();
	}
	
	// Returns true if user is signed in
	public bool IsUserSignedIn() {
		if (Application.platform == RuntimePlatform.PSP2)
			return Sony.NP.User.IsSignedIn;
		else
			return true;
	}
	
	// Returns true if user has chat or a content restriction
	public bool IsUserContentRestricted() {
		if (Application.platform == RuntimePlatform.PSP2)
			return contentRestricted == 1 || chatRestricted == 1;
		else
			return false;
	}
	
	// Returns true if user is under rate
	public bool IsUserUnderRate() {
		if (Application.platform == RuntimePlatform.PSP2)
			return age < 6;
		else
			return false;
	}
	
	// Request client to get profile
	// Returns false if some error happen
	public bool RequestUserProfile() {
		if (Application.platform == RuntimePlatform.PSP2) {
			ErrorCode errorCode = Sony.NP.User.RequestUserProfile();
			// The status becomes REQUESTING even when the call fails. The caller must check the
			// return value, because no later event may move the status on.
			requestProfile = StatusProfile.REQUESTING;
			
			if (errorCode != ErrorCode.NP_OK) {
				return false;
			}
		}
		
		// Off PSP2 the status is left unchanged and success is reported.
		return true;
	}
	
	// Returns status of requesting profile
	public StatusProfile GetStatusRequestProfile() {
		return requestProfile;
	}
	
	#region Event Handlers

	// Initialized
	private void OnNPInitialized(Sony.NP.Messages.PluginMessage msg) {
		debug = "INITIALIZED: " + msg.Text;
		
		// Login user automatically
		Sony.NP.User.SignIn();
	}

	// Log
	private void OnLog(Sony.NP.Messages.PluginMessage msg) {
		debug = "LOG: " + msg.Text;
	}

	// Log warning
	private void OnLogWarning(Sony.NP.Messages.PluginMessage msg) {
		debug = "WARNING: " + msg.Text;
	}

	// Log error
	private void OnLogError(Sony.NP.Messages.PluginMessage msg) {
		debug = "ERROR: " + msg.Text;
	}

	// Got game info
	private void OnTrophyGotGameInfo(Sony.NP.Messages.PluginMessage msg) {
	}

	// Got group info
	private void OnTrophyGotGroupInfo(Sony.NP.Messages.PluginMessage msg) {
	}

	// Got trophy info
	private void OnTrophyGotTrophyInfo(Sony.NP.Messages.PluginMessage msg) {
	}

	// Trophy progress
	private void OnTrophyGotProgress(Sony.NP.Messages.PluginMessage msg) {
	}

	// Trophy awarded
	private void OnAwardedTrophy(Sony.NP.Messages.PluginMessage msg) {
		MarkTrophyAwarded(msg);
	}

	// Trophy award FAILED
	private void OnAwardedTrophyFailed(Sony.NP.Messages.PluginMessage msg) {
		debug = "FALHA AO RECEBER TROFEU: " + msg.Text;
	}

	// Trophy already acquired
	// This can happen when a user deletes a user data save that has the trophy information
	// Thus we just get a notifaction that the trophy that should be sent has already been sent
	private void OnAlreadyAwardedTrophy(Sony.NP.Messages.PluginMessage msg) {
		debug = "RECEBEU TROFEU COM SUCESSO";
		// Also recorded locally, so the saved data catches up with a trophy the console already
		// holds.
		MarkTrophyAwarded(msg);
	}

	// Platinum trophy acquired
	private void OnUnlockedPlatinum(Sony.NP.Messages.PluginMessage msg) {
	}
	
	// Helper method to mark trophies as awarded
	// The unique ID of the awarded trophy is stored inside msg in the int field
	private void MarkTrophyAwarded(Sony.NP.Messages.PluginMessage msg) {
		// Convert Trophy ID to my own saved resource string
		string strKeyTrophy = null;
		
		// Indices outside 0 to 10 match no case, leave the key null and save nothing.
		switch (msg.Int) {
		case 0: 	// Beat your first track
			strKeyTrophy = MainScript.KEY_BEAT_FIRST_TRACK;
			break;
		case 1: 	// Novice racer
			strKeyTrophy = MainScript.KEY_NOVICE_RACER;
			break;
		case 2: 	// Advanced racer
			strKeyTrophy = MainScript.KEY_ADVANCED_RACER;
			break;
		case 3: 	// PRO racer
			strKeyTrophy = MainScript.KEY_PRO_RACER;
			break;
		case 4: 	// Skilled Racer
			strKeyTrophy = MainScript.KEY_SKILLED_RACER;
			break;
		case 5: 	// Piece of cake
			strKeyTrophy = MainScript.KEY_PIECE_OF_CAKE;
			break;
		case 6: 	// Share 5 tracks
			strKeyTrophy = MainScript.KEY_SHARE_5_TRACKS;
			break;
		case 7: 	// Share 20 tracks
			strKeyTrophy = MainScript.KEY_SHARE_20_TRACKS;
			break;
		case 8: 	// Download 20 tracks
			strKeyTrophy = MainScript.KEY_DOWNLOAD_20_TRACKS;
			break;
		case 9: 	// Download 50 tracks
			strKeyTrophy = MainScript.KEY_DOWNLOAD_50_TRACKS;
			break;
		case 10: 	// Download 100 tracks
			strKeyTrophy = MainScript.KEY_DOWNLOAD_100_TRACKS;
			break;
		}
		
		if (!string.IsNullOrEmpty(strKeyTrophy)) {
			// The value stored is the trophy index itself. For example, trophy 3 stores 3 under
			// KEY_PRO_RACER.
			PlayerPrefsX.SetInt(strKeyTrophy, msg.Int);
			PlayerPrefsX.Save();
		}
	}
	
	// User got profile
	private void OnUserGotProfile(Sony.NP.Messages.PluginMessage msg) {
		// Lets get the users profile and keep some attributes
		User.UserProfile profile = Sony.NP.User.GetCachedUserProfile();
		
		UserOnlineID = profile.onlineID;
		contentRestricted = profile.contentRestricted;
		chatRestricted = profile.chatRestricted;
		age = profile.age;
		// Set only after all fields are copied, so a caller polling the status sees complete data.
		requestProfile = StatusProfile.FINISHED_OK;
	}
	
	// We got some remote users profile info
	// As defined on send, this is only a subset of the users profile as defined by the RemoteUserProfile
	// structure.  See documentation for the RemoteUserProfile structure for more info
	private void OnGotRemoteUserProfile(Sony.NP.Messages.PluginMessage msg) {
		// Lets get the remote users profile and keep its online ID
		User.RemoteUserProfile profile = Sony.NP.User.GetCachedRemoteUserProfile();
		
		// This overwrites the signed-in user's stored ID with the remote user's ID.
		UserOnlineID = profile.onlineID;
	}
	
	// There was an error with retrieving the users profile
	private void OnUserProfileError(Sony.NP.Messages.PluginMessage msg) {
		requestProfile = StatusProfile.FINISHED_ERROR;
	}
	
	// User is signed in to PSN successfully
	private void OnSignedIn(Sony.NP.Messages.PluginMessage msg) {
		// Subscribers run before the profile request, so they still see the previous profile
		// values.
		if (callbackAfterSignIn != null)
			callbackAfterSignIn();
		RequestUserProfile();
	}
	
	// User is signed out to PSN successfully
	private void OnSignedOut(Sony.NP.Messages.PluginMessage msg) {
		if (callbackAfterSignOut != null)
			callbackAfterSignOut();
	}
	
	// Invoked if error happen while signing in to PSN
	private void OnSignInError(Sony.NP.Messages.PluginMessage msg) {
		if (callbackSignInError != null)
			callbackSignInError();
	}
	
	// Invoked when connection is up
	private void OnConnectionUp(Sony.NP.Messages.PluginMessage msg) {
		if (callbackConnectionUp != null)
			callbackConnectionUp();
	}
	
	// Invoked when connection is down
	private void OnConnectionDown(Sony.NP.Messages.PluginMessage msg) {
		if (callbackConnectionDown != null)
			callbackConnectionDown();
	}
	
	#endregion
	
	public bool IsConnected()
	{
		if(Application.platform == RuntimePlatform.PSP2)
		{
			return Sony.NP.System.IsConnected;
		}
		else
		{
			return connection;
		}
	}
}
