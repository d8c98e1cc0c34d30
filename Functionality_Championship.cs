/*
 * Runs the championship menu: the track shown, how far paging may go, whether that track can be
 * raced, and starting the race. Start waits a quarter second, computes the paging limit and
 * refreshes Navigation_RaceChampionship. SetCurrentTrack steps the index, switches category and
 * page at category borders, sets the availability flag and rebuilds the preview. StartRace records
 * the mode and return scene, then loads the loading scene.
 */
using UnityEngine;
using System.Collections;

public class Functionality_Championship : MonoBehaviour {
	
	private static Functionality_Championship _instance = null;
	public static Functionality_Championship Instance {
		get {
			return _instance;
		}
	}
	
	public CategoryTab currentTab;
	public MontaPista trackPreviewLoader;
	public int currentTrackInfo;
	/// <summary>
	/// Highest index paging can reach: 5, 10 or 13.
	/// </summary>
	public int maxNavigableIndex;
	
	public bool IS_CURRENT_TRACK_AVAILABLE_TO_RACE;
	
	public enum CategoryTab{
		Novice,
		Advanced,
		Pro
	}
	
	void Awake(){
		if(_instance != null && _instance != this)
			Destroy(this);
		else
			_instance = this;
	}
	
	void Start(){
		StartCoroutine(InitializeChampionship());
	}
	
	IEnumerator InitializeChampionship(){
		yield return new WaitForSeconds(0.25f);
		UpdateMaxNavigable();
		Navigation_RaceChampionship.Instance.UpdateInterface();
		Navigation_RaceChampionship.Instance.ConfigurePaging();
	}
	
	/// <summary>
	/// Placement 1 on track 5 of the current difficulty opens up to 10, and placement 1 on track 10
	/// opens up to 13. The later check overrides the earlier one.
	/// </summary>
	public void UpdateMaxNavigable(){
		//Initialize max index on the last novice track
		maxNavigableIndex = 5;
		
		//Check for advanced tracks
		if(MainScript.Colocacoes[MainScript.dificuldade][5] == 1)
			maxNavigableIndex = 10;

		//Check for pro tracks
		if(MainScript.Colocacoes[MainScript.dificuldade][10] == 1)
			maxNavigableIndex = 13;
	}
	
	public void BuildTrack(){
		if(trackPreviewLoader){
			TrackPreviewManager.numerodapista = currentTrackInfo;
			// The preview coroutine is stopped and restarted by name, so a new track replaces one
			// still being built.
			trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
			trackPreviewLoader.pistaTracado = SimpleInterfaceManager.Instance.defaultTracks[currentTrackInfo];
			trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
		}
	}
	
	public void SetCurrentTrack(bool pageUp){
		if(pageUp){
			// Paging up past maxNavigableIndex wraps to 0, and reaching 6 or 11 enters the
			// advanced or pro category. With a limit of 10, going up from 10 gives 0 and the
			// novice category.
			if(currentTrackInfo < maxNavigableIndex)
				currentTrackInfo++;
			else
				currentTrackInfo = 0;
			
			if(currentTrackInfo == 11)
				Navigation_RaceChampionship.Instance.SelectChampionshipCategoryPro();
			else if(currentTrackInfo == 6)
				Navigation_RaceChampionship.Instance.SelectChampionshipCategoryAdvanced();
			else if (currentTrackInfo == 0)
				Navigation_RaceChampionship.Instance.SelectChampionshipCategoryNovice();
			
		}
		else{
			if(currentTrackInfo > 0)
				currentTrackInfo--;
			else{
				// Paging down from 0 wraps to maxNavigableIndex and picks the highest unlocked
				// category with its page index.
				currentTrackInfo = maxNavigableIndex;
				
				if(SimpleInterfaceManager.Instance.DIFFICULTY_PRO_UNLOCKED){
					Navigation_RaceChampionship.Instance.SelectChampionshipCategoryPro();
					Navigation_RaceChampionship.Instance.championshipTracksPaging.currentPageIndex = 2;
				}
				else if(SimpleInterfaceManager.Instance.DIFFICULTY_ADVANCED_UNLOCKED){
					Navigation_RaceChampionship.Instance.SelectChampionshipCategoryAdvanced();
					Navigation_RaceChampionship.Instance.championshipTracksPaging.currentPageIndex = 4;
				}
				else{
					Navigation_RaceChampionship.Instance.SelectChampionshipCategoryNovice();
					Navigation_RaceChampionship.Instance.championshipTracksPaging.currentPageIndex = 5;
				}
			}
			
			// Landing on 13, 10 or 5 enters that category from above. For example, stepping down
			// from 6 gives 5, the novice category and page 5.
			if(currentTrackInfo == 13){
				Navigation_RaceChampionship.Instance.SelectChampionshipCategoryPro();
				Navigation_RaceChampionship.Instance.championshipTracksPaging.currentPageIndex = 2;
			}
			else if(currentTrackInfo == 10){
				Navigation_RaceChampionship.Instance.SelectChampionshipCategoryAdvanced();
				Navigation_RaceChampionship.Instance.championshipTracksPaging.currentPageIndex = 4;
			}
			else if(currentTrackInfo == 5){
				Navigation_RaceChampionship.Instance.SelectChampionshipCategoryNovice();
				Navigation_RaceChampionship.Instance.championshipTracksPaging.currentPageIndex = 5;
			}
		}
		
		// Track 0 is always available; any other track needs placement 1 on the track before it.
		// Other tracks set the flag from that placement.
		if(currentTrackInfo == 0)
			IS_CURRENT_TRACK_AVAILABLE_TO_RACE = true;
		else if(currentTrackInfo >= 0 && MainScript.Colocacoes[MainScript.dificuldade][currentTrackInfo - 1] != 1)
			IS_CURRENT_TRACK_AVAILABLE_TO_RACE = false;
		else
			IS_CURRENT_TRACK_AVAILABLE_TO_RACE = true;
		
		// The indicators follow currentPageIndex, which the page-down branches set here.
		Navigation_RaceChampionship.Instance.championshipTracksPaging.SetIndicatorsColor(Navigation_RaceChampionship.Instance.championshipTracksPaging.currentPageIndex);
		
		Navigation_RaceChampionship.Instance.UpdateInterface();
		BuildTrack();
	}
	
	public void StartRace(){
		MainScript.cenaRetornoPlayerTrack = Application.loadedLevelName;
		MainScript.currentGameMode = MainScript.GameModes.Championship;
		
		MainScript.isCustomTrack = false;
            
        // The gameplay scene is chosen by track index, while TrackLoad receives track number 0.
        Navigation_Loading.nextLevel = MainScript.cenasGameplay[currentTrackInfo];
        TrackLoad.numerodapista = 0;
        Application.LoadLevel("Loading_Plus_Mobile_New");
	}
}
