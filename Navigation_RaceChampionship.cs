/*
 * Drives the championship track-selection screen. It picks the Novice, Advanced or Pro tab, keeps
 * the page marker in step with Functionality_Championship's current track, and shows each track's
 * name, best lap, lock state, placement medal and difficulty indicator. Progress comes from
 * MainScript.Colocacoes for the current difficulty, which holds one placement per track; a value
 * of 1 is a first place, and it unlocks the next track. Tracks 0–5 form Novice, 6–10 Advanced and
 * 11–13 Pro, so a tab's first track number plus its page index gives the global track index. Setup
 * runs through InitializeChampionship after a short delay, and the tab, paging and navigation
 * buttons call the public methods directly.
 */
using UnityEngine;
using System;
using System.Collections;

public class Navigation_RaceChampionship : MonoBehaviour
{
	/// <summary>
	/// Used here only to bring the difficulty-unlocked panel.
	/// </summary>
	public SimplePanelTransitionManager raceChampionshipPanelManager;
	public static bool SHOW_ADVANCED_LEVEL_UNLOCKED_NOTIFICATION = false;
	public static bool SHOW_PRO_LEVEL_UNLOCKED_NOTIFICATION = false;
	/// <summary>
	/// Set by the first Awake to run, so Instance returns null until then.
	/// </summary>
	static Navigation_RaceChampionship _instance = null;
	
	public static Navigation_RaceChampionship Instance {
		get { return _instance; }
	}
	
	public GameObject PANEL_RACE_CHAMPIONSHIP;
	public GameObject PANEL_RACE_CHAMPIONSHIP_DIFFICULTY_UNLOCKED;
	public GameObject PANEL_RACE_CHAMPIONSHIP_BEATED;
	
	public GameObject topBtn_Championship_Novice;
	public GameObject topBtn_Championship_Novice_Padlock;
	public GameObject topBtn_Championship_Novice_ButtonArrow;
	public GameObject topBtn_Championship_Advanced;
	public GameObject topBtn_Championship_Advanced_Padlock;
	public GameObject topBtn_Championship_Advanced_ButtonArrow;
	public GameObject topBtn_Championship_Pro;
	public GameObject topBtn_Championship_Pro_Padlock;
	public GameObject topBtn_Championship_Pro_ButtonArrow;
	public PagingMarker championshipTracksPaging;
	public tk2dTextMesh championshipTrackName;
	public tk2dTextMesh championshipBestLap;
	public GameObject championship_Rank_PlayerPosition_trackLocked;
	public GameObject championship_Rank_PlayerPosition_first;
	public GameObject championship_Rank_PlayerPosition_second;
	public GameObject championship_Rank_PlayerPosition_third;
	public GameObject championship_TrackInfo_trackLocked;
	public GameObject championship_Btn_Race;
	public GameObject championship_DifficultyUnlocked_Trophy_Gold;
	public GameObject championship_DifficultyUnlocked_Trophy_Silver;
	public GameObject championship_DifficultyUnlocked_Trophy_Copper;
	public tk2dTextMesh championshipCurrentDifficultyUnlocked;
	public GameObject option_dificulty_easy;
	public GameObject option_dificulty_normal;
	public GameObject option_dificulty_hard;
	
	/// <summary>
	/// The first instance to wake becomes the singleton. A later duplicate destroys only its own
	/// component, not its GameObject, so _instance keeps pointing at the first.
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
		
	// Use this for initialization
	public void InitializeChampionship ()
	{
		// Setup runs in a coroutine, so the caller returns at once and the screen is filled in
		// after the wait below.
		StartCoroutine(CoInitializeChampionship());
    }
	
	IEnumerator CoInitializeChampionship()
	{
        // Nothing is read until half a second has passed, so placements and the current difficulty
        // are taken as they stand after the delay.
        yield return new WaitForSeconds(0.5f);

		int index = 0;
		
		// Finds the first track not yet won in first place by stopping at the first entry other
		// than 1, with 13 at most. Example: placements 1,1,1,2,... give index 3, so the screen
		// opens on Novice page 3, shown as "TRACK 04".
		while(index < 13 && MainScript.Colocacoes[MainScript.dificuldade][index] == 1)
		{
			index++;
		}
		
		// The global index is stored before any tab is selected, so UpdateInterface and BuildTrack
		// below read the found track.
		Functionality_Championship.Instance.currentTrackInfo = index;
		
		// Maps the global index to a tab and a page within it: 0–5 are Novice, 6–10 are Advanced
		// at page index-6, and 11 and up are Pro at page index-11. Example: index 8 opens Advanced
		// on page 2.
		if (index < 11)
        {
			if(index < 6)
			{
				SelectChampionshipCategoryNovice();
				// The page is set after the Select call because ConfigurePaging, inside that call,
				// resets the page to 0.
				championshipTracksPaging.currentPageIndex = index;
				championshipTracksPaging.SetIndicatorsColor(index);
			}
			else
			{
				// Reaching here means entries 0 through 5 are all 1, so the unlock guard in
				// SelectChampionshipCategoryAdvanced passes. The same holds for entry 10 on the
				// Pro branch.
				SelectChampionshipCategoryAdvanced();
				championshipTracksPaging.currentPageIndex = index - 6;
				championshipTracksPaging.SetIndicatorsColor(index-6);
			}
		}
		else
		{
			SelectChampionshipCategoryPro();
			championshipTracksPaging.currentPageIndex = index - 11;
			championshipTracksPaging.SetIndicatorsColor(index-11);
		}
		
		// Runs again with the restored page index, because the Select call drew the track name
		// while the page was still 0.
		UpdateInterface();
		Functionality_Championship.Instance.BuildTrack();

		// The Advanced tab's padlock follows track 5's placement and the Pro tab's follows track
		// 10's. A locked tab gets red as its selected color and an open one gets blue.
		if(MainScript.Colocacoes[MainScript.dificuldade][5] != 1)
		{
			topBtn_Championship_Advanced_Padlock.SetActive(true);
			topBtn_Championship_Advanced.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Red;
		}
		else
		{
			topBtn_Championship_Advanced_Padlock.SetActive(false);
			topBtn_Championship_Advanced.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Blue;
		}
		
		if(MainScript.Colocacoes[MainScript.dificuldade][10] != 1)
		{
			topBtn_Championship_Pro_Padlock.SetActive(true);
			topBtn_Championship_Pro.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Red;
		}
		else
		{
			topBtn_Championship_Pro_Padlock.SetActive(false);
			topBtn_Championship_Pro.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Blue;
		}
    }
	
	/// <summary>
	/// Each tab handler first moves currentTrackInfo to the tab's first track (0, 6 or 11), so it
	/// matches the page that ConfigurePaging resets to 0.
	/// </summary>
	public void OnTabNovice()
    {
		Functionality_Championship.Instance.currentTrackInfo = 0;
		SelectChampionshipCategoryNovice();
    }
	
	/// <summary>
	/// The three Select methods share one order: set the tab, build the track, reset paging,
	/// redraw, then mark this tab's arrow and button as selected and the other two as default.
	/// Novice has no unlock check.
	/// </summary>
	public void SelectChampionshipCategoryNovice()
	{
		Functionality_Championship.Instance.currentTab = Functionality_Championship.CategoryTab.Novice;		
		Functionality_Championship.Instance.BuildTrack();
		ConfigurePaging();
		UpdateInterface();
		championshipTracksPaging.SetIndicatorsColor(championshipTracksPaging.currentPageIndex);
		topBtn_Championship_Novice_ButtonArrow.SetActive(true);
		topBtn_Championship_Advanced_ButtonArrow.SetActive(false);
		topBtn_Championship_Pro_ButtonArrow.SetActive(false);
		topBtn_Championship_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_Championship_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Championship_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
	}
	
	/// <summary>
	/// Does nothing unless track 5 was won in first place, which is the same rule that shows the
	/// padlock.
	/// </summary>
	public void OnTabAdvanced()
    {
		if(MainScript.Colocacoes[MainScript.dificuldade][5] == 1)
		{
			Functionality_Championship.Instance.currentTrackInfo = 6;
			SelectChampionshipCategoryAdvanced();
		}
    }
	
	public void SelectChampionshipCategoryAdvanced()
	{
		// The guard is repeated here so that direct callers, such as the init coroutine, cannot
		// open a locked tab.
		if(MainScript.Colocacoes[MainScript.dificuldade][5] != 1) return;
		
		Functionality_Championship.Instance.currentTab = Functionality_Championship.CategoryTab.Advanced;
		Functionality_Championship.Instance.BuildTrack();
		ConfigurePaging();
		UpdateInterface();
		championshipTracksPaging.SetIndicatorsColor(championshipTracksPaging.currentPageIndex);
		
		// Forces selectedColor back to blue before SetButtonColorSelected runs, since the init
		// coroutine may have set it to red while the tab was locked.
		topBtn_Championship_Advanced.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Blue;
		topBtn_Championship_Novice_ButtonArrow.SetActive(false);
		topBtn_Championship_Advanced_ButtonArrow.SetActive(true);
		topBtn_Championship_Pro_ButtonArrow.SetActive(false);
		topBtn_Championship_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Championship_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		topBtn_Championship_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
	}
	
	public void OnTabPro()
    {
		// Does nothing unless track 10 was won in first place.
		if(MainScript.Colocacoes[MainScript.dificuldade][10] == 1)
		{
			Functionality_Championship.Instance.currentTrackInfo = 11;
			SelectChampionshipCategoryPro();
		}
    }
	
	public void SelectChampionshipCategoryPro()
	{
		if(MainScript.Colocacoes[MainScript.dificuldade][10] != 1) return;
		
		Functionality_Championship.Instance.currentTab = Functionality_Championship.CategoryTab.Pro;
		Functionality_Championship.Instance.BuildTrack();
		ConfigurePaging();
		UpdateInterface();
		championshipTracksPaging.SetIndicatorsColor(championshipTracksPaging.currentPageIndex);
		
		// Same blue reset as on the Advanced tab, for the same reason.
		topBtn_Championship_Pro.GetComponent<SimpleButtonHelper>().selectedColor = SimpleButtonHelper.ObjectColors.Blue;
		topBtn_Championship_Novice_ButtonArrow.SetActive(false);
		topBtn_Championship_Advanced_ButtonArrow.SetActive(false);
		topBtn_Championship_Pro_ButtonArrow.SetActive(true);
		topBtn_Championship_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Championship_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_Championship_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
	}
	
	/// <summary>
	/// The marker and the track index move together. Calling only one of them would leave the shown
	/// page and currentTrackInfo out of step.
	/// </summary>
	public void ChampionshipTracksPageUp()
	{
		championshipTracksPaging.Page(true);
		Functionality_Championship.Instance.SetCurrentTrack(true);
	}
	
	public void ChampionshipTracksPageDown()
	{
		championshipTracksPaging.Page(false);
		Functionality_Championship.Instance.SetCurrentTrack(false);
	}
	
	/// <summary>
	/// Page counts per tab match the track ranges: 6 for Novice, 5 for Advanced and 3 for Pro. A
	/// tab outside these cases keeps the previous maxPages.
	/// </summary>
	public void ConfigurePaging()
	{
		switch(Functionality_Championship.Instance.currentTab)
		{
			case Functionality_Championship.CategoryTab.Novice:
				championshipTracksPaging.maxPages = 6;
				break;
			case Functionality_Championship.CategoryTab.Advanced:
				championshipTracksPaging.maxPages = 5;
				break;
			case Functionality_Championship.CategoryTab.Pro:
				championshipTracksPaging.maxPages = 3;
				break;

		}
		
		// Every tab change starts on the first page, which is why the tab handlers set
		// currentTrackInfo to the tab's first track.
		championshipTracksPaging.currentPageIndex = 0;
		
		// An enabled marker is restarted directly so it picks up the new page count. Otherwise it
		// is enabled, which lets Unity call Start if it has not started yet.
		if(championshipTracksPaging.enabled == true) championshipTracksPaging.Start();
		else championshipTracksPaging.enabled = true;
	}
	
	public void UpdateInterface()
	{
		// Returns early when Functionality_Championship has no instance, since every step below
		// reads it.
		if(Functionality_Championship.Instance == null) return;
		
		// Track name
		championshipTrackName.text = Functionality_Championship.Instance.currentTab.ToString().ToUpper() + " TRACK " + "0" + (championshipTracksPaging.currentPageIndex + 1);
		championshipTrackName.Commit();
		
		// Best lap
		championshipBestLap.text = HTRUtils.FmtTime(MainScript.MelhoresTempos[Functionality_Championship.Instance.currentTrackInfo]);
		championshipBestLap.Commit();
				
		// Locked or not
		if(Functionality_Championship.Instance.currentTrackInfo == 0)
		{
			championship_Rank_PlayerPosition_trackLocked.SetActive(false);
			championship_TrackInfo_trackLocked.SetActive(false);
			championship_Btn_Race.SetActive(true);
		}
		else if(Functionality_Championship.Instance.currentTrackInfo >= 0)
		{
			// Locking hides the race button and the medals and shows the locked markers. The medal
			// switch below then sets the medals again from this track's own placement.
			if(MainScript.Colocacoes[MainScript.dificuldade][Functionality_Championship.Instance.currentTrackInfo - 1] != 1)
			{
				championship_Rank_PlayerPosition_first.SetActive(false);
				championship_Rank_PlayerPosition_second.SetActive(false);
				championship_Rank_PlayerPosition_third.SetActive(false);
				championship_Btn_Race.SetActive(false);
				championship_TrackInfo_trackLocked.SetActive(true);
				championship_Rank_PlayerPosition_trackLocked.SetActive(true);
			}
			else
			{
				championship_Btn_Race.SetActive(true);
				championship_TrackInfo_trackLocked.SetActive(false);
				championship_Rank_PlayerPosition_trackLocked.SetActive(false);
			}
		}
		
		// Player Position
		switch(MainScript.Colocacoes[MainScript.dificuldade][Functionality_Championship.Instance.currentTrackInfo])
		{
			// Placements 1, 2 and 3 each show their own rank object, and any other value hides all
			// three.
			case 1:
				championship_Rank_PlayerPosition_first.SetActive(true);
				championship_Rank_PlayerPosition_second.SetActive(false);
				championship_Rank_PlayerPosition_third.SetActive(false);
				break;
			case 2:
				championship_Rank_PlayerPosition_first.SetActive(false);
				championship_Rank_PlayerPosition_second.SetActive(true);
				championship_Rank_PlayerPosition_third.SetActive(false);
				break;
			case 3:
				championship_Rank_PlayerPosition_first.SetActive(false);
				championship_Rank_PlayerPosition_second.SetActive(false);
				championship_Rank_PlayerPosition_third.SetActive(true);
				break;
            default:
                championship_Rank_PlayerPosition_first.SetActive(false);
                championship_Rank_PlayerPosition_second.SetActive(false);
                championship_Rank_PlayerPosition_third.SetActive(false);
                break;
		}

        // Shows the one indicator that matches Functionality_Options' mode. A mode outside these
        // three leaves the indicators as they were.
        if (Functionality_Options.Instance.currentDifficultyMode == Functionality_Options.DifficultyMode.Easy)
        {
            option_dificulty_easy.SetActive(true);
            option_dificulty_normal.SetActive(false);
            option_dificulty_hard.SetActive(false);
        }
        if (Functionality_Options.Instance.currentDifficultyMode == Functionality_Options.DifficultyMode.Normal)
        {
            option_dificulty_normal.SetActive(true);
            option_dificulty_easy.SetActive(false);
            option_dificulty_hard.SetActive(false);
        }
        if (Functionality_Options.Instance.currentDifficultyMode == Functionality_Options.DifficultyMode.Hard)
        {
            option_dificulty_hard.SetActive(true);
            option_dificulty_easy.SetActive(false);
            option_dificulty_normal.SetActive(false);
        }
	}
	
	public void StartChampionshipRace()
	{
		// Race setup is handed to Navigation_Intermediate with the Championship race type.
		Navigation_Intermediate.StartRace(Navigation_Intermediate.RaceType.Championship);
	}
	
	public void CallChampionshipNextLevel()
	{
		// Delegates to Navigation_MainMenu's CallRaceChampionship instead of changing tracks here.
		Navigation_MainMenu.Instance.CallRaceChampionship();
	}
	
	public void ShowDifficultyUnlockedNotification(bool isAdvanced)
	{
		// Any false argument shows "PRO".
		if(isAdvanced) championshipCurrentDifficultyUnlocked.text = "ADVANCED";
		else championshipCurrentDifficultyUnlocked.text = "PRO";
		
		championshipCurrentDifficultyUnlocked.Commit();
		raceChampionshipPanelManager.BringPanel(PANEL_RACE_CHAMPIONSHIP_DIFFICULTY_UNLOCKED);
	}

	public void GoBack()
	{
		// GoBack and CallMainMenu do the same thing: both bring the main menu's race panel.
		Navigation_MainMenu.Instance.mainMenuPanelManager.BringPanel(Navigation_MainMenu.Instance.PANEL_MENU_RACE);
	}
	
	public void CallMainMenu()
	{
		Navigation_MainMenu.Instance.mainMenuPanelManager.BringPanel(Navigation_MainMenu.Instance.PANEL_MENU_RACE);
	}
}
