/*
 * Drives the menu of the player's saved custom tracks and the sharing of one of them to the
 * server. Start reads the closed tracks from PlayerPrefs, newest first. SetCurrentTrack cycles
 * through them, and each time it restarts the MontaPista preview coroutine with the chosen track's
 * design. StartRace hands the current track to static fields that the race scene reads, then loads
 * the loading scene. While the component is enabled it listens to ShareTrackManager state changes.
 * The private contest state decides whether a successful transaction finishes contest registration
 * or marks the current track as shared and saves it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Functionality_YourTracks : MonoBehaviour {
	
	private static Functionality_YourTracks _instance = null;
	/// <summary>
	/// Contest step shared by RegisterAndEnterTheContest and MessageSharingTrack. It becomes
	/// ACCEPTED after the rules request, SUBMITTED once registration completes, and returns to NONE
	/// after the share succeeds.
	/// </summary>
	private SMShareTrackContest shareTrackContest;
	
	public List<CustomTrackInfo> customTrackList = new List<CustomTrackInfo>();
	
	public CustomTrackInfo currentTrack;
	
	public int currentTrackIndex;
	
	//Script "MontaPista.cs" used to build the preview of the selected track
	public MontaPista trackPreviewLoader;
	public int totalTracks;
	public string trackName;
	public string trackDesign;
	public tk2dTextMesh errorMessage;
	
	public static Functionality_YourTracks Instance {
		get {
			return _instance;
		}
	}
	
	//0 -> none | 1 -> accepted | 2 -> submitted
	private enum SMShareTrackContest {
		NONE = 0,
		ACCEPTED = 1,
		SUBMITTED = 2
	}
	
	private void Awake() {
		
        // Keeps a single instance. A second copy destroys only this component, not its GameObject,
        // and Instance keeps pointing at the first copy.
        if(_instance != null && _instance != this) {
            Destroy(this);
        } else {
            _instance = this;
        }
		
		if (!MainScript.IsPlayerPrefsLoaded()) {
		    MainScript.LoadAllPlayerPrefsVariables();	
		}
    }
	
	//Manage YourTracks sharing events
	private void OnEnable() {
		ShareTrackManager.onChangedState += MessageSharingTrack;
	}
	
	private void OnDisable() {
		ShareTrackManager.onChangedState -= MessageSharingTrack;
	}
	
	//Loads the list of custom tracks and previews the first one
	void Start() {
		customTrackList = GetCustomTrackList();
		currentTrackIndex = 0;
		
		// With no saved tracks, currentTrack keeps its previous value and no preview is started.
		if (customTrackList.Count > 0) {
			currentTrack = customTrackList [currentTrackIndex];
		}
		totalTracks = customTrackList.Count;
		
		if (trackPreviewLoader && totalTracks > 0 ) {
		    // The preview coroutine is stopped by name before pistaTracado is replaced, so a build
		    // for the previous design does not keep running. StopCoroutine with a string stops
		    // only coroutines started by name, which is why StartCoroutine also uses the string.
		    trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
		    trackPreviewLoader.pistaTracado = currentTrack.TrackDesign;
		    trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
	    }
	}
	
	
	//Cycles through the list to select the current track
	public void SetCurrentTrack(bool pageUp) {
		
		// Wraps at both ends. With 3 tracks, paging up from index 2 goes to 0 and paging down from
		// 0 goes to 2.
		if (pageUp) {
		    if (currentTrackIndex < customTrackList.Count - 1) {
		 	    currentTrackIndex = currentTrackIndex + 1;
		    }
		    else {
		 	    currentTrackIndex = 0;
		    }
		} else {
		   if (currentTrackIndex > 0) {
			   currentTrackIndex = currentTrackIndex - 1 ;
		   } else {
			   currentTrackIndex = customTrackList.Count - 1;
		   }
		}
		
        currentTrack = customTrackList [currentTrackIndex];
	
	    if (trackPreviewLoader) {
		    trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
            trackPreviewLoader.pistaTracado = currentTrack.TrackDesign;
		    trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
	    }
	}
	
	//Starts the race on the chosen track through the loading scene
	public void StartRace() {
		// Fills every static field the race scene reads before the scene changes. The design goes
		// to PistaPlayerEd both as an int array and as the whole CustomTrackInfo, and the loading
		// scene is told to continue to PistaPlayer_plus.
		MainScript.cenaRetornoPlayerTrack = Application.loadedLevelName;
		MainScript.currentGameMode = MainScript.GameModes.YourTracks;
		TrackEditor.Pistanome = currentTrack.TrackName;
		PistaPlayerEd.pistaPlayerVec = PlayerPrefsX.ConvertStringtoIntArray(currentTrack.TrackDesign);
		PistaPlayerEd.customTrackInfo = currentTrack;
		MainScript.isCustomTrack = true;
		Navigation_Loading.nextLevel = "PistaPlayer_plus";
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	//Generates the list of CustomTrackInfo using PlayerPrefs
	public static List<CustomTrackInfo> GetCustomTrackList() {
		
		List<CustomTrackInfo> result = new List<CustomTrackInfo>();
		
		result.Clear();
		
		string[] trackNamesList = PlayerPrefsX.GetStringArray("pistaNomes", string.Empty, 0);
		
		//Show the latest saved tracks on top
		for (int i=trackNamesList.Length-1 ; i>=0 ; --i) {
			
			// Names with no stored info array are skipped, and only tracks whose IsClosed is true
			// are listed, so the result can be shorter than pistaNomes.
			if (PlayerPrefsX.HasKey(trackNamesList[i] + "_trackInfo")) {
				
				CustomTrackInfo customTrack = new CustomTrackInfo(PlayerPrefsX.GetStringArray(trackNamesList[i] + "_trackInfo"));
				
				if (customTrack.IsClosed) {
					result.Add(customTrack);
				}
				
				
			}
			
		}
		
		return result;
	}
	
	public void RegisterAndEnterTheContest() {
		
		if (ShareTrackManager.Instance == null) {
			return;
		}
		
		// The e-mail is checked before any request is sent; if it is invalid, only the
		// invalid-e-mail hint is shown. Setting ACCEPTED makes the next successful transaction
		// count as the contest registration.
		if (HTRUtils.IsValidEmail(Navigation_RaceYourTracks.Instance.yourTracks_Popup_PlayerEmail.Text.ToString())) {
		    ShareTrackManager.Instance.RequestShareTrackContestRules(Navigation_RaceYourTracks.Instance.yourTracks_Popup_PlayerEmail.Text.ToString(), MainScript.PLATFORM, MainScript.VERSION);
			shareTrackContest = SMShareTrackContest.ACCEPTED;
		} else {
			Navigation_RaceYourTracks.Instance.ToggleInvalidEmailInfo(true);
		}
	}
	
	private void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message) {
		if (state == ServerManager.SMStates.REQUEST) {
			Navigation_RaceYourTracks.Instance.raceYourTracksPanelManager.DismissAll(Navigation_RaceYourTracks.Instance.PANEL_RACE_YOUR_TRACKS_TRACK_SHARING);
			SimpleAndroidHelper.SetEscapeMethod(null, String.Empty);
		}
        else if (state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT) {
			// Failures and timeouts share one panel. Without a message the connection text is
			// shown; otherwise the server's msgError is shown in upper case (or the connection
			// text if msgError is null), followed by a TRY AGAIN line.
			if (message==null)
			  errorMessage.text = "AN ERROR OCCURRED. PLEASE CHECK YOUR INTERNET CONNECTION.";
			else {
				print("error message "+((message.msgError!=null)?(message.msgError.ToUpper()):"nada")+" .;");
			  errorMessage.text = (message.msgError!=null)?(message.msgError.ToUpper()):"PLEASE CHECK YOUR INTERNET CONNECTION";
                errorMessage.text+= "\nTRY AGAIN!";
			}
			Navigation_RaceYourTracks.Instance.raceYourTracksPanelManager.BringPanel(Navigation_RaceYourTracks.Instance.PANEL_RACE_YOUR_TRACKS_TRACK_SHARE_FAILED);
			SimpleAndroidHelper.SetEscapeMethod(Navigation_RaceYourTracks.Instance, "CancelPopups");
		} else if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK) {
			
			// The first success after RegisterAndEnterTheContest answers the rules request. It
			// saves the contest settings, hands over to ShareTrackAfterRegister and moves to
			// SUBMITTED, without showing the shared panel.
			if (shareTrackContest == SMShareTrackContest.ACCEPTED) {
				
				SendStatistics.send("ShareTrackContest_Accepted");
				Navigation_Intermediate.SaveContestSettings();
				Navigation_RaceYourTracks.Instance.ShareTrackAfterRegister();
				shareTrackContest = SMShareTrackContest.SUBMITTED;
				
			} else {
				
				if (shareTrackContest == SMShareTrackContest.SUBMITTED) {
					MainScript.isParticipatingContest = 1;
				    Navigation_Intermediate.SaveContestSettings();
				    shareTrackContest = SMShareTrackContest.NONE;
			    }
				
			    Navigation_RaceYourTracks.Instance.raceYourTracksPanelManager.BringPanel(Navigation_RaceYourTracks.Instance.PANEL_RACE_YOUR_TRACKS_TRACK_SHARED_WARNING);
			    SimpleAndroidHelper.SetEscapeMethod(Navigation_RaceYourTracks.Instance, "CancelPopups");
			    // The server's id and track version are written onto the current track, which is
			    // then saved again under its _trackInfo key; int.Parse throws if id is not a whole
			    // number.
			    Instance.currentTrack.TrackID = int.Parse(message.id);
				Instance.currentTrack.TrackVersion = message.trackVersion;
				Instance.currentTrack.IsShared = true;
				SendStatistics.send("CustomTrack_Share");
				PlayerPrefsX.SetStringArray(Instance.currentTrack.TrackName + "_trackInfo", Instance.currentTrack.ToStringArray());
				Navigation_RaceYourTracks.Instance.UpdateInterfaceInfo();
				
				MainScript.numberTracksShared ++;
				PlayerPrefsX.SetInt(MainScript.KEY_NUMER_TRACKS_SHARED, MainScript.numberTracksShared);
				PlayerPrefsX.Save();
				
				// Each check reports its achievement when the saved share count has reached the
				// threshold and the matching key is absent; for example, the fifth share passes
				// the first check.
				if (MainScript.numberTracksShared >= 5 && !PlayerPrefsX.HasKey(MainScript.KEY_SHARE_5_TRACKS)) {
					GameCenter.Instance.ReportAchievement(GameCenter.share_5_tracks);
				}
				
				if (MainScript.numberTracksShared >= 20 && !PlayerPrefsX.HasKey(MainScript.KEY_SHARE_20_TRACKS)) {
					GameCenter.Instance.ReportAchievement(GameCenter.share_20_tracks);
				}
			}
		}
	}
}
