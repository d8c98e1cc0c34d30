/*
 * Lets the player step through the built-in tracks for ghost races, limited by the difficulties
 * unlocked. The category tab switches as the index crosses category boundaries, and a flag records
 * whether the track is unlocked. Start waits a quarter second, then computes the navigable limit
 * and refreshes the interface. SetCurrentTrack moves the index, updates the tab and paging
 * indicators and the availability flag, requests the fastest player for that scene and rebuilds
 * the preview. StartRace loads the gameplay scene at the current index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Functionality_GhostMode : MonoBehaviour {
	#region Singleton
	
	private static Functionality_GhostMode _instance = null;
	
	public static Functionality_GhostMode Instance {
		get{
			return _instance;
		}
	}
	
	private void Awake()
	{
		if(_instance != null && _instance != this)
		{
			Destroy(this);
		}
		else
		{
			_instance = this;
		}
	}
	#endregion
	
	public MontaPista trackPreviewLoader;
	public int currentTrackInfo;
	/// <summary>
	/// Highest reachable track: 5 by default, 10 with Advanced unlocked and 13 with Pro. The Pro
	/// check comes last, so it wins.
	/// </summary>
	public int maxNavigableIndex;

	public enum CategoryTab
	{
		Novice,
		Advanced,
		Pro
	};
	
	public CategoryTab currentTab;
	
	public bool IS_CURRENT_TRACK_AVAILABLE_TO_RACE;

	private void Start()
	{
		StartCoroutine (InitializeGhost());
	}

	private IEnumerator InitializeGhost()
	{
		yield return new WaitForSeconds (.25f);
		UpdateMaxNavigable ();
		Navigation_RaceGhostMode.Instance.UpdateInterface ();
	}

	private void UpdateMaxNavigable()
	{
		maxNavigableIndex = 5;
		if(SimpleInterfaceManager.Instance.DIFFICULTY_ADVANCED_UNLOCKED)
		{
			maxNavigableIndex = 10;
		}
		if(SimpleInterfaceManager.Instance.DIFFICULTY_PRO_UNLOCKED)
		{
			maxNavigableIndex = 13;
		}		
	}
	
	public void BuildTrack()
	{
		if(trackPreviewLoader)
		{
			TrackPreviewManager.numerodapista = currentTrackInfo;
			trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
			trackPreviewLoader.pistaTracado = SimpleInterfaceManager.Instance.defaultTracks[currentTrackInfo];
			trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
		}
	}
	
	public void SetCurrentTrack(bool pageUp)
	{
		if(pageUp)
		{
			if(currentTrackInfo < (maxNavigableIndex) )
			{
				currentTrackInfo ++;
			}
			else
			{
				currentTrackInfo = 0;
			}

			// Going forward, the tab switches at indices 0, 6 and 11. Example: with a limit of 10,
			// index 10 going up wraps to 0 and selects Novice.
			if(currentTrackInfo == 11) // Pro Next
			{
				Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryPro();
			}
			else if (currentTrackInfo == 6)//Advanced Next
			{
				Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryAdvanced();
			}
			else if (currentTrackInfo == 0)// Novice Next
			{
				Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryNovice();
			}
		}
		else
		{
			if(currentTrackInfo > 0)
			{
				currentTrackInfo --;
			}
			else
			{
				// Going back from 0 wraps to the limit, and the tab follows the highest unlocked
				// difficulty.
				currentTrackInfo = maxNavigableIndex;
				
				if(SimpleInterfaceManager.Instance.DIFFICULTY_PRO_UNLOCKED)
				{
					Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryPro();
					Navigation_RaceGhostMode.Instance.ghostModeTracksPaging.currentPageIndex = 2;
				}
				else if(SimpleInterfaceManager.Instance.DIFFICULTY_ADVANCED_UNLOCKED)
				{
					Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryAdvanced();
					Navigation_RaceGhostMode.Instance.ghostModeTracksPaging.currentPageIndex = 4;
				}
				else
				{
					Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryNovice();
					Navigation_RaceGhostMode.Instance.ghostModeTracksPaging.currentPageIndex = 5;
				}
			}
			
			if(currentTrackInfo == 13) // Pro Prev
			{
				Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryPro();
				Navigation_RaceGhostMode.Instance.ghostModeTracksPaging.currentPageIndex = 2;
			}
			else if (currentTrackInfo == 10)//Advanced Prev
			{
				Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryAdvanced();
				Navigation_RaceGhostMode.Instance.ghostModeTracksPaging.currentPageIndex = 4;
			}
			else if (currentTrackInfo == 5)// Novice Prev
			{
				Navigation_RaceGhostMode.Instance.SelectGhostModeCategoryNovice();
				Navigation_RaceGhostMode.Instance.ghostModeTracksPaging.currentPageIndex = 5;
			}
		}
		
		
		// Track 0 is always open; any other track needs first place (1) on the track before it at
		// the current difficulty. The flag is recomputed for every track.
		if(currentTrackInfo == 0)
		{
			IS_CURRENT_TRACK_AVAILABLE_TO_RACE = true;
		}
		else if(currentTrackInfo >= 0)
		{
			if(MainScript.Colocacoes[MainScript.dificuldade][currentTrackInfo-1] != 1)
			{
				IS_CURRENT_TRACK_AVAILABLE_TO_RACE = false;
			}
			else
			{
				IS_CURRENT_TRACK_AVAILABLE_TO_RACE = true;
			}
		}
		
        Navigation_RaceGhostMode.Instance.ghostModeTracksPaging.SetIndicatorsColor(Navigation_RaceGhostMode.Instance.ghostModeTracksPaging.currentPageIndex);
		
		Navigation_RaceGhostMode.Instance.UpdateInterface();

		// Request fastest Player
		GhostModeRequestManager.Instance.LoadFastestPlayer(MainScript.cenasGameplay[currentTrackInfo]);
		
		BuildTrack();
	}
	
	public void StartRace()
	{
		MainScript.cenaRetornoPlayerTrack = Application.loadedLevelName;
		
		MainScript.currentGameMode = MainScript.GameModes.GhostMode;
		
		MainScript.isCustomTrack = false;
		
		Navigation_Loading.nextLevel = MainScript.cenasGameplay[currentTrackInfo];
		TrackLoad.numerodapista = 0;
		
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
}
