/*
 * Drives the contest screen's user interface. It shows the current contest track's details,
 * switches between the winner and qualifier categories, pages through tracks, and opens pop-up
 * panels for download, rating, deletion, connecting and error states. Track data and server work
 * live in Functionality_Contest.Instance: its currentTrackInfo is read on every refresh, and the
 * button handlers here call its methods. After Start, InitializeContest waits briefly, selects the
 * winner category and then runs an endless loop that calls UpdateInterface every 0.05 seconds.
 * Pop-ups are shown through contestPanelManager together with the PANEL_CONTEST_POP_UPS container,
 * and a null currentTrackInfo leaves the labels and download-dependent buttons untouched.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


/// <summary>
/// A single live instance is exposed through the static Instance property, which Awake sets.
/// </summary>
public class Navigation_Contest: MonoBehaviour
{
	/// <summary>
	/// Panel manager used to bring pop-up panels forward and to dismiss them, back to
	/// PANEL_CONTEST_MAIN in GoBack or with null on a connection error.
	/// </summary>
	public SimplePanelTransitionManager contestPanelManager;
	
	public GameObject PANEL_CONTEST_MAIN;
	public GameObject PANEL_CONTEST_NO_DOWNLOADED_TRACKS;
	public GameObject PANEL_CONTEST_DOWNLOAD_SUCCESS_WARNING;
	public GameObject PANEL_CONTEST_DOWNLOAD_FAIL_WARNING;
	
	public GameObject PANEL_CONTEST_RATE;
	public GameObject PANEL_CONTEST_RATE_SUCCESS_WARNING;
	public GameObject PANEL_CONTEST_RATE_FAIL_WARNING;
	public GameObject PANEL_RACE_COMMUNITY_DELETE_SUCCESS_WARNING;
	
	public GameObject PANEL_RACE_CONTEST_CONNECTING;
	public GameObject PANEL_RACE_CONTEST_ERROR;
	
	public GameObject PANEL_CONTEST_POP_UPS;
	
	public GameObject PANEL_CONTEST_USER_GENERATED_CONTENT_WARNING;
	public GameObject PANEL_RACE_CONTEST_CONFIRM_DELETE;
	
	//-----------------------------------------------------------------------------------------
	// CONTEST MAIN
	//-----------------------------------------------------------------------------------------
	
	public GameObject 	topBtn_Contest_CurrentWinner;
	public GameObject 	topBtn_Contest_CurrentWinner_ButtonArrow;
	public GameObject 	topBtn_Contest_Qualifier;
	public GameObject 	topBtn_Contest_Qualifier_ButtonArrow;
	
	public GameObject	MidIcn_Contest_TrackOfTheWeek;
	public GameObject 	MidBtn_Contest_IdexArrowR;
	public GameObject 	MidBtn_Contest_IdexArrowL;
	/// <summary>
	/// Paging indicator whose page count equals the number of server tracks; the page handlers move
	/// it in step with Functionality_Contest.SetCurrentTrack.
	/// </summary>
	public PagingMarker contestTracksPaging;
	
	public GameObject 	lowBtn_Contest_Download;
	public GameObject 	lowBtn_Contest_Race;
	/// <summary>
	/// Stars the player clicks in the rating pop-up; RateThisTrack copies their colors by index
	/// into contest_Track_Rate_Stars_RatedSuccessPanel, so this array must be at least as long as
	/// that one.
	/// </summary>
	public tk2dSprite[] contest_Track_Rate_Stars_RatePanel;
	/// <summary>
	/// Stars showing the current track's average rating, recolored by UpdateInterface on every
	/// refresh.
	/// </summary>
	public tk2dSprite[] contest_Track_Rate_Stars_RateAverage;
	public tk2dSprite[] contest_Track_Rate_Stars_RatedSuccessPanel;
	public tk2dTextMesh lowTxt_Contest_TrackCreatorName;
	public tk2dTextMesh lowTxt_Contest_NumberOfDownloads;
	public tk2dTextMesh lowTxt_Contest_TrackCountry;
	public GameObject 	lowBtn_Contest_RateIt;
	public GameObject 	lowBtn_Contest_Delete;
	
	
	//-----------------------------------------------------------------------------------------
	// CONTEST POP UPS
	//-----------------------------------------------------------------------------------------
	
	public Transform contest_PopUp_TrackModelPosition;
	public tk2dTextMesh contest_PopUp_TrackName;
	
	public tk2dTextMesh lowTxt_Contest_CurrentTrackName;
	public tk2dTextMesh lowTxt_Contest_CurrentTrackBestLap;

	/// <summary>
	/// True while the current-winner category is selected and false in the qualifiers category;
	/// only the two Select methods set it.
	/// </summary>
	public bool MODE_CURR_WINNER;
	
	//-----------------------------------------------------------------------------------------
	// RATING
	//-----------------------------------------------------------------------------------------
	
	int STARS_SELECTED_TO_RATE = 1;
	
	
	private static Navigation_Contest _instance = null;
	public static Navigation_Contest Instance { get { return _instance; } }
	

	//******************************************************************************
	// AWAKE
	//******************************************************************************
	
	void Awake() 
	{
		// A second copy destroys only this component, not its GameObject, and the first instance
		// stays registered.
		if (_instance != null && _instance != this)
		{
			Destroy (this);
		}
		else
		{
			_instance = this;
		}
	}
	
	
	//******************************************************************************
	// START
	//******************************************************************************
	
	void Start ()
	{
		
		// Player preferences are loaded here only if MainScript has not loaded them already.
		if (!MainScript.IsPlayerPrefsLoaded())
		{
			MainScript.LoadAllPlayerPrefsVariables();
		}
		
		MainScript.showMessageUGCContest = false;
		
		if (MainScript.showMessageUGCContest)
		{
			MainScript.showMessageUGCContest = false;
			
			PANEL_CONTEST_USER_GENERATED_CONTENT_WARNING.SetActive(true);
		}
		else
		{
			// Starts the contest screen and registers CallMainMenu, by name, with
			// SimpleAndroidHelper as the escape handler.
			InitializeContest();
			
			SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
		}
	}
	
	//******************************************************************************
	// INITIALIZE CONTEST
	//******************************************************************************
	
	public void InitializeContest()
	{
		// Each call starts a new CallInitializeContest coroutine, which in turn starts its own
		// refresh loop.
		StartCoroutine(CallInitializeContest());
	}
	
	IEnumerator CallInitializeContest()
	{
		// WaitForSeconds counts scaled time, so this 0.15 second wait does not advance while
		// Time.timeScale is zero.
		yield return new WaitForSeconds(0.15f);
		
		SelectContestModeCurrentWinner();
		
		PANEL_CONTEST_POP_UPS.SetActive(false);
		// After the pop-up container is hidden, the main panel is recorded as the manager's
		// current panel.
		contestPanelManager.currentPanel = PANEL_CONTEST_MAIN;

		StartCoroutine(CallCoUpdate());
	}
	
	//******************************************************************************
	// CALL CO UPDATE
	//******************************************************************************
	
	public IEnumerator CallCoUpdate()
	{
		// CoUpdate runs back to back forever, so UpdateInterface fires about every 0.05 seconds,
		// roughly 20 times a second, until the component is destroyed or its GameObject is
		// deactivated.
		while(true)
		{
			yield return StartCoroutine(CoUpdate());
		}
	}
	
	//******************************************************************************
	// CO UPDATE
	//******************************************************************************
	
	IEnumerator CoUpdate()
	{

		UpdateInterface();
		
		yield return new WaitForSeconds(0.05f);
	}

	//******************************************************************************
	// CONFIGURE TRACK SELECTION PAGING
	//******************************************************************************
	
	public void ConfigurePaging()
	{
		// One page per server track: with 6 tracks, maxPages becomes 6 and the index resets to 0,
		// the first indicator.
		contestTracksPaging.maxPages = Functionality_Contest.Instance.serverTrackAvailableList.Count;
		contestTracksPaging.currentPageIndex = 0;
		
		contestTracksPaging.enabled = true;
	}
	
	
	//******************************************************************************
	// SELECT CONTEST MODE - CURRENT WINNER CATEGORY
	//******************************************************************************
	
	public void SelectContestModeCurrentWinner()
	{
		MODE_CURR_WINNER = true;
		ConfigurePaging();
		
		SetButtonsConfiguration();
		
		contestTracksPaging.currentPageIndex = 0;
		contestTracksPaging.SetIndicatorsColor(contestTracksPaging.currentPageIndex);

		topBtn_Contest_CurrentWinner.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_Contest_CurrentWinner_ButtonArrow.SetActive(true);
		
		topBtn_Contest_Qualifier.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Contest_Qualifier_ButtonArrow.SetActive(false);
		
		MidIcn_Contest_TrackOfTheWeek.SetActive(true);
		
		// The download-dependent buttons follow whether the current track's TrackID is already
		// downloaded; nothing changes when there is no current track.
		if (Functionality_Contest.Instance.currentTrackInfo != null)
		{
			if (Navigation_Intermediate.AlreadyDownloaded(Functionality_Contest.Instance.currentTrackInfo.TrackID))
			{
				SetButtonsConfiguration(true);
			}
			else
			{
				SetButtonsConfiguration(false);
			}
		}
		
		Functionality_Contest.Instance.CallWinnerCategory();
		
		// The winner category hides both index arrows, while the qualifiers category shows them.
		MidBtn_Contest_IdexArrowL.SetActive(false);
		MidBtn_Contest_IdexArrowR.SetActive(false);
		
		// Paging is configured again after CallWinnerCategory, so the final page count is read
		// from serverTrackAvailableList as it stands once that call returns.
		ConfigurePaging();
	}
	
	//******************************************************************************
	// SELECT CONTEST MODE - QUALIFIERS CATEGORY
	//******************************************************************************
	
	public void SelectContestModeQualifiers()
	{
		MODE_CURR_WINNER = false;

		SetButtonsConfiguration();
		
		contestTracksPaging.currentPageIndex = 0;
		contestTracksPaging.SetIndicatorsColor(contestTracksPaging.currentPageIndex);
		
		topBtn_Contest_CurrentWinner.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Contest_CurrentWinner_ButtonArrow.SetActive(false);
		
		topBtn_Contest_Qualifier.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_Contest_Qualifier_ButtonArrow.SetActive(true);
		
		MidIcn_Contest_TrackOfTheWeek.SetActive(false);
		
		if (Functionality_Contest.Instance.currentTrackInfo != null)
		{
			if (Navigation_Intermediate.AlreadyDownloaded(Functionality_Contest.Instance.currentTrackInfo.TrackID))
			{
				SetButtonsConfiguration(true);
			}
			else
			{
				SetButtonsConfiguration(false);
			}
		}
		
		// The qualifiers category is loaded in Functionality_Contest before paging is rebuilt from
		// the resulting list.
		Functionality_Contest.Instance.CallQualifiersCategory();

		MidBtn_Contest_IdexArrowL.SetActive(true);
		MidBtn_Contest_IdexArrowR.SetActive(true);
		
		ConfigurePaging();
	}
	
	//******************************************************************************
	// DELETE TRACK
	//******************************************************************************

	public void DeleteThisTrack()
	{
		Functionality_Contest.Instance.DeleteTrack();
		
		// The requested panel is brought first, then the PANEL_CONTEST_POP_UPS container is
		// activated and brought with false; every pop-up here opens with these three steps except
		// in RateThisTrack, which brings the container before its success panel.
		contestPanelManager.BringPanel(PANEL_RACE_COMMUNITY_DELETE_SUCCESS_WARNING);
		PANEL_CONTEST_POP_UPS.SetActive(true);
		
		contestPanelManager.BringPanel(PANEL_CONTEST_POP_UPS, false);
		
		// Refreshing right away re-reads currentTrackInfo, so after the deletion the buttons
		// switch according to AlreadyDownloaded.
		UpdateInterface();
	}
	
	//******************************************************************************
	// CONFIRM DELETE
	//******************************************************************************

	public void ConfirmDelete()
	{
		// Only shows the confirmation panel; the track is deleted later, when DeleteThisTrack
		// runs.
		contestPanelManager.BringPanel(PANEL_RACE_CONTEST_CONFIRM_DELETE);
		PANEL_CONTEST_POP_UPS.SetActive(true);
		
		contestPanelManager.BringPanel(PANEL_CONTEST_POP_UPS, false);
		
		UpdateInterface();
	}
	

	//******************************************************************************
	// CONTEST TRACKS PAGE UP
	//******************************************************************************
	
	public void ContestTracksPageUp()
	{
		// The paging marker and Functionality_Contest's current track move in the same direction
		// so the highlighted indicator matches the displayed track; the buttons are then set for
		// the new track's download state.
		contestTracksPaging.Page(true);
		Functionality_Contest.Instance.SetCurrentTrack(true);
		
		
		SetButtonsConfiguration();
	}
	
	//******************************************************************************
	// CONTEST TRACKS PAGE DOWN
	//******************************************************************************

	public void ContestTracksPageDown()
	{
		// Mirror of ContestTracksPageUp, stepping to the previous track.
		contestTracksPaging.Page(false);	
		Functionality_Contest.Instance.SetCurrentTrack(false);
		
		SetButtonsConfiguration();
	}

	
	//******************************************************************************
	// UPDATE INTERFACE
	//******************************************************************************
	
	public void UpdateInterface()
	{
		// With no current track, for example after ConnectingMessage clears it, the labels and
		// stars keep their previous values.
		if (Functionality_Contest.Instance.currentTrackInfo == null)
		{
			return;
		}
		
		lowTxt_Contest_CurrentTrackName.text = Functionality_Contest.Instance.currentTrackInfo.TrackName;
		// After its text is set, each tk2dTextMesh label is committed so that its mesh is rebuilt
		// to show the new value.
		lowTxt_Contest_CurrentTrackName.Commit();
		
		contest_PopUp_TrackName.text = Functionality_Contest.Instance.currentTrackInfo.TrackName;
		contest_PopUp_TrackName.Commit();
		
		// Only BestLap is formatted, through HTRUtils.FmtTime; the other fields are assigned as
		// they come.
		lowTxt_Contest_CurrentTrackBestLap.text = HTRUtils.FmtTime(Functionality_Contest.Instance.currentTrackInfo.BestLap);
		lowTxt_Contest_CurrentTrackBestLap.Commit();
		
		lowTxt_Contest_TrackCreatorName.text = Functionality_Contest.Instance.currentTrackInfo.Username;
		lowTxt_Contest_TrackCreatorName.Commit();

		lowTxt_Contest_NumberOfDownloads.text = Functionality_Contest.Instance.currentTrackInfo.TotalDownloads;
		lowTxt_Contest_NumberOfDownloads.Commit();
		
		lowTxt_Contest_TrackCountry.text = Functionality_Contest.Instance.currentTrackInfo.GetPlayerCountryFullNameFormatado();
		lowTxt_Contest_TrackCountry.Commit();
		
		for (int i = 0; i < contest_Track_Rate_Stars_RateAverage.Length; i++)
		{
			// Every star is reset to white first, so stars lit by an earlier, higher average do
			// not stay orange.
			contest_Track_Rate_Stars_RateAverage[i].color = SimpleInterfaceManager.Instance.color_White;
			
			// Index i is zero-based, so stars below RateAverage are lit: an average of 2 lights
			// two stars.
			if (i < Functionality_Contest.Instance.currentTrackInfo.RateAverage)
			{
				contest_Track_Rate_Stars_RateAverage[i].color = SimpleInterfaceManager.Instance.color_Orange;
			}
		}
		
		// Buttons are refreshed on every pass, so a change in download state shows within one 0.05
		// second interval.
		SetButtonsConfiguration();
	}
	
	//******************************************************************************
	// LOAD TRACK INTO RACE
	//******************************************************************************

	public void StartContestRace()
	{
		// Starting the race is left entirely to Functionality_Contest.
		Functionality_Contest.Instance.StartRace();
	}
	
	//******************************************************************************
	// DOWNLOAD TRACK
	//******************************************************************************
	
	public void DownloadThisTrack()
	{
		Functionality_Contest.Instance.DownloadTrack();
		
		// The success warning is brought up right after DownloadTrack is called, using the same
		// pop-up sequence as the other panels.
		contestPanelManager.BringPanel(PANEL_CONTEST_DOWNLOAD_SUCCESS_WARNING);
		PANEL_CONTEST_POP_UPS.SetActive(true);
		
		contestPanelManager.BringPanel(PANEL_CONTEST_POP_UPS, false);
	}

	//******************************************************************************
	// GO BACK
	//******************************************************************************

	public void GoBack()
	{
		SetButtonsConfiguration();
		
		// Buttons are refreshed first, then all pop-ups are dismissed back to the main panel.
		contestPanelManager.DismissAll(PANEL_CONTEST_MAIN);
	}	
	
	//******************************************************************************
	// MOTHER SUPERIOR HAS CALLED ME
	//******************************************************************************
	
	public void CallMainMenu()
	{
		// A static field keeps its value across a scene load, so the menu scene name set here is
		// still in place after the loading scene loads.
		Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	//******************************************************************************
	// SET BUTTONS CONFIGURATION
	//******************************************************************************
	
	public void SetButtonsConfiguration()
	{
		// With no current track, the buttons keep their current visibility.
		if (Functionality_Contest.Instance.currentTrackInfo != null)
		{
			if (Navigation_Intermediate.AlreadyDownloaded(Functionality_Contest.Instance.currentTrackInfo.TrackID))
			{
				SetButtonsConfiguration(true);
			}
			else
			{
				SetButtonsConfiguration(false);
			}
		}
	}
	
	/// <summary>
	/// Exactly one group is visible: a downloaded track shows Race, RateIt and Delete and hides
	/// Download; otherwise only Download is shown.
	/// </summary>
	public void SetButtonsConfiguration(bool isDownloadedTrack)
	{
		if(isDownloadedTrack)
		{
			lowBtn_Contest_Download.SetActive(false);
			lowBtn_Contest_Race.SetActive(true);
			lowBtn_Contest_RateIt.SetActive(true);
			lowBtn_Contest_Delete.SetActive(true);
		}
		else
		{
			lowBtn_Contest_Download.SetActive(true);
			lowBtn_Contest_Race.SetActive(false);
			lowBtn_Contest_RateIt.SetActive(false);
			lowBtn_Contest_Delete.SetActive(false);
		}
	}

	//******************************************************************************
	// RATE TRACK
	//******************************************************************************
	
	public void CallRateTrack()
	{
		// Each opening resets the selection to one star before the rating panel is brought.
		SetRateStarsTo1();

		contestPanelManager.BringPanel(PANEL_CONTEST_RATE);
		PANEL_CONTEST_POP_UPS.SetActive(true);
		
		contestPanelManager.BringPanel(PANEL_CONTEST_POP_UPS, false);
	}
	
	public void RateThisTrack()
	{
		// passa a qtd de estrelas selecionada para o painel onde a estrelas ficam amarelas na tela de confirmação
		for(int i=0; i<contest_Track_Rate_Stars_RatedSuccessPanel.Length; i++)
		{
			// An entry that is null in either array is skipped, leaving that success star's color
			// unchanged.
			if(contest_Track_Rate_Stars_RatedSuccessPanel[i] != null && contest_Track_Rate_Stars_RatePanel[i] != null)
				contest_Track_Rate_Stars_RatedSuccessPanel[i].color = contest_Track_Rate_Stars_RatePanel[i].color; 
		}
		
		// Rate de verdade
		Functionality_Contest.Instance.RateTrack(STARS_SELECTED_TO_RATE);
		
		// Here the pop-up container is brought before the success warning, the reverse of the
		// other pop-up handlers.
		PANEL_CONTEST_POP_UPS.SetActive(true);
		contestPanelManager.BringPanel(PANEL_CONTEST_POP_UPS, false);

		// abre o painel de confirmação
		contestPanelManager.BringPanel(PANEL_CONTEST_RATE_SUCCESS_WARNING);
	}
	
	/// <summary>
	/// The SetRateStarsToN methods share one pattern: every star turns gray, indices 0 to N-1 turn
	/// orange, then STARS_SELECTED_TO_RATE becomes N. For example, SetRateStarsTo3 on five stars
	/// lights indices 0, 1 and 2 and leaves 3 and 4 gray.
	/// </summary>
	public void SetRateStarsTo1()
	{
		for (int i = 0; i < contest_Track_Rate_Stars_RatePanel.Length; i++)
		{
			contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Gray;

			if (i <= 0)
			{
				contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Orange;
			}
		}
		
		STARS_SELECTED_TO_RATE = 1;
	}
	
	public void SetRateStarsTo2()
	{
		for (int i = 0; i < contest_Track_Rate_Stars_RatePanel.Length; i++)
		{
			contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Gray;

			if (i <= 1)
			{
				contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Orange;
			}
		}
		STARS_SELECTED_TO_RATE = 2;
	}
	
	public void SetRateStarsTo3()
	{
		for (int i = 0; i < contest_Track_Rate_Stars_RatePanel.Length; i++)
		{
			contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Gray;

			if (i <= 2)
			{
				contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Orange;
			}
		}
		STARS_SELECTED_TO_RATE = 3;
	}
	
	public void SetRateStarsTo4()
	{
		for (int i = 0; i < contest_Track_Rate_Stars_RatePanel.Length; i++)
		{
			contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Gray;

			if (i <= 3)
			{
				contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Orange;
			}
		}
		STARS_SELECTED_TO_RATE = 4;
	}
	
	public void SetRateStarsTo5()
	{
		for (int i = 0; i < contest_Track_Rate_Stars_RatePanel.Length; i++)
		{
			contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Gray;

			// With i <= 5, up to six stars are lit, so a five-star row turns fully orange.
			if (i <= 5)
			{
				contest_Track_Rate_Stars_RatePanel[i].color = SimpleInterfaceManager.Instance.color_Orange;
			}
		}
		STARS_SELECTED_TO_RATE = 5;
	}

	
	// -----------------------------------------------------------------------
	// MENSAGENS DE CONECTANDO E ERRO
	// -----------------------------------------------------------------------
	public void ConnectingMessage()
	{
		// Clearing currentTrackInfo makes UpdateInterface and SetButtonsConfiguration() stop
		// changing labels and buttons until a new current track is set.
		Functionality_Contest.Instance.currentTrackInfo = null;
		
		PANEL_RACE_CONTEST_CONNECTING.SetActive(true);
	}
	
	public void ConnectingMessageClose()
	{
		PANEL_RACE_CONTEST_CONNECTING.SetActive(false);
	}
	
	public void ConnectingMessageError()
	{
		// All panels are dismissed with null before the error panel is shown on its own.
		contestPanelManager.DismissAll(null);
		PANEL_RACE_CONTEST_ERROR.SetActive(true);
	}
	
	public void ConnectingMessageErrorClose()
	{
		PANEL_RACE_CONTEST_ERROR.SetActive(false);
		// Closing the error retries: a new request is made, then the screen is initialized again
		// as at start.
		Functionality_Contest.Instance.Request();
		InitializeContest();		
	}
	
	// -----------------------------------------------------------------------
	// USER GENERATED CONTENT
	// -----------------------------------------------------------------------
	
	public void UserGeneratedContentWarningClose()
	{
		// Clears the warning flag, hides the warning, then requests data and initializes,
		// following the same path as closing the error panel.
		MainScript.showMessageUGCContest = false;
		
		PANEL_CONTEST_USER_GENERATED_CONTENT_WARNING.SetActive(false);
		
		Functionality_Contest.Instance.Request();
		
		InitializeContest();
	}
}
