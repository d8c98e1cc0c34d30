/*
 * Drives the ranking screen: category tabs with their arrows, paging through a category's tracks,
 * switching panels through rankingPanelManager, and building the scrollable rank list from
 * records. Awake keeps a single static instance that other code reaches through Instance. Start
 * runs InitializeRanking, which reopens the main panel. If
 * Functionality_Ranking.comingFromGameplay holds a track index, InitializeRanking maps it to a tab
 * and page and requests that track's ranking 0.7 seconds later. CallRankingOfThisTrack clears the
 * list and asks Functionality_Ranking.CallRanking for data, and UpdateRankingListInfo turns an
 * ArrayList of Record objects into rows. The escape handler is switched between CallMainMenu and
 * CancelPopup as panels change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Navigation_Ranking : MonoBehaviour {
	
	// Reference to panel manager, switch between panels
	public SimplePanelTransitionManager rankingPanelManager;
	
	// Game objects that works like panels
	public GameObject PANEL_RANKING_MAIN_COMMON_INFO;
	public GameObject PANEL_RANKING_MAIN;
	public GameObject PANEL_RANKING_LIST;
	public GameObject PANEL_RANKING_PLAYER_INFO;
	public GameObject LOADING_RANKING;
	public GameObject PANEL_RANKING_REQUEST_ERROR;
	public GameObject PANEL_RANKING_REQUEST_NO_RECORDS_FOUND;
	
	// Options
	public GameObject topBtn_ranking_Novice;
	public GameObject topBtn_ranking_Novice_Arrow;
	public GameObject topBtn_ranking_Advanced;
	public GameObject topBtn_ranking_Advanced_Arrow;
	public GameObject topBtn_ranking_Pro;
	public GameObject topBtn_ranking_Pro_Arrow;
	public GameObject topBtn_ranking_ExtraTracks;
	public GameObject topBtn_ranking_ExtraTracks_Arrow;
	
	// Tracks paging
	public enum CategoryTab { Novice, Advanced, Pro, ExtraTracks};
	public CategoryTab currentTab;
	public PagingMarker rankingTrackPaging;
	public tk2dTextMesh rankingTrackName;
	public GameObject btn_Ranking;
	public GameObject btn_BackToMainMenu;

	// Ranking list
	public tk2dUIScrollableArea rankList;
	public tk2dUIMask bottomMask;
	public enum FilterTab { AllTime, Daily, Weekly, Monthly };
	public FilterTab currentFilterTab;
	public tk2dTextMesh rankingList_TrackName;
	public GameObject rankingList_BottomInfo;
	public GameObject lowerBtn_Ranking_Filter;
	public GameObject btnRankingAllTime;
	public GameObject btnRankingDaily;
	public GameObject btnRankingWeekly;
	public GameObject btnRankingMonthly;
	/// <summary>
	/// Rows are coloured and the bottom info is shown only when the list holds the player's record
	/// and at least this many rows; only this many rows are coloured.
	/// </summary>
	private int MAX_ITEMS_IN_LIST = 8;
	/// <summary>
	/// Holds the instantiated rows in display order, because each row's position is computed from
	/// the previous entry.
	/// </summary>
	private List<RankListItem> rankListContent = new List<RankListItem>();
	
	// Player best track
	public tk2dTextMesh infoPlayerTrackName;
	public tk2dTextMesh infoPlayerCategory;
	public tk2dTextMesh infoPlayerName;
	public tk2dTextMesh infoPlayerBestLap;
	public tk2dTextMesh infoPlayerTime;
	public tk2dTextMesh infoPlayerData;
	public tk2dTextMesh infoPlayerCarName;
	public tk2dTextMesh infoPlayerPosition;
	public tk2dSlicedSprite infoPlayer_Bar_Accel;
	public tk2dSlicedSprite infoPlayer_Bar_Speed;
	public tk2dSlicedSprite infoPlayer_Bar_Grip;
	
	public RankListItem rankItemPrefab;

	public Transform rankingCarModelTransform;
		
	private static Navigation_Ranking _instance = null;
	public static Navigation_Ranking Instance { get {	return _instance; } }

	/// <summary>
	/// A second instance removes only this component, not its GameObject, so the first registered
	/// instance stays in Instance.
	/// </summary>
	void Awake()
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

	// Use this for initialization
	void Start () 
	{
		InitializeRanking();
		
		// Set escape method navigation
		SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
	}
	
	public void CallMainMenu()
	{
		Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	public void InitializeRanking()
	{
		LOADING_RANKING.SetActive(false);
		
		if(CarModelHelper.Instance)
		{
			CarModelHelper.Instance.DeactivateCarModels(null);
		}
		
		infoPlayerCategory.text = MainScript.currentGameMode.ToString().ToUpper();
		infoPlayerCategory.Commit();
		
		btn_BackToMainMenu.SetActive(true);
		rankingPanelManager.DismissAll(PANEL_RANKING_MAIN);
		rankingPanelManager.BringPanel(PANEL_RANKING_MAIN_COMMON_INFO, false);
		rankingList_BottomInfo.SetActive(false);
		lowerBtn_Ranking_Filter.SetActive(false);
		// Reads currentTab as it stands before any category is selected, and resets the page to 0.
		ConfigureTracksPaging();
		
		// If comming from gameplay, update position on ranking and display rank list for the track
		if(Functionality_Ranking.comingFromGameplay > -1)
		{
			int track_index = Functionality_Ranking.comingFromGameplay;
			
			if(track_index >= 0 && track_index < 6)
			{
				// The Select call must come before the page is set, because it runs
				// ConfigureTracksPaging, which resets currentPageIndex to 0.
				SelectRankingCategoryNovice();
				Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex = track_index;
			}
			else if(track_index >= 6 && track_index < 11)
			{
				SelectRankingCategoryAdvanced();
				Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex = track_index - 6;
			}
			else if(track_index >= 11 && track_index < 14)
			{
				SelectRankingCategoryPro();
				Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex = track_index - 11;
			}
			else if(track_index >= 14 && track_index < 20)
			{
				SelectRankingCategoryExtraTracks();
				Navigation_Ranking.Instance.rankingTrackPaging.currentPageIndex = track_index - 14;
			}
			else
			{
				// Any index outside 0-19 falls back to Novice track 0; the page is already 0 from
				// the Select call.
				SelectRankingCategoryNovice();
				track_index = 0;
			}
			
			// currentTrackInfo keeps the global index, while the paging marker holds the index
			// within the category.
			Functionality_Ranking.Instance.currentTrackInfo = track_index;
			// Runs again so the labels show the page set above rather than the page 0 left by the
			// Select call.
			UpdateInterface();
			
			Functionality_Ranking.Instance.BuildTrack();
			// Invoked by name, so renaming CallRankingOfThisTrack silently stops this delayed
			// request.
			Invoke("CallRankingOfThisTrack", 0.7f);
		}
		else
		{
			SelectRankingCategoryNovice();
		}
	}
	
	/// <summary>
	/// Page counts 6, 5, 3 and 6 match the track index ranges used in InitializeRanking. If the
	/// marker is already enabled, its Start is called directly to re-run its setup with the new
	/// count; otherwise it is just enabled.
	/// </summary>
	public void ConfigureTracksPaging()
	{
		switch(currentTab)
		{
		case CategoryTab.Novice: 		rankingTrackPaging.maxPages = 6; break;
		case CategoryTab.Advanced: 		rankingTrackPaging.maxPages = 5; break;
		case CategoryTab.Pro: 			rankingTrackPaging.maxPages = 3; break;
		case CategoryTab.ExtraTracks: 	rankingTrackPaging.maxPages = 6; break;
		}
		
		rankingTrackPaging.currentPageIndex = 0;
		
		if(rankingTrackPaging.enabled)
			rankingTrackPaging.Start();
		else
			rankingTrackPaging.enabled = true;
	}
	
	/// <summary>
	/// Builds labels as "&lt;CATEGORY&gt; TRACK 0" plus page index + 1. For example, Advanced on
	/// page 2 gives "ADVANCED TRACK 03". The leading 0 is literal text.
	/// </summary>
	public void UpdateInterface()
	{
		switch(currentTab)
		{
		case CategoryTab.Novice: 		rankingTrackName.text = "NOVICE TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										rankingList_TrackName.text = "NOVICE TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										infoPlayerTrackName.text = "NOVICE TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										infoPlayerCategory.text = "NOVICE";
										break;
										
		case CategoryTab.Advanced: 		rankingTrackName.text = "ADVANCED TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										rankingList_TrackName.text = "ADVANCED TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										infoPlayerTrackName.text = "ADVANCED TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										infoPlayerCategory.text = "ADVANCED";
										break;
										
		case CategoryTab.Pro: 			rankingTrackName.text = "PRO TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										rankingList_TrackName.text = "PRO TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										infoPlayerTrackName.text = "PRO TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										infoPlayerCategory.text = "PRO";
										break;
										
		case CategoryTab.ExtraTracks: 	rankingTrackName.text = "EXTRA TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										rankingList_TrackName.text = "EXTRA TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										infoPlayerTrackName.text = "EXTRA TRACK 0" + (rankingTrackPaging.currentPageIndex + 1).ToString();
										infoPlayerCategory.text = "EXTRA TRACKS";
										break;
		}
		
		// tk2dTextMesh text changes are only applied to the mesh by Commit.
		rankingTrackName.Commit();
		rankingList_TrackName.Commit();
		infoPlayerTrackName.Commit();
		infoPlayerCategory.Commit();
	}
		
	/// <summary>
	/// Rebuilds the visible rank list from an ArrayList whose elements are read as Record, laying
	/// rows out top to bottom and recording which row is the player's.
	/// </summary>
	public void UpdateRankingListInfo(ArrayList rankingInfo)
	{		
		int player_index = -1;
		
		// Old rows are removed first, so repeated calls do not stack lists.
		ClearRankList();
		
		rankingList_BottomInfo.SetActive(false);
		lowerBtn_Ranking_Filter.SetActive(false);
		
		for(int i=0; i<rankingInfo.Count; i++)
		{
			Record data = rankingInfo[i] as Record;
			
			// Create new item
			RankListItem item = (RankListItem)GameObject.Instantiate(rankItemPrefab);
			item.rankNavigation = Navigation_Ranking.Instance;
			
			// Update new item with data
			item.rankPlayerName.text 		= data.GetName() != null && data.GetName() != ""? data.GetName() : "Player";
			item.rankPlayerName.Commit();
			item.rankPlayerBestLap.text 	= data.GetScore();
			item.rankPlayerBestLap.Commit();
			item.rankPosition.text 			= data.GetPosition();
			item.rankPosition.Commit();
			// The record's car id is cast straight to the row's CarTypes enum.
			item.SetCarIcon((RankListItem.CarTypes)data.GetCarId());
			item.recordBestLap				= data.GetScore();
			item.recordCarModelName 		= data.GetCarModelName();
			item.recordCarId 				= data.GetCarId();
			item.recordChassiId				= data.GetChassiId();
			item.recordEngineId				= data.GetEngineId();
			item.recordTireId				= data.GetTireId();
			item.recordDate					= data.GetDateInsert();
			item.recordPlayerName			= item.rankPlayerName.text;
			item.recordPosition				= data.GetPosition();
			
			// If several records are flagged as the player, the last one wins.
			if(data.IsPlayer())
			{
				player_index = i;
			}
			
			// The row is parented first so that the localPosition set below is relative to the
			// content container.
			item.transform.parent = rankList.contentContainer.transform;
			Vector3 pos = Vector3.zero;
			// Rows stack downward: the first sits at the scroll area content offset, and each
			// later row sits one row height (its own m_size.y) below the previous one. For
			// example, with offset O and height h, the third row is at O - 2h.
			if(i == 0)
			{
				pos.y = SimpleInterfaceManager.TK2D_SCROLLABLE_AREA_CONTENT_OFFSET;
			}
			else
			{
				pos.y = rankListContent[i-1].transform.localPosition.y - item.m_size.y;
			}
			item.transform.localPosition = pos;
			
			rankListContent.Add(item);
		}
		
		// Configure visible area
		if(rankListContent.Count > 0)
		{
			// Length is the count times the first row's height, so it assumes every row has the
			// same height.
			rankList.ContentLength = rankListContent.Count * rankListContent[0].m_size.y;
			
			// Screens at least 530 pixels tall get a visible area just over the content length.
			// Shorter screens get twice the vertical distance between the list and the top edge of
			// bottomMask.
			if(Screen.height >= 530)
			{
				rankList.VisibleAreaLength = rankList.ContentLength + 1.0f;
			}
			else
			{				
                Vector3 rankList_position = rankList.transform.position;
                float rank_bottommask = bottomMask.transform.position.y + (bottomMask.size.y * 0.5f);
                float rank_scroll = rankList.transform.position.y;

                rankList.VisibleAreaLength = Mathf.Abs(rank_bottommask - rank_scroll) * 2.0f;
			}
			
			// Set player information and colors
			if(player_index > -1 && rankListContent.Count >= MAX_ITEMS_IN_LIST)
			{
				for(int i=0; i<MAX_ITEMS_IN_LIST; i++)
				{
					if(i < 3)
					{
						rankListContent[i].rankPositionBackground.color = SimpleInterfaceManager.Instance.color_Orange;
					}
					else if(i >= 3 && i < player_index)
					{
						rankListContent[i].rankPositionBackground.color = SimpleInterfaceManager.Instance.color_Green;
					}
					else if(i == player_index)
					{
						rankListContent[i].SetThisAsPlayerItem();
					}
					else
					{
						rankListContent[i].rankPositionBackground.color = SimpleInterfaceManager.Instance.color_Red;
					}
				}
				
				rankingList_BottomInfo.SetActive(true);
			}
			
			// The filter buttons appear whenever at least one row exists, even when the colouring
			// above is skipped.
			lowerBtn_Ranking_Filter.SetActive(true);
		}
	}
	
	/// <summary>
	/// Counts the direct children of the content container, returning 0 when the list or its
	/// container is missing.
	/// </summary>
	private int GetRankListCount()
	{
		int cont = 0;
		
		if(rankList && rankList.contentContainer)
		{
			foreach(Transform child in rankList.contentContainer.transform)
			{
				cont++;
			}
		}
		
		return cont;
	}
	
	/// <summary>
	/// Destroys every child of the content container; Unity's Destroy takes effect at the end of
	/// the frame, so the children still exist until then.
	/// </summary>
	private void DeleteRankListCount()
	{
		if(rankList && rankList.contentContainer)
		{
			foreach(Transform child in rankList.contentContainer.transform)
			{
				if(child)
					Destroy(child.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Returns from the player detail view to the list, hides car models, and makes escape act like
	/// CancelPopup.
	/// </summary>
	public void BackInfoDetails()
	{
		rankingPanelManager.DismissAll(PANEL_RANKING_LIST);
		rankingPanelManager.BringPanel(PANEL_RANKING_MAIN_COMMON_INFO, false);
		
		if(CarModelHelper.Instance)
		{
			CarModelHelper.Instance.DeactivateCarModels(null);
		}
		
		// Set escape method navigation
		SimpleAndroidHelper.SetEscapeMethod(this, "CancelPopup");
	}
	
	/// <summary>
	/// Leaves the list for the main panel and shows the track preview again; escape then returns to
	/// the main menu.
	/// </summary>
	public void CancelPopup()
	{
		rankingPanelManager.DismissAll(PANEL_RANKING_MAIN);
		rankingPanelManager.BringPanel(PANEL_RANKING_MAIN_COMMON_INFO, false);
		
		Functionality_Ranking.Instance.trackPreviewLoader.gameObject.SetActive(true);
		
		btn_BackToMainMenu.SetActive(true);
		
		// Set escape method navigation
		SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
	}
	
	/// <summary>
	/// Empties the row references as well as destroying the row objects, keeping rankListContent
	/// and the container in step.
	/// </summary>
	public void ClearRankList()
	{
		rankListContent.Clear();
		DeleteRankListCount();
	}
	
	/// <summary>
	/// Only when not returning from gameplay is currentTrackInfo set to the category's first global
	/// index (0, 6, 11 or 14 in these tab handlers).
	/// </summary>
	public void OnTabNovice()
	{
		if(Functionality_Ranking.comingFromGameplay == -1)
		{
			Functionality_Ranking.Instance.currentTrackInfo = 0;
		}
		
		SelectRankingCategoryNovice();
	}
	
	public void OnTabAdvanced()
	{
		if(Functionality_Ranking.comingFromGameplay == -1)
		{
			Functionality_Ranking.Instance.currentTrackInfo = 6;
		}
		
		SelectRankingCategoryAdvanced();
	}
	
	public void OnTabPro()
	{
		if(Functionality_Ranking.comingFromGameplay == -1)
		{
			Functionality_Ranking.Instance.currentTrackInfo = 11;
		}
		
		SelectRankingCategoryPro();
	}
	
	public void OnTabExtra()
	{
		if(Functionality_Ranking.comingFromGameplay == -1)
		{
			Functionality_Ranking.Instance.currentTrackInfo = 14;
		}

        SelectRankingCategoryExtraTracks();
	}
	
	/// <summary>
	/// Each category selector follows the same sequence. currentTab is set before
	/// ConfigureTracksPaging and UpdateInterface because both switch on it.
	/// </summary>
	public void SelectRankingCategoryNovice()
	{
		if(CarModelHelper.Instance)
		{
			CarModelHelper.Instance.DeactivateCarModels(null);
		}
		
		rankingPanelManager.DismissAll(PANEL_RANKING_MAIN);
		rankingPanelManager.BringPanel(PANEL_RANKING_MAIN_COMMON_INFO, false);
		
		topBtn_ranking_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();	
		topBtn_ranking_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();	
		topBtn_ranking_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_ranking_ExtraTracks.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		
		topBtn_ranking_Novice_Arrow.SetActive(true);
		topBtn_ranking_Advanced_Arrow.SetActive(false);
		topBtn_ranking_Pro_Arrow.SetActive(false);
		topBtn_ranking_ExtraTracks_Arrow.SetActive(false);
		btn_BackToMainMenu.SetActive(true);
		
		Functionality_Ranking.Instance.trackPreviewLoader.gameObject.SetActive(true);
		Functionality_Ranking.Instance.BuildTrack();
		currentTab = CategoryTab.Novice;
		ConfigureTracksPaging();
		UpdateInterface();
	}
	
	public void SelectRankingCategoryAdvanced()
	{
		if(CarModelHelper.Instance)
		{
			CarModelHelper.Instance.DeactivateCarModels(null);
		}
		
		rankingPanelManager.DismissAll(PANEL_RANKING_MAIN);
		rankingPanelManager.BringPanel(PANEL_RANKING_MAIN_COMMON_INFO, false);
		
		topBtn_ranking_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_ranking_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();	
		topBtn_ranking_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();	
		topBtn_ranking_ExtraTracks.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		
		topBtn_ranking_Novice_Arrow.SetActive(false);
		topBtn_ranking_Advanced_Arrow.SetActive(true);
		topBtn_ranking_Pro_Arrow.SetActive(false);
		topBtn_ranking_ExtraTracks_Arrow.SetActive(false);
		btn_BackToMainMenu.SetActive(true);
		
		Functionality_Ranking.Instance.trackPreviewLoader.gameObject.SetActive(true);
		Functionality_Ranking.Instance.BuildTrack();
		currentTab = CategoryTab.Advanced;
		ConfigureTracksPaging();
		UpdateInterface();
	}
	
	public void SelectRankingCategoryPro()
	{
		if(CarModelHelper.Instance)
		{
			CarModelHelper.Instance.DeactivateCarModels(null);
		}
		
		rankingPanelManager.DismissAll(PANEL_RANKING_MAIN);
		rankingPanelManager.BringPanel(PANEL_RANKING_MAIN_COMMON_INFO, false);
		
		topBtn_ranking_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_ranking_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();	
		topBtn_ranking_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();	
		topBtn_ranking_ExtraTracks.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		
		topBtn_ranking_Novice_Arrow.SetActive(false);
		topBtn_ranking_Advanced_Arrow.SetActive(false);
		topBtn_ranking_Pro_Arrow.SetActive(true);
		topBtn_ranking_ExtraTracks_Arrow.SetActive(false);
		btn_BackToMainMenu.SetActive(true);
		
		Functionality_Ranking.Instance.trackPreviewLoader.gameObject.SetActive(true);
		Functionality_Ranking.Instance.BuildTrack();
		currentTab = CategoryTab.Pro;
		ConfigureTracksPaging();
		UpdateInterface();
	}
	
	/// <summary>
	/// Unlike the other three selectors, this one does not call DeactivateCarModels.
	/// </summary>
	public void SelectRankingCategoryExtraTracks()
	{
		rankingPanelManager.DismissAll(PANEL_RANKING_MAIN);
		rankingPanelManager.BringPanel(PANEL_RANKING_MAIN_COMMON_INFO, false);
		
		topBtn_ranking_Novice.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		topBtn_ranking_Advanced.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();	
		topBtn_ranking_Pro.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();	
		topBtn_ranking_ExtraTracks.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		
		topBtn_ranking_Novice_Arrow.SetActive(false);
		topBtn_ranking_Advanced_Arrow.SetActive(false);
		topBtn_ranking_Pro_Arrow.SetActive(false);
		topBtn_ranking_ExtraTracks_Arrow.SetActive(true);
		btn_BackToMainMenu.SetActive(true);
		
		Functionality_Ranking.Instance.trackPreviewLoader.gameObject.SetActive(true);
		Functionality_Ranking.Instance.BuildTrack();
		currentTab = CategoryTab.ExtraTracks;
		ConfigureTracksPaging();
		UpdateInterface();
	}
	
	/// <summary>
	/// Clears the list, hides car models, the preview, the back button and the filter row, then
	/// requests data from Functionality_Ranking.CallRanking. Escape now acts like CancelPopup.
	/// </summary>
	public void CallRankingOfThisTrack()
	{
		ClearRankList();
		
		if(CarModelHelper.Instance != null)
		{
			CarModelHelper.Instance.DeactivateCarModels(null);
		}
		
		rankingPanelManager.DismissAll(PANEL_RANKING_LIST);
		rankingPanelManager.BringPanel(PANEL_RANKING_MAIN_COMMON_INFO, false);
		
		Functionality_Ranking.Instance.trackPreviewLoader.gameObject.SetActive(false);
		
		btn_BackToMainMenu.SetActive(false);
		rankingList_BottomInfo.SetActive(false);
		lowerBtn_Ranking_Filter.SetActive(false);
		
		Functionality_Ranking.Instance.CallRanking();
		
		// Set escape method navigation
		SimpleAndroidHelper.SetEscapeMethod(this, "CancelPopup");
	}
	
	/// <summary>
	/// The paging marker and Functionality_Ranking's current track are both moved one step in the
	/// same direction.
	/// </summary>
	public void RankingTracksPageUp()
	{
		rankingTrackPaging.Page(true);
		Functionality_Ranking.Instance.SetCurrentTrack(true);
	}
	
	public void RankingTracksPageDown()
	{
		rankingTrackPaging.Page(false);
		Functionality_Ranking.Instance.SetCurrentTrack(false);
	}
	
	/// <summary>
	/// Each filter handler stores its tab, highlights only its own button, then requests the
	/// current track's ranking again.
	/// </summary>
	public void DailyRanking()
	{
		currentFilterTab = FilterTab.Daily;
		btnRankingDaily.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		btnRankingAllTime.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		btnRankingWeekly.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		btnRankingMonthly.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		CallRankingOfThisTrack();
	}
	
	public void WeeklyRanking()
	{
		currentFilterTab = FilterTab.Weekly;
		btnRankingWeekly.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		btnRankingAllTime.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		btnRankingDaily.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		btnRankingMonthly.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		CallRankingOfThisTrack();
	}
	
	public void MonthlyRanking()
	{
		currentFilterTab = FilterTab.Monthly;
		btnRankingMonthly.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		btnRankingAllTime.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		btnRankingDaily.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		btnRankingWeekly.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		CallRankingOfThisTrack();
	}
	
	public void AllTimeRanking()
	{
		currentFilterTab = FilterTab.AllTime;
		btnRankingAllTime.GetComponent<SimpleButtonHelper>().SetButtonColorSelected();
		btnRankingMonthly.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		btnRankingDaily.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		btnRankingWeekly.GetComponent<SimpleButtonHelper>().SetButtonColorDefault();
		CallRankingOfThisTrack();
	}
}
