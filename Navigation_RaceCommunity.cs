/*
 * Drives the community tracks screen. Three tabs (newest, top rated and downloaded) ask
 * Functionality_Community for a list, and UpdateInterface shows the current track's name, best
 * lap, owner, download count and average rating. The action buttons switch between Download and
 * Race/Rate/Delete depending on whether Navigation_Intermediate reports the track as already
 * downloaded. Download, delete, rate and delete-confirmation actions each bring their own panel
 * and then the shared pop-ups container through raceCommunityPanelManager, and DoneBackMainPainel
 * closes them and returns to the main community panel. Connecting and error states use their own
 * panels.
 */
using UnityEngine;

public class Navigation_RaceCommunity : MonoBehaviour
{
	public SimplePanelTransitionManager raceCommunityPanelManager;
	static Navigation_RaceCommunity _instance = null;
	/// <summary>
	/// The star count chosen in the rate panel, from 1 to 5. The SetRateStarsTo methods set it and
	/// RateThisTrack sends it.
	/// </summary>
	public int STARS_SELECTED_TO_RATE = 1;
	
	public static Navigation_RaceCommunity Instance {
		get { return _instance; }
	}
	
	public GameObject PANEL_RACE_COMMNITY_CONNECTING;
	public GameObject PANEL_RACE_COMMNITY_ERROR;
	public GameObject PANEL_RACE_COMMUNITY;
	public GameObject PANEL_RACE_COMMUNITY_NO_DOWNLOADED_TRACKS;
	public GameObject PANEL_RACE_COMMUNITY_DOWNLOAD_SUCCESS_WARNING;
	public GameObject PANEL_RACE_COMMUNITY_DOWNLOAD_FAIL_WARNING;
	public GameObject PANEL_RACE_COMMUNITY_RATE;
	public GameObject PANEL_RACE_COMMUNITY_RATE_SUCCESS_WARNING;
	public GameObject PANEL_RACE_COMMUNITY_RATE_FAIL_WARNING;
	public GameObject PANEL_RACE_COMMUNITY_DELETE_SUCCESS_WARNING;
	public GameObject PANEL_RACE_COMMUNITY_POP_UPS;
	public GameObject PANEL_RACE_COMMUNITY_USER_GENERATED_CONTENT_WARNING;
	public GameObject PANEL_RACE_COMMUNITY_DELETE_CONFIRMATION;
	
	public GameObject topBtn_Community_Newest;
	public GameObject topBtn_Community_Newest_ButtonArrow;
	public GameObject topBtn_Community_TopRated;
	public GameObject topBtn_Community_TopRated_ButtonArrow;
	public GameObject topBtn_Community_Downloaded;
	public GameObject topBtn_Community_Downloaded_ButtonArrow;
	public tk2dTextMesh communityTrackName;
	public tk2dTextMesh communityPlayerBestLap;
	public tk2dSlicedSprite communityBestLapLabel;
	public GameObject communityByYouLabel;
	public tk2dTextMesh community_Track_OwnerName;
	public tk2dTextMesh community_Track_DownloadedTimes;
	public GameObject community_Button_Race;
	public GameObject community_Button_Rate;
	public GameObject community_Button_Download;
	public GameObject community_Button_Delete;
	public tk2dSprite[] community_Track_Rate_Stars_RatePanel;
	public tk2dSprite[] community_Track_Rate_Stars_RateAverage;
	public tk2dSprite[] community_Track_Rate_Stars_RatedSuccessPanel;
	public GameObject community_Rank_PlayerPosition_first;
	public GameObject community_Rank_PlayerPosition_second;
	public GameObject community_Rank_PlayerPosition_third;
	public tk2dTextMesh community_PopUp_TrackName;
	public Transform community_PopUp_TrackModelPosition;
	public tk2dTextMesh community_Track_BestPlayerName;
	public tk2dTextMesh community_Track_BestPlayerTime;
	public tk2dTextMesh community_Track_PlayerTotalTime;
	public tk2dSlicedSprite community_Track_PlayerTotalTime_Label;
	public GameObject yourTracks_Track_BestPlayerYou;
	public GameObject community_Button_Next;
	public GameObject community_Button_Prev;
	
	/// <summary>
	/// Same singleton rule as the other navigation screens: the first instance wins, and a
	/// duplicate destroys only its own component.
	/// </summary>
	void Awake()
	{
		// First we check if there are any other instances conflicting
		if(_instance != null && _instance != this)
		{
			// If that is the case, we destroy other instances
			Destroy(this);
		}
		else
		{
			// Here we save our singleton instance
			_instance = this;
		}		
	}
	
	void Start()
	{
		// Player prefs are loaded only when MainScript reports that they are not loaded yet.
		if(MainScript.IsPlayerPrefsLoaded() == false) MainScript.LoadAllPlayerPrefsVariables();
		MainScript.showMessageUGCCommunity = false;
		
		// With the flag set to false on the line above, Start goes to the else branch: it
		// initializes the community screen and registers the escape handler.
		if(MainScript.showMessageUGCCommunity)
		{
			MainScript.showMessageUGCCommunity = false;
			PANEL_RACE_COMMUNITY_USER_GENERATED_CONTENT_WARNING.SetActive(true);
		}
		else
		{
			InitializeCommunity();
            // On Android, the back action calls CallMainMenu on this object.
            SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
		}
	}

	public void InitializeCommunity ()
	{
		CallInitializeCommunity();
	}
	
	/// <summary>
	/// Closes the pop-ups, dismisses every panel but the main community one and makes that panel
	/// current.
	/// </summary>
	public void DoneBackMainPainel()
	{
		PANEL_RACE_COMMUNITY_POP_UPS.SetActive(false);	
		raceCommunityPanelManager.DismissPanel(PANEL_RACE_COMMUNITY_POP_UPS);
		raceCommunityPanelManager.DismissAll(PANEL_RACE_COMMUNITY);
		raceCommunityPanelManager.currentPanel = PANEL_RACE_COMMUNITY;
		
		// When the Downloaded tab is active, its list is requested again after a pop-up closes.
		// The string must match the value that Functionality_Community stores.
		if(Functionality_Community.Instance.searchMode == "DOWNLOADED")
		{
			SelectCommunityCategoryDownloaded();
		}
	}
	
	void CallInitializeCommunity()
	{	
		// The screen always opens on the Newest tab, unless the content warning panel blocks it
		// (see SelectCommunityCategoryNewest).
		SelectCommunityCategoryNewest();
		PANEL_RACE_COMMUNITY_POP_UPS.SetActive(false);	
		raceCommunityPanelManager.DismissPanel(PANEL_RACE_COMMUNITY_POP_UPS);
		raceCommunityPanelManager.DismissAll(PANEL_RACE_COMMUNITY);
		raceCommunityPanelManager.currentPanel = PANEL_RACE_COMMUNITY;
	}
	
	public void UpdateInterface()
	{
		// This is null while connecting, because ConnectingMessage clears it, so nothing is drawn
		// until Functionality_Community sets a track.
		if(Functionality_Community.Instance.currentTrackInfo == null) return;
		
		bool isDwonloadedTrack = Navigation_Intermediate.AlreadyDownloaded (Functionality_Community.Instance.currentTrackInfo.TrackID);
		// Chooses between the Download button and the Race/Rate/Delete buttons for this track.
		SetButtonsConfiguration(isDwonloadedTrack);
		
		// Track name
		communityTrackName.text = Functionality_Community.Instance.currentTrackInfo.TrackName;
		communityTrackName.Commit();
		// The pop-up title is kept in step with the main track name.
		community_PopUp_TrackName.text = Functionality_Community.Instance.currentTrackInfo.TrackName;
		community_PopUp_TrackName.Commit();

		// Best lap
		communityPlayerBestLap.text = HTRUtils.FmtTime(Functionality_Community.Instance.currentTrackInfo.BestLap);
		communityPlayerBestLap.Commit();
		
		// Owner name
		community_Track_OwnerName.text = Functionality_Community.Instance.currentTrackInfo.Username;
		community_Track_OwnerName.Commit();
		
		// Total Downloads
		community_Track_DownloadedTimes.text = Functionality_Community.Instance.currentTrackInfo.TotalDownloads;
		community_Track_DownloadedTimes.Commit();
		
		// Average Rate
		for(int a = 0; a < community_Track_Rate_Stars_RateAverage.Length; a++)
		{
			// Each star is first reset to white, so stars lit for the previous track do not stay
			// orange.
			community_Track_Rate_Stars_RateAverage[a].color = SimpleInterfaceManager.Instance.color_White;
			
			// Orange stars are those with index below RateAverage. Example: an average of 2 lights
			// stars 0 and 1.
			if(a < Functionality_Community.Instance.currentTrackInfo.RateAverage)
			{
				community_Track_Rate_Stars_RateAverage[a].color = SimpleInterfaceManager.Instance.color_Orange;
			}
		}
	}
	
	
	public void SelectCommunityCategoryNewest()
	{
		// Skipped while the user-generated content warning is showing, so no list is requested and
		// no tab is marked behind it.
		if(PANEL_RACE_COMMUNITY_USER_GENERATED_CONTENT_WARNING.activeSelf == false)
		{
			topBtn_Community_Newest_ButtonArrow.SetActive(true);
			topBtn_Community_TopRated_ButtonArrow.SetActive(false);
			topBtn_Community_Downloaded_ButtonArrow.SetActive(false);
			topBtn_Community_Newest.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
			topBtn_Community_TopRated.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
			topBtn_Community_Downloaded.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
			Functionality_Community.Instance.CallNewestTracks();
		}
	}
	
	public void SelectCommunityCategoryTopRated()
	{
		topBtn_Community_Newest_ButtonArrow.SetActive(false);
		topBtn_Community_TopRated_ButtonArrow.SetActive(true);
		topBtn_Community_Downloaded_ButtonArrow.SetActive(false);
		topBtn_Community_Newest.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Community_TopRated.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_Community_Downloaded.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		Functionality_Community.Instance.CallTopRatedTracks();
	}
	
	public void SelectCommunityCategoryDownloaded()
	{
		// The list is requested before the tab buttons change. The empty check below reads the
		// list as this call left it.
		Functionality_Community.Instance.CallDownloadedTracks();

		topBtn_Community_Newest_ButtonArrow.SetActive(false);
		topBtn_Community_TopRated_ButtonArrow.SetActive(false);
		topBtn_Community_Downloaded_ButtonArrow.SetActive(true);
		topBtn_Community_Newest.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Community_TopRated.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Community_Downloaded.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		
		// With no downloaded tracks, only the Download button is shown and the empty-list panel is
		// brought.
		if(Functionality_Community.Instance.serverTrackAvailableList.Count == 0)
		{
			SetButtonsConfiguration(false);
			MessageNoTrackDownloaded();
		}
	}
		
	/// <summary>
	/// A downloaded track can be raced, rated or deleted. Any other track offers only Download.
	/// </summary>
	public void SetButtonsConfiguration(bool isDownloadedTrack)
	{
		if(isDownloadedTrack)
		{
			community_Button_Download.SetActive(false);
			community_Button_Race.SetActive(true);
			community_Button_Rate.SetActive(true);
			community_Button_Delete.SetActive(true);
		}
		else
		{
			community_Button_Download.SetActive(true);
			community_Button_Race.SetActive(false);
			community_Button_Rate.SetActive(false);
			community_Button_Delete.SetActive(false);
		}	
	}
	
	public void CommunityTracksPageUp()
	{
		// Paging is left entirely to Functionality_Community, which moves to the next or previous
		// track.
		Functionality_Community.Instance.SetCurrentTrack(true);
	}
	
	public void CommunityTracksPageDown()
	{
		Functionality_Community.Instance.SetCurrentTrack(false);
	}
	
	
	
	/* ==================================== MENU ============================================ */
	
	
	public void StartCommunityRace()
	{
		Functionality_Community.Instance.StartRace();
	}
	
	public void DeleteThisTrack()
	{
		// After the deletion, the success panel and the pop-ups container are brought, and the
		// interface is redrawn for the current track.
		Functionality_Community.Instance.DeleteTrack();
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_DELETE_SUCCESS_WARNING);
		PANEL_RACE_COMMUNITY_POP_UPS.SetActive(true);	
		// The pop-ups container is activated and brought after the specific warning panel, which
		// is the same two-step order used by every pop-up action below.
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_POP_UPS, false);	
		UpdateInterface();
		// Writes the preferences out once the deletion is done.
		PlayerPrefsX.Save();
	}
	
	public void DownloadThisTrack()
	{
		// The success panel is brought as soon as DownloadTrack returns, then the buttons are
		// redrawn through UpdateInterface.
		Functionality_Community.Instance.DownloadTrack();
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_DOWNLOAD_SUCCESS_WARNING);
		PANEL_RACE_COMMUNITY_POP_UPS.SetActive(true);
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_POP_UPS, false);
		UpdateInterface();
	}
	
	public void CallRateTrack()
	{
		// The star selection is reset to one before the panel opens, so a previous rating does not
		// carry over.
		SetRateStarsTo1();
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_RATE);
		PANEL_RACE_COMMUNITY_POP_UPS.SetActive(true);
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_POP_UPS, false);
	}
	
	public void ConfirmDelete()
	{
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_DELETE_CONFIRMATION);
		PANEL_RACE_COMMUNITY_POP_UPS.SetActive(true);
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_POP_UPS, false);
	}
	
	public void ConnectingMessage()
	{
		// Clearing the track makes UpdateInterface return early while the connecting panel is up.
		Functionality_Community.Instance.currentTrackInfo = null;
		PANEL_RACE_COMMNITY_CONNECTING.SetActive(true);
	}
	
	public void ConnectingMessageClose()
	{
		PANEL_RACE_COMMNITY_CONNECTING.SetActive(false);
	}
	
	public void ConnectingMessageError()
	{
		// DismissAll gets null here, where the other calls pass the panel to keep, before the
		// error panel is shown.
		raceCommunityPanelManager.DismissAll(null);
		PANEL_RACE_COMMNITY_ERROR.SetActive(true);
	}
	
	public void ConnectingMessageErrorClose()
	{
		PANEL_RACE_COMMNITY_ERROR.SetActive(false);
		// Closing the error panel starts over from the Newest tab, which requests the list again.
		InitializeCommunity();
	}
	
	public void EnableButtonNext(bool enable)
	{
		// SetActive is called only when the requested state differs from the current one.
		if(enable != community_Button_Next.gameObject.activeSelf)
		{
			community_Button_Next.SetActive(enable);
		}
	}
	
	public void EnableButtonPrev(bool enable)
	{
		if(enable != community_Button_Prev.gameObject.activeSelf)
		{
			community_Button_Prev.SetActive(enable);
		}
	}
	
	/* ==================================== POPUP MESSAGES ============================================ */
	
	public void MessageNoTrackDownloaded()
	{
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_NO_DOWNLOADED_TRACKS);
	}
	
	public void RateThisTrack()
	{
		// Copies the chosen star colors into the success panel and skips null entries. The
		// rate-panel array must be at least as long as the success array, or the indexing throws.
		for(int a = 0; a < community_Track_Rate_Stars_RatedSuccessPanel.Length; a++)
		{
			if(community_Track_Rate_Stars_RatedSuccessPanel[a] != null && community_Track_Rate_Stars_RatePanel[a] != null)
			{
				community_Track_Rate_Stars_RatedSuccessPanel[a].color = community_Track_Rate_Stars_RatePanel[a].color;
			}
		}
		
		// The rating sent is whatever the last SetRateStarsTo call stored, which is 1 after
		// CallRateTrack.
		Functionality_Community.Instance.RateTrack(STARS_SELECTED_TO_RATE);
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_RATE_SUCCESS_WARNING);
		PANEL_RACE_COMMUNITY_POP_UPS.SetActive(true);
		raceCommunityPanelManager.BringPanel(PANEL_RACE_COMMUNITY_POP_UPS, false);
		PlayerPrefsX.Save();
	}
	
	/// <summary>
	/// Each SetRateStarsTo method grays every star, then lights the first N in orange and stores N.
	/// Example: SetRateStarsTo3 lights indices 0 to 2 and leaves 3 and 4 gray.
	/// </summary>
	public void SetRateStarsTo1()
	{
		for(int a = 0; a < community_Track_Rate_Stars_RatePanel.Length; a++)
		{
			community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Gray;
			if(a <= 0) community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Orange;
		}
		STARS_SELECTED_TO_RATE = 1;
	}
	public void SetRateStarsTo2()
	{
		for(int a = 0; a < community_Track_Rate_Stars_RatePanel.Length; a++)
		{
			community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Gray;
			if(a <= 1) community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Orange;
		}
		STARS_SELECTED_TO_RATE = 2;
	}
	public void SetRateStarsTo3()
	{
		for(int a = 0; a < community_Track_Rate_Stars_RatePanel.Length; a++)
		{
			community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Gray;
			if(a <= 2) community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Orange;
		}
		STARS_SELECTED_TO_RATE = 3;
	}
	public void SetRateStarsTo4()
	{
		for(int a = 0; a < community_Track_Rate_Stars_RatePanel.Length; a++)
		{
			community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Gray;
			if(a <= 3) community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Orange;
		}
		STARS_SELECTED_TO_RATE = 4;
	}
	public void SetRateStarsTo5()
	{
		for(int a = 0; a < community_Track_Rate_Stars_RatePanel.Length; a++)
		{
			community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Gray;
			if(a <= 5) community_Track_Rate_Stars_RatePanel[a].color = SimpleInterfaceManager.Instance.color_Orange;
		}
		STARS_SELECTED_TO_RATE = 5;
	}
	
	/* ======================================================================================= */
	public void GoBack()
	{

	}

	public void CallMainMenu()
	{
		// The target scene name is stored in Navigation_Loading before the loading scene is
		// loaded, so the name is already set when that scene starts.
		Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
}
