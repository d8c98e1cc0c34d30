/*
 * Keeps the selected practice track, pages through tracks up to a limit that depends on unlock
 * data, and keeps the Navigation_RacePractice tab and paging indicator in step. It rebuilds the
 * menu preview through trackPreviewLoader and starts the chosen race. Start waits 0.25 seconds in
 * a coroutine, then sets the limit and refreshes the interface. Each SetCurrentTrack call ends by
 * updating the indicator, the interface and the preview, in that order.
 */
using UnityEngine;
using System.Collections;

public class Functionality_Practice : MonoBehaviour {
	
	public MontaPista trackPreviewLoader;
	/// <summary>
	/// Index of the selected track, used for defaultTracks, cenasGameplay and
	/// TrackPreviewManager.numerodapista.
	/// </summary>
	public int currentTrackInfo;
	/// <summary>
	/// The highest index paging may reach, which UpdateMaxNavigable sets to 5, 10 or 13.
	/// </summary>
	public int maxNavigableIndex;
	
	public enum CategoryTab{
		Novice,
		Advanced,
		Pro
	}
	public CategoryTab currentTab;
	
	private static Functionality_Practice _instance = null;
	public static Functionality_Practice Instance{
		get{ return _instance; }
	}	
	/// <summary>
	/// A second instance destroys only its own component, and the first one stays registered as
	/// Instance.
	/// </summary>
	void Awake(){
		if(_instance != null && _instance != this) {
			Destroy(this);
		} else {
			_instance = this;
		}
	}

	void Start () {
		StartCoroutine(InitializePractice());
	}
	
	IEnumerator InitializePractice(){
		yield return new WaitForSeconds(0.25f);
		UpdateMaxNavigable();
		Navigation_RacePractice.Instance.UpdateInterface();
	}
	
	public void UpdateMaxNavigable(){
		// The limit grows in steps: it starts at 5, becomes 10 if entry 5 of the current
		// dificuldade row equals 1, and becomes 13 if entry 10 equals 1. The second check does not
		// depend on the first.
		maxNavigableIndex = 5;
		if(MainScript.Colocacoes[MainScript.dificuldade][5] == 1){
			maxNavigableIndex = 10;
		}
		if(MainScript.Colocacoes[MainScript.dificuldade][10] == 1){
			maxNavigableIndex = 13;
		}
	}
	
	public void BuildTrack(){
		if(trackPreviewLoader){
			TrackPreviewManager.numerodapista = currentTrackInfo;
			// The name-started coroutine is stopped before pistaTracado changes, so an earlier run
			// does not go on with the old track. Nothing happens when trackPreviewLoader is
			// unassigned.
			trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
			trackPreviewLoader.pistaTracado = SimpleInterfaceManager.Instance.defaultTracks[currentTrackInfo];
			trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
		}
	}
	
	public void SetCurrentTrack(bool pageUp){
		if(pageUp){
			// Paging past the limit wraps to 0. For example, with a limit of 10, index 10 becomes
			// 0 and selects the Novice tab. Index 11 is reached only when the limit is 13, and
			// this branch leaves currentPageIndex unchanged.
			if(currentTrackInfo < maxNavigableIndex){
				currentTrackInfo++;
			} else {
				currentTrackInfo = 0;
			}
			if(currentTrackInfo == 11){
				Navigation_RacePractice.Instance.SelectPracticeCategoryPro();
			} else if(currentTrackInfo == 6){
				Navigation_RacePractice.Instance.SelectPracticeCategoryAdvanced();
			} else if(currentTrackInfo == 0){
				Navigation_RacePractice.Instance.SelectPracticeCategoryNovice();
			}
		} else {
			if(currentTrackInfo > 0){
				currentTrackInfo--;
			} else {
				// Wrapping back lands on the limit, and the block below then sets tab and page
				// again for 13, 10 or 5. With a limit of 5, it ends on Novice, page 5, whatever
				// the difficulty flags are.
				currentTrackInfo = maxNavigableIndex;
				// set correct tab
				if(SimpleInterfaceManager.Instance.DIFFICULTY_PRO_UNLOCKED){
					Navigation_RacePractice.Instance.SelectPracticeCategoryPro();
					Navigation_RacePractice.Instance.practiceTracksPaging.currentPageIndex = 2;
				} else if(SimpleInterfaceManager.Instance.DIFFICULTY_ADVANCED_UNLOCKED){
					Navigation_RacePractice.Instance.SelectPracticeCategoryAdvanced();
					Navigation_RacePractice.Instance.practiceTracksPaging.currentPageIndex = 4;
				} else {
					Navigation_RacePractice.Instance.SelectPracticeCategoryNovice();
					Navigation_RacePractice.Instance.practiceTracksPaging.currentPageIndex = 5;
				}
			}
			// set correct tab
			if(currentTrackInfo == 13){
				Navigation_RacePractice.Instance.SelectPracticeCategoryPro();
				Navigation_RacePractice.Instance.practiceTracksPaging.currentPageIndex = 2;
			} else if(currentTrackInfo == 10){
				Navigation_RacePractice.Instance.SelectPracticeCategoryAdvanced();
				Navigation_RacePractice.Instance.practiceTracksPaging.currentPageIndex = 4;
			} else if(currentTrackInfo == 5){
				Navigation_RacePractice.Instance.SelectPracticeCategoryNovice();
				Navigation_RacePractice.Instance.practiceTracksPaging.currentPageIndex = 5;
			}
		}
		Navigation_RacePractice.Instance.practiceTracksPaging.SetIndicatorsColor(Navigation_RacePractice.Instance.practiceTracksPaging.currentPageIndex);
		Navigation_RacePractice.Instance.UpdateInterface();
		BuildTrack();
	}
	
	public void StartRace(){
		MainScript.isQuickPlay = true;
		MainScript.isCustomTrack = false;
		MainScript.currentGameMode = MainScript.GameModes.Practice;
		// The scene name from cenasGameplay is stored in nextLevel before LoadLevel runs, and the
		// same name tags the statistics event.
		Navigation_Loading.nextLevel = MainScript.cenasGameplay[currentTrackInfo];
		SendStatistics.send("QuickPlay_"+MainScript.cenasGameplay[currentTrackInfo]);
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
}
