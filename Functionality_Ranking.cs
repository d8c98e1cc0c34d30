/*
 * Holds the track chosen in the ranking screen and pages it over indices 0 to 19, keeping
 * Navigation_Ranking's tab and paging indicator in step. It rebuilds the menu preview and fetches
 * the leaderboard for that track. The static comingFromGameplay and scoreComingFromGameplay carry
 * a track and a score in from a race; Start uses the track, and CallRanking sends the score and
 * then clears both. After CallRanking sets rankingRequested, Update polls the transaction state
 * every frame until a finished or error state clears the flag and updates the panels.
 */
using UnityEngine;
using System.Collections;

public class Functionality_Ranking : MonoBehaviour {

	private static Functionality_Ranking _instance;
	public static Functionality_Ranking Instance {
		get{return _instance;}
	}
	/// <summary>
	/// Determine if ranking should come from a race to place bucket on correct track
	/// </summary>
	public static int comingFromGameplay = -1;
	/// <summary>
	/// Score to submit with the leaderboard request, where empty means none. It is sent only while
	/// comingFromGameplay is also above -1.
	/// </summary>
	public static string scoreComingFromGameplay = string.Empty;
	public MontaPista trackPreviewLoader;
	private int _currentTrackInfo;
	public int currentTrackInfo{
		get{return _currentTrackInfo;}
		set{_currentTrackInfo=value;}
	}
	
	// ranking
	LeaderboardManager leaderBoard;
	System.Collections.ArrayList recordList;
	/// <summary>
	/// Gates polling in RequestLeaderBoard. CallRanking sets it, and it is cleared once the
	/// transaction reaches a handled final state.
	/// </summary>
	bool rankingRequested;
	
	void Awake(){
		if(_instance != null && _instance != this) {
			Destroy(this);
		} else {
			_instance = this;
		}
		// Player prefs are loaded only if MainScript reports them not yet loaded.
		if(!MainScript.IsPlayerPrefsLoaded()){
			MainScript.LoadAllPlayerPrefsVariables();
		}
	}
	
	void Start () {
		InitializeRankingFunctionality();
	}
	
	public void InitializeRankingFunctionality(){
		// -1 means no race handed over a track, so the list opens on track 0; otherwise it opens
		// on that race's track.
		if(comingFromGameplay == -1){
			_currentTrackInfo = 0;
		} else {
			_currentTrackInfo = comingFromGameplay;
		}
		BuildTrack();
	}
	
	public void BuildTrack(){
		if(trackPreviewLoader){
			TrackPreviewManager.numerodapista = _currentTrackInfo;
			trackPreviewLoader.StopCoroutine("GeraPistaForMenu");
			trackPreviewLoader.pistaTracado = SimpleInterfaceManager.Instance.defaultTracks[_currentTrackInfo];
			trackPreviewLoader.StartCoroutine("GeraPistaForMenu");
		}
	}
	
	public void SetCurrentTrack(bool pageUp){
		if(pageUp){
			// Paging up wraps from 19 back to 0. Tabs switch at the first index of each group (0,
			// 6, 11 and 14), the same values InitializeleaderBoard uses for categoriaAjuste.
			if(_currentTrackInfo < 19){
				_currentTrackInfo++;
			} else {
				_currentTrackInfo = 0;
			}
			// set correct tab
			if(_currentTrackInfo == 14){
				Navigation_Ranking.Instance.SelectRankingCategoryExtraTracks();
			} else if(_currentTrackInfo == 11){
				Navigation_Ranking.Instance.SelectRankingCategoryPro();
			} else if(_currentTrackInfo == 6){
				Navigation_Ranking.Instance.SelectRankingCategoryAdvanced();
			} else if(_currentTrackInfo == 0){
				Navigation_Ranking.Instance.SelectRankingCategoryNovice();
			}
		} else {
			// Paging down from 0 wraps to the last defaultTracks entry, which matches the 19 check
			// below only when that array has 20 entries. Tab and page change only on 19, 13, 10 or
			// 5.
			if(_currentTrackInfo > 0){
				_currentTrackInfo--;
			} else {
				// Revert back to the last track fo the list, which is the last one
				_currentTrackInfo = SimpleInterfaceManager.Instance.defaultTracks.Length - 1;
			}
			// set correct tab
			if(_currentTrackInfo == 19){
				Navigation_Ranking.Instance.SelectRankingCategoryExtraTracks();
				Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex = 5;
			} else if (_currentTrackInfo == 13){
				Navigation_Ranking.Instance.SelectRankingCategoryPro();
				Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex = 2;
			} else if(_currentTrackInfo == 10){
				Navigation_Ranking.Instance.SelectRankingCategoryAdvanced();
				Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex = 4;
			} else if(_currentTrackInfo == 5){
				Navigation_Ranking.Instance.SelectRankingCategoryNovice();
				Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex = 5;
			}
		}
		// The indicator shows currentPageIndex, which this method changes only in the paging-down
		// branch.
		Navigation_Ranking.Instance.rankingTrackPaging.SetIndicatorsColor(Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex);
		Navigation_Ranking.Instance.UpdateInterface();
		BuildTrack();
	}
	
	/// <summary>
	/// Order matters here. InitializeleaderBoard reads the static handoff values and assigns
	/// leaderBoard before the first poll, and the values are cleared only afterwards. This way a
	/// race score is submitted once, and later calls send "0".
	/// </summary>
	public void CallRanking(){
		// call ranking
		Navigation_Ranking.Instance.LOADING_RANKING.SetActive(true);
		StartCoroutine(Navigation_Ranking.Instance.LOADING_RANKING.GetComponentInChildren<PagingMarker>().CallCoUpdate());
		// we want to call the ranking process
		rankingRequested = true;
		// init client
		InitializeleaderBoard();
		// request info (ranking is gattered in Update)
		RequestLeaderBoard();
		// reset this flag to prevent issues on ranking general entrance
		comingFromGameplay = -1;
		scoreComingFromGameplay = string.Empty;
	}
	
	void InitializeleaderBoard(){
		// category settings
		switch(Navigation_Ranking.Instance.currentTab){
		case Navigation_Ranking.CategoryTab.Novice:
			MainScript.categoriaAjuste = 0;
			break;
		case Navigation_Ranking.CategoryTab.Advanced:
			MainScript.categoriaAjuste = 6;
			break;
		case Navigation_Ranking.CategoryTab.Pro:
			MainScript.categoriaAjuste = 11;
			break;
		case Navigation_Ranking.CategoryTab.ExtraTracks:
			MainScript.categoriaAjuste = 14;
			break;
		}
		// track settings
		string trackName = HTRUtils.GetTrackName( MainScript.cenasGameplay[_currentTrackInfo] );
		leaderBoard = LeaderboardManager.GetInstance();
		// The race score is sent only when both a track and a non-empty score were handed over;
		// otherwise "0" is sent. The filter tab is sent as its enum value in decimal text.
		if(comingFromGameplay > -1 && !string.IsNullOrEmpty(scoreComingFromGameplay)){
			leaderBoard.Leaderboard(trackName, scoreComingFromGameplay, ((int)Navigation_Ranking.Instance.currentFilterTab).ToString());
		} else {
			leaderBoard.Leaderboard(trackName, "0", ((int)Navigation_Ranking.Instance.currentFilterTab).ToString());
		}		
	}
	
	void RequestLeaderBoard(){
		// Called once by CallRanking and then every frame from Update; without the flag it returns
		// at once.
		if(!rankingRequested) return;
		// get the transaction state
		LeaderboardManager.SMStates transactionState = leaderBoard.GetTransactionState();
		// decide what to do depending on the current state
		if(transactionState == LeaderboardManager.SMStates.TRANSACTION_FINISHED_OK){
			rankingRequested = false;
			// treat ranking info
			recordList = leaderBoard.GetLeaderboard();
			// update interface with ranking list
			Navigation_Ranking.Instance.UpdateRankingListInfo(recordList);
			// household
			Navigation_Ranking.Instance.LOADING_RANKING.SetActive(false);
		} else if(transactionState == LeaderboardManager.SMStates.TRANSACTION_FINISHED_OK_NO_RECORDS){
			rankingRequested = false;
			Navigation_Ranking.Instance.LOADING_RANKING.SetActive(false);
			Navigation_Ranking.Instance.rankingPanelManager.DismissAll(Navigation_Ranking.Instance.PANEL_RANKING_REQUEST_NO_RECORDS_FOUND);
			Navigation_Ranking.Instance.rankingPanelManager.BringPanel(Navigation_Ranking.Instance.PANEL_RANKING_MAIN_COMMON_INFO, false);
		} else if((int)transactionState > 3){
			rankingRequested = false;
			Navigation_Ranking.Instance.LOADING_RANKING.SetActive(false);
			Navigation_Ranking.Instance.rankingPanelManager.DismissAll(Navigation_Ranking.Instance.PANEL_RANKING_REQUEST_ERROR);
			Navigation_Ranking.Instance.rankingPanelManager.BringPanel(Navigation_Ranking.Instance.PANEL_RANKING_MAIN_COMMON_INFO, false);
		}
	}
	
	void Update () {
		RequestLeaderBoard();
	}
}
