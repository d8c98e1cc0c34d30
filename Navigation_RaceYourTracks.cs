/*
 * Drives the screen where the player browses their custom tracks, races or edits the selected one,
 * and shares it online, sometimes after a contest registration prompt. Start loads stored
 * preferences if needed and then starts a delayed coroutine that resets the panels and fills the
 * labels from Functionality_YourTracks' current track. Sharing waits one frame and then either
 * opens the contest warning or sends a create-or-update request through ShareTrackManager. The
 * Android back button is rebound to CallMainMenu or CancelPopups as pop-ups open and close.
 * tryingToShareTrack is set when sharing starts and cleared on reset or cancel.
 */
using UnityEngine;
using System.Collections;
using System;

public class Navigation_RaceYourTracks : MonoBehaviour
{
	public SimplePanelTransitionManager raceYourTracksPanelManager;
	
	public GameObject PANEL_RACE_YOUR_TRACKS;
	public GameObject PANEL_RACE_YOUR_TRACKS_NO_TRACK_WARNING;
	public GameObject PANEL_RACE_YOUR_TRACKS_CONTEST_WARNING;
	public GameObject PANEL_RACE_YOUR_TRACKS_CONTEST_EMAIL_FORM;
	public GameObject PANEL_RACE_YOUR_TRACKS_TRACK_SHARED_WARNING;
	public GameObject PANEL_RACE_YOUR_TRACKS_TRACK_SHARED_AND_CONTEST_WARNING;
	public GameObject PANEL_RACE_YOUR_TRACKS_TRACK_SHARE_FAILED;
	public GameObject PANEL_RACE_YOUR_TRACKS_TRACK_SHARING;
	public GameObject PANEL_RACE_YOUR_TRACKS_POP_UPS;
	
	public tk2dTextMesh yourTracksTrackName;
	public tk2dTextMesh yourTracksPlayerBestLap;
	
	public GameObject yourTracks_Rank_PlayerPosition_first;
	public GameObject yourTracks_Rank_PlayerPosition_second;
	public GameObject yourTracks_Rank_PlayerPosition_third;
	
	public GameObject yourTracks_ShareButton;
	public GameObject yourTracks_SharedLabel;
	
	public tk2dTextMesh yourTracks_PopUp_TrackName;
	public Transform yourTracks_PopUp_TrackModelPosition;
	
	public tk2dTextMesh yourTracks_Track_BestPlayerName;
	public tk2dTextMesh yourTracks_Track_BestPlayerTime;
	public tk2dTextMesh yourTracks_Track_PlayerTotalTime;
	public tk2dSlicedSprite yourTracks_Track_PlayerTotalTime_Label;
	public GameObject yourTracks_Track_BestPlayerYou;
	
	public tk2dUITextInput yourTracks_Popup_PlayerEmail;
	public GameObject yourTracks_ContestInvalidEmailInfo;
	public tk2dTextMesh yourTracks_EmailForm_TrackName;
	
	public bool tryingToShareTrack;
	
	private static Navigation_RaceYourTracks _instance = null;
    public static Navigation_RaceYourTracks Instance
    {
        get { return _instance; }
    }
	
	void Awake ()
	{
		// The first instance becomes the singleton; a later duplicate destroys only this
		// component, not its GameObject.
		if (_instance != null && _instance != this)
		{
			Destroy (this);
		}
		else
		{
			_instance = this;
		}
	}

	// Use this for initialization
	void Start ()
	{
		if ( !MainScript.IsPlayerPrefsLoaded() )
		{
			MainScript.LoadAllPlayerPrefsVariables();
		}
		
		tryingToShareTrack = false;
		
		InitializeYourTracks();
		Navigation_Intermediate.LoadContestSettings();
		SimpleAndroidHelper.SetEscapeMethod(this,"CallMainMenu");
	}
	
	IEnumerator CallNoTracksWarning()
	{
		yield return new WaitForSeconds (2.0f);
		
		// This runs two seconds after the no-track warning appears, then switches to the pop-up
		// panel with the track name hidden, since there is no track to name.
		raceYourTracksPanelManager.DismissAll(PANEL_RACE_YOUR_TRACKS_NO_TRACK_WARNING);
		
		PANEL_RACE_YOUR_TRACKS_POP_UPS.gameObject.SetActive(true);
		yourTracks_PopUp_TrackName.gameObject.SetActive(false);
		raceYourTracksPanelManager.BringPanel(PANEL_RACE_YOUR_TRACKS_POP_UPS,false);
		
		SimpleAndroidHelper.SetEscapeMethod(this,"CallMainMenu");
	}
	
	bool CheckContestWarning()
	{
		// Returns true when there are no tracks, or when the player is not in the contest and the
		// warning has been shown fewer than TIMES_TO_SHOW_CONTEST_WARNING times. For example, with
		// a limit of 3 and contestWarningTimes already 3, it returns false and the track is shared
		// directly.
		if ( Functionality_YourTracks.Instance.customTrackList.Count > 0 )
		{
			if (MainScript.isParticipatingContest != 1 && MainScript.contestWarningTimes < MainScript.TIMES_TO_SHOW_CONTEST_WARNING)
			{
				return true;
			}
			return false;
		}
		return true;
	}
	
	public void InitializeYourTracks()
	{
		StartCoroutine (CallInitializeYourTracks ());
	}
	
	IEnumerator CallInitializeYourTracks()
	{
		yield return new WaitForSeconds (.15f);
		tryingToShareTrack = false;
		PANEL_RACE_YOUR_TRACKS_POP_UPS.SetActive(false);
		raceYourTracksPanelManager.DismissPanel(PANEL_RACE_YOUR_TRACKS_POP_UPS);
		raceYourTracksPanelManager.DismissAll(PANEL_RACE_YOUR_TRACKS);
		
		// currentPanel is set by hand so the manager treats the main panel as active after the
		// dismissals.
		raceYourTracksPanelManager.currentPanel = PANEL_RACE_YOUR_TRACKS;
		UpdateInterfaceInfo();

		// With an empty list, UpdateInterfaceInfo has already brought the no-track warning; this
		// coroutine later replaces it.
		if ( Functionality_YourTracks.Instance.customTrackList.Count <= 0 )
		{
			StartCoroutine(CallNoTracksWarning());
		}
	}

	public void CancelPopups()
	{
		tryingToShareTrack = false;
		raceYourTracksPanelManager.DismissPanel(PANEL_RACE_YOUR_TRACKS_POP_UPS);
		raceYourTracksPanelManager.DismissAll(PANEL_RACE_YOUR_TRACKS);
		
		SimpleAndroidHelper.SetEscapeMethod(this,"CallMainMenu");
	}
	
	public void YourTracksTracksPageUp()
	{
		// true and false step the selection in opposite directions; the labels are refreshed at
		// once so they match the new current track.
		Functionality_YourTracks.Instance.SetCurrentTrack(true);
		UpdateInterfaceInfo();
	}
	
	public void YourTracksTracksPageDown()
	{
		Functionality_YourTracks.Instance.SetCurrentTrack(false);
		UpdateInterfaceInfo();
	}
	
	public void UpdateInterfaceInfo()
	{
		// Returns before reading currentTrack, so nothing below runs when the list is empty.
		if ( Functionality_YourTracks.Instance.customTrackList.Count <= 0 )
		{
			raceYourTracksPanelManager.BringPanel(PANEL_RACE_YOUR_TRACKS_NO_TRACK_WARNING);
			return;
		}
		
		//UPDATE TRACK INFO
		yourTracksTrackName.text = Functionality_YourTracks.Instance.currentTrack.TrackName;
		yourTracksTrackName.Commit();
		
		yourTracks_PopUp_TrackName.gameObject.SetActive(true);
		yourTracks_PopUp_TrackName.text = Functionality_YourTracks.Instance.currentTrack.TrackName;
		yourTracks_PopUp_TrackName.Commit();
		
		yourTracksPlayerBestLap.text = HTRUtils.FmtTime (Functionality_YourTracks.Instance.currentTrack.BestLap);
		yourTracksPlayerBestLap.Commit();
		
		// Exactly one of the label and the button is visible, so only unshared tracks offer
		// sharing.
		if (Functionality_YourTracks.Instance.currentTrack.IsShared)
		{
			yourTracks_SharedLabel.SetActive(true);
			yourTracks_ShareButton.SetActive(false);
		}
		else
		{
			yourTracks_SharedLabel.SetActive(false);
			yourTracks_ShareButton.SetActive(true);
		}
	}
	
	
	public void StartYourTracksRace()
	{
		Navigation_Intermediate.StartRace(Navigation_Intermediate.RaceType.YourTracks);
	}

	public void EditThisTrack()
	{
		Navigation_Intermediate.EditTrack(Functionality_YourTracks.Instance.currentTrack);
		CallTrackEditor ();
	}
	
	public void ShareThisTrack()
	{
		tryingToShareTrack = true;
		StartCoroutine(CallingShareThisTrack());
	}
	
	IEnumerator CallingShareThisTrack()
	{
		//Wait for the panel animation to finish so the Dialog windows can be displayed  
		yield return null;
		
		// Each call that shows the warning also raises the counter, so the prompt stops once the
		// limit is reached, unless there are no tracks.
		if ( CheckContestWarning() )
		{
			CallRegisterInContestAndShareThisTrack();
		}
		else
		{
			TryShareTrack();
		}
	}
	
	public void TryShareTrack()
	{
		CustomTrackInfo track = Functionality_YourTracks.Instance.currentTrack;
		// A positive TrackID means the track already has a server record and is updated. An ID of
		// 0 creates a new one and is sent as the string "0".
		ShareTrackManager.Action action = (track.TrackID > 0) ? ShareTrackManager.Action.UPDATE : ShareTrackManager.Action.CREATE;
		// Falls back to "PLAYER" when no name is stored, so the request never carries an empty
		// name.
		string name = (!string.IsNullOrEmpty( MainScript.PlayerName )) ? MainScript.PlayerName : "PLAYER";
		bool checkDuplicates = false;
		// Sends "1" or "0" depending only on whether an email key exists, not on its value.
		string hasEmail = (PlayerPrefsX.HasKey (MainScript.KEY_PLAYER_EMAIL)) ? "1" : "0";
		ShareTrackManager.Instance.RequestShareTrack ( action, track.TrackID.ToString (), name, track.TrackName, track.TrackDesign, 
		                                               MainScript.PLATFORM, MainScript.VERSION, MainScript.STORE, checkDuplicates, hasEmail
		                                             );
	}
	
	public void CallContestEmailForm()
	{
		raceYourTracksPanelManager.BringPanel(PANEL_RACE_YOUR_TRACKS_CONTEST_EMAIL_FORM);
		
		SimpleAndroidHelper.SetEscapeMethod(this,"CancelPopups");
	}
	
	public void CallRegisterInContestAndShareThisTrack()
	{
		// The counter is saved by SaveContestSettings below, so it persists across sessions.
		MainScript.contestWarningTimes++;
		
		// Puts placeholder text into the email field each time the form is prepared.
		yourTracks_Popup_PlayerEmail.Text = "your email...";
		yourTracks_EmailForm_TrackName.text = Functionality_YourTracks.Instance.currentTrack.TrackName.ToString();
		yourTracks_EmailForm_TrackName.Commit();
		
		raceYourTracksPanelManager.BringPanel(PANEL_RACE_YOUR_TRACKS_CONTEST_WARNING);
		Navigation_Intermediate.SaveContestSettings();
		
		SimpleAndroidHelper.SetEscapeMethod(this,"CancelPopups");
	}
	
	public void RegisterInContestAndShareThisTrack()
	{
		// Hides any earlier invalid-email hint before a new registration attempt.
		ToggleInvalidEmailInfo(false);
		Functionality_YourTracks.Instance.RegisterAndEnterTheContest();
	}
	
	public void ToggleInvalidEmailInfo( bool _active ){
		yourTracks_ContestInvalidEmailInfo.SetActive(_active);
	}
	
	public void ShareTrackAfterRegister()
	{
		TryShareTrack ();
	}
	
	public void GoBack()
	{
		InitializeYourTracks();
	}
	
	public void CallMainMenu()
	{
		// Both scene changes go through the loading scene, which reads nextLevel to decide what to
		// open next.
		Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	public void CallTrackEditor()
	{
		Navigation_Loading.nextLevel = "TrackEditor_Plus_Mobile_New";
		// This is set before LoadLevel, so it holds this screen's scene name and not the loading
		// scene's.
		Navigation_TrackEditor.cameFromScene = Application.loadedLevelName;
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
}
