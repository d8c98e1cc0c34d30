//  Navigation_MainMenu.cs
//
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main-menu controller, kept as a singleton. It switches panels through mainMenuPanelManager,
/// places the car model, sends other scenes through the loading scene, and polls TapjoyManager
/// every frame for ad responses. Each menu entry also rebinds the Android back key with
/// SimpleAndroidHelper.SetEscapeMethod, so back leads to that screen's parent.
/// </summary>
public class Navigation_MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake that runs. Instance is null until then, so scripts that read it from
	/// their own Awake may get null, because Unity does not fix the Awake order.
	/// </summary>
	private static Navigation_MainMenu _instance = null;
	public static Navigation_MainMenu Instance {
		get {
			return _instance;
		}
	}
	
	/// <summary>
	/// Shows the panels used below through DismissAll and BringPanel. Its lastPanel is what GoBack
	/// returns to.
	/// </summary>
	public SimplePanelTransitionManager mainMenuPanelManager;
	
	// Navigation
	public GameObject PANEL_MAIN_MENU;
	public GameObject PANEL_MENU_RACE;
	public GameObject PANEL_MENU_OPTIONS;
	public GameObject PANEL_MENU_RATE_US;
	public GameObject PANEL_MENU_CREDITS;
	public GameObject PANEL_MENU_HOW_TO_USE;
	public GameObject PANEL_MENU_EXIT;
	public GameObject PANEL_RANKING_CANCEL_PSN;
	
	/// <summary>
	/// Visible only while MainScript.likedInFacebook is 0. CallFacebookLikeUs hides it.
	/// </summary>
	public GameObject facebookBTN;
	
	public TrackPreviewManager trackPreviewManager;
	public Transform carModelPosition;
	/// <summary>
	/// Alternate spot for the car model, used while the exit panel is open.
	/// </summary>
	public Transform carModelPositionExitGame;
	public GameObject cameraCar;
	
	//References
	
	//Tapjoy
	private TapjoyManager tapjoyManager;
	// Banners
	private bool canShowBanner = false;
	/// <summary>
	/// Featured-app ad cycle, together with canShowBanner above. checkResponseFeaturedBanner is
	/// true while a request is waiting for an answer, and showFeaturedBanner becomes true once the
	/// ad has been shown.
	/// </summary>
	private bool showFeaturedBanner = false;
	private bool checkResponseFeaturedBanner = false;

	
	public AudioSource menuMusic;

	// Use this for initialization
	void Awake() {
		// Ensure that this instance is a singleton instance
		if(_instance != null && _instance != this) {
			// Destroy(this) removes only this duplicate component, not its GameObject, and leaves
			// _instance pointing at the first one.
			Destroy (this);
		} else {
			_instance = this;
		}
		
		// Player prefs load once per process, so coming back to the menu scene does not read them
		// again.
		if(!MainScript.IsPlayerPrefsLoaded()){
			MainScript.LoadAllPlayerPrefsVariables();
		}
	}
	
	/// <summary>
	/// Start runs after the Awake calls of the scene's objects, so the other navigation singletons
	/// used below are normally set by then.
	/// </summary>
	void Start () {
		Navigation_Intermediate.LoadAllPlayerPrefsSettings();
		facebookBTN.SetActive(MainScript.likedInFacebook == 0);
		CallMainMenu();
		InitializeTapjoy();
		SimpleAndroidHelper.SetEscapeMethod(this, "CallExitGame");
		
		//if this is the first session of the game send statistic
		if(!MainScript.sessionsStarted){
			// sessionsStarted is a static flag on MainScript. The statistic is therefore sent once
			// per run, not every time the menu scene loads.
			SendStatistics.send("Session_Started");
			
			MainScript.sessionsStarted = true;
		}
	}
	
	/// <summary>
	/// Waits 0.5 s and then checks the flag again. If another copy of this coroutine has already
	/// opened the panel and cleared the flag, this copy does nothing.
	/// </summary>
	IEnumerator CallChampionshipLater(){
		
		yield return new WaitForSeconds(0.5f);
		if(SimpleInterfaceManager.showChampionshipPanel){
			CallRaceChampionship();
			SimpleInterfaceManager.showChampionshipPanel = false;
		}
	}
	
	IEnumerator CallExtraTracksLater(){
		yield return new WaitForSeconds(0.5f);
		if(SimpleInterfaceManager.showExtraTracksPanel){
			CallRaceExtraTracks();
			SimpleInterfaceManager.showExtraTracksPanel = false;
		}
	}
	
	/// <summary>
	/// Static flags on SimpleInterfaceManager ask for the championship or extra-tracks panel.
	/// Championship wins when both are set, because of the else-if.
	/// </summary>
	void Update(){
		if (SimpleInterfaceManager.showChampionshipPanel) {
			StartCoroutine(CallChampionshipLater());
		} else if (SimpleInterfaceManager.showExtraTracksPanel) {
			StartCoroutine(CallExtraTracksLater());
		}		
		
		if(!canShowBanner){
			// Slot 2 is the request that RequestDisplayAd below repeats. Once its response
			// arrives, canShowBanner stops this polling for good.
			if(TapjoyManager.GetInstance().DidResponseReceived(2)){
				canShowBanner = true;
				TapjoyManager.GetInstance().ShowBannerAd(0, 0, 320);
			} else if(TapjoyManager.GetInstance().DidRequestFailed(2)){
				// The request is retried on every frame that reports a failure, until a response
				// is received.
				TapjoyManager.GetInstance().RequestDisplayAd();
			}
		}
			
		
		// Starts a new featured-app request only when none is pending and MainScript's rules allow
		// one. Clearing showFeaturedBanner lets the check below run.
		if(!checkResponseFeaturedBanner && MainScript.CanShowFeaturedBanner()){ //check featured banner rules.
			TapjoyManager.GetInstance().RequestGetFeaturedApp();
			checkResponseFeaturedBanner = true;
			showFeaturedBanner = false;
		}
		
		if(checkResponseFeaturedBanner && !showFeaturedBanner){
			if(TapjoyManager.GetInstance().DidResponseReceived(1)){
				showFeaturedBanner = true;
				// With the flag cleared, the block above may start another request the next time
				// CanShowFeaturedBanner allows it.
				checkResponseFeaturedBanner = false;	//no need to listen to the server anymore
				TapjoyManager.GetInstance().ShowFeaturedAppFullScreen();
			} else if (TapjoyManager.GetInstance().DidRequestFailed (1)) {
				TapjoyManager.GetInstance().RequestGetFeaturedApp();
			}
		}	
	}
	
	/// <summary>
	/// Shows the banner again only after Update has seen its first response.
	/// </summary>
	void ShowBanner (){
		if (canShowBanner) {
			TapjoyManager.GetInstance().ShowBannerAd(0, 0, 320);
		}
	}
	
	
	#region Tapjoy
	public void InitializeTapjoy() {
		
		// The reference is cached, but the rest of the class calls GetInstance() directly.
		tapjoyManager = TapjoyManager.GetInstance ();
		
		//set enable logging in the TapjoyManager
		TapjoyManager.GetInstance().EnableLogging(true);
	}
	#endregion
	
	#region Menu Navigation
	/// <summary>
	/// Returns to PANEL_MAIN_MENU, rebuilds the car model at the menu spot, and sets back to open
	/// the exit panel.
	/// </summary>
	public void CallMainMenu() {
		mainMenuPanelManager.DismissAll(PANEL_MAIN_MENU);
		CarModelHelper.Instance.CreateCarModel(carModelPosition);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "CallExitGame");
	}
	
	/// <summary>
	/// The race menu clears the track preview type and puts the car model back. Back returns to the
	/// main menu.
	/// </summary>
	public void CallRaceMenu() {
		trackPreviewManager.setTrackType(TrackPreviewManager.TrackType.NONE);
		mainMenuPanelManager.BringPanel(PANEL_MENU_RACE);
		CarModelHelper.Instance.CreateCarModel(carModelPosition);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
	}
	
	/// <summary>
	/// Practice, championship, extra tracks and ghost mode all follow the same steps. They refresh
	/// the options screen, hide the car models, set the preview type, initialise the mode's screen,
	/// bring its panel and bind back to the race menu.
	/// </summary>
	public void CallRacePractice() {
		Functionality_Practice.Instance.UpdateMaxNavigable();
		Navigation_Options.Instance.InitializeOptions();
		CarModelHelper.Instance.ViewModels(false);
		trackPreviewManager.setTrackType(TrackPreviewManager.TrackType.DEFAULT);
		
		Navigation_RacePractice.Instance.InitializePractice();
		mainMenuPanelManager.BringPanel(Navigation_RacePractice.Instance.PANEL_RACE_PRACTICE);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "CallRaceMenu");
	}
	
	public void CallRaceChampionship() {
		Functionality_Championship.Instance.UpdateMaxNavigable();
		Navigation_Options.Instance.InitializeOptions();
		CarModelHelper.Instance.ViewModels(false);
		trackPreviewManager.setTrackType(TrackPreviewManager.TrackType.DEFAULT);
		
		Navigation_RaceChampionship.Instance.InitializeChampionship();
		mainMenuPanelManager.BringPanel(Navigation_RaceChampionship.Instance.PANEL_RACE_CHAMPIONSHIP);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "CallRaceMenu");
	}
	
	public void CallRaceExtraTracks() {
		Navigation_Options.Instance.InitializeOptions();
		CarModelHelper.Instance.ViewModels(false);
		trackPreviewManager.setTrackType(TrackPreviewManager.TrackType.EXTRA);
		
		Navigation_RaceExtraTracks.Instance.InitializeExtraTracks();
		mainMenuPanelManager.BringPanel(Navigation_RaceExtraTracks.Instance.PANEL_RACE_EXTRA_TRACKS);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "CallRaceMenu");
	}
	
	public void CallRaceGhostMode() {
		StartCoroutine(CoCallRaceGhostMode());
	}
	
	/// <summary>
	/// On the first visit the flag is set to 1 and saved before the panel opens, so the intro panel
	/// appears once. Later visits go straight to the main ghost panel. All the work is done before
	/// the single yield.
	/// </summary>
	IEnumerator CoCallRaceGhostMode() {
		Navigation_Options.Instance.InitializeOptions();
		CarModelHelper.Instance.ViewModels(false);
		
		if (MainScript.IsFirstTimeOnGhostMode == 0) {
			MainScript.IsFirstTimeOnGhostMode = 1;
			Navigation_Intermediate.SaveFirstTimeGhostMode();
			
			trackPreviewManager.setTrackType(TrackPreviewManager.TrackType.NONE);
			SimpleInterfaceManager.Instance.IS_FIRST_TIME_IN_GHOST_MODE = false;
			mainMenuPanelManager.BringPanel(Navigation_RaceGhostMode.Instance.PANEL_RACE_GHOST_MODE_FIRST_TIME);
		} else {
			trackPreviewManager.setTrackType(TrackPreviewManager.TrackType.DEFAULT);
			Navigation_RaceGhostMode.Instance.InitializeGhostMode();
			mainMenuPanelManager.BringPanel(Navigation_RaceGhostMode.Instance.PANEL_RACE_GHOST_MODE_MAIN);		
		}
		SimpleAndroidHelper.SetEscapeMethod(this, "CallRaceMenu");
		yield return null;
	}
	
	public void CallRaceYourTracks() {
		// Every scene change goes the same way. The target name is stored in the static
		// Navigation_Loading.nextLevel, and then the loading scene is loaded.
		Navigation_Loading.nextLevel = "YourTracks_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	public void CallRaceCommunity() {
		StartCoroutine(CoCallRaceCommunity());
	}
	
	IEnumerator CoCallRaceCommunity() {
		Navigation_Loading.nextLevel = "Community_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
		yield return null;
	}	
	
	public void CallCarSetup() {
		Navigation_Loading.nextLevel = "CarSetup_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	public void CallContest() {
		StartCoroutine(CoCallContest());
	}
	
	IEnumerator CoCallContest() {
		Navigation_Loading.nextLevel = "Contest_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
		yield return null;
	}
	
	public void CallTrackEditor() {
		Navigation_Loading.nextLevel = "TrackEditor_Plus_Mobile_New";
		// The current scene name is stored so that the track editor can return to it.
		Navigation_TrackEditor.cameFromScene = Application.loadedLevelName;
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	public void CallRanking() {
		StartCoroutine(CoCallRanking());
	}
	
	IEnumerator CoCallRanking() {
		Navigation_Loading.nextLevel = "Ranking_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
		yield return null;
	}
	
	public void CallOptions() {
		Navigation_Options.Instance.InitializeOptions();
		
		mainMenuPanelManager.BringPanel(PANEL_MENU_OPTIONS);
		
		// Back calls Navigation_Options.CallMainMenu, which saves the options before it leaves.
		SimpleAndroidHelper.SetEscapeMethod(Navigation_Options.Instance, "CallMainMenu");
	}
	
	/// <summary>
	/// Turns back on the car camera that RestorePurchases hid and returns to the options panel.
	/// </summary>
	public void DismissOptionsPopup(){
		cameraCar.SetActive(true);
		mainMenuPanelManager.DismissAll(PANEL_MENU_OPTIONS);
		
		SimpleAndroidHelper.SetEscapeMethod(Navigation_Options.Instance, "CallMainMenu");
	}
	
	/// <summary>
	/// Shows a popup through DismissAll. Back then closes it through DismissOptionsPopup.
	/// </summary>
	public void CallOptionsPopup(GameObject popup) {
		mainMenuPanelManager.DismissAll(popup);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "DismissOptionsPopup");
	}
	
	public void CallMoreGames() {
		Application.OpenURL("http://www.studio.example/site/");
	}
	
	public void BringRateUsPopUp(){
		// Unlike the other panel openers, this one does not rebind the back key.
		mainMenuPanelManager.BringPanel(PANEL_MENU_RATE_US, false);
	}
	
	public void CallRateUs() {
		Application.OpenURL("http://market.android.com/details?id=com.galbelor.htr");
		// After the store page opens, the menu goes back to its main panel.
		CallMainMenu();
	}
	
	public void CallHowToUse() {
		CarModelHelper.Instance.ViewModels(false);
		Navigation_HowToPlay.Instance.ShowGameplayTouch();
		
		mainMenuPanelManager.BringPanel(PANEL_MENU_HOW_TO_USE);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
	}
	
	public void CallCredits() {
		CarModelHelper.Instance.ViewModels(false);
		mainMenuPanelManager.BringPanel(PANEL_MENU_CREDITS);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
	}
	
	public void CallFacebookLikeUs(){
		MainScript.likedInFacebook = 1;
		PlayerPrefsX.SetInt("likedInFacebook", MainScript.likedInFacebook);
		
		facebookBTN.SetActive(false);
		
		// 5000 coins are added and saved as soon as the page is opened; no like is checked.
		MainScript.addToGrana(5000);
		// The coin total is stored as an int and written to disk together with the liked flag.
		PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana());
		PlayerPrefsX.Save();
		
		Application.OpenURL("https://www.facebook.com/examplestudio?fref=ts");
	}
	
	/// <summary>
	/// Only a return to the main menu rebuilds the car model. The other panels are left with the
	/// models as they are.
	/// </summary>
	public void GoBack() {
		mainMenuPanelManager.BringPanel(mainMenuPanelManager.lastPanel);
		
		if (mainMenuPanelManager.lastPanel == PANEL_MAIN_MENU) {
			CarModelHelper.Instance.CreateCarModel(carModelPosition);
		}
	}
	
	/// <summary>
	/// Moves the car to the exit spot with its flares off. Back from the exit panel returns to the
	/// main menu.
	/// </summary>
	public void CallExitGame() {
		CarModelHelper.Instance.CreateCarModel(carModelPositionExitGame);
		CarModelHelper.Instance.carItems[CarModelHelper.Instance.currentCarIndex].carAdjusts.EnableFlares(false);
		
		mainMenuPanelManager.BringPanel(PANEL_MENU_EXIT);
		
		SimpleAndroidHelper.SetEscapeMethod(this, "CallMainMenu");
	}
	
	public void ExitGame() {
		Application.Quit();
	}
	
	/// <summary>
	/// Advanced is checked first. If both flags are set, one call shows only the advanced notice,
	/// and the pro notice waits for a later call. Each flag is cleared after it is shown, so each
	/// notice appears once.
	/// </summary>
	public void CallDifficultyUnlockedPanel() {
		if (Navigation_RaceChampionship.SHOW_ADVANCED_LEVEL_UNLOCKED_NOTIFICATION) {		
			CallRaceChampionship();	
			Navigation_RaceChampionship.Instance.ShowDifficultyUnlockedNotification(true);		
			Navigation_RaceChampionship.SHOW_ADVANCED_LEVEL_UNLOCKED_NOTIFICATION = false;
		} else if (Navigation_RaceChampionship.SHOW_PRO_LEVEL_UNLOCKED_NOTIFICATION) {
			CallRaceChampionship();	
			Navigation_RaceChampionship.Instance.ShowDifficultyUnlockedNotification(false);		
			Navigation_RaceChampionship.SHOW_PRO_LEVEL_UNLOCKED_NOTIFICATION = false;
		}
	}
	#endregion
}
