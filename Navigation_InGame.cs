/*
 * Runs the in-race interface. It turns touch, mouse and gamepad input into the player car's
 * acceleration and refreshes the HUD on a repeating coroutine. It also handles pausing, camera
 * choice, end-of-race results with saved records and coins, record sending, and scene changes.
 * Other scripts reach it through the singleton that Awake registers, and InitializeInGame must be
 * called to show the race panel and start the HUD loop. The shared flags endGameCalled and
 * isGamePaused gate Update, input and pausing, and Time.timeScale is saved in timeScaleBkp on
 * pause and restored on resume. Interstitial ads are created in Awake and may be shown before
 * restarting, returning to the menu, moving to the next track or opening the ranking.
 */
using UnityEngine;
using System.Collections;

public class Navigation_InGame : MonoBehaviour {
	// =-=-=-=-=-=-=-= CONSTANTS	
	private const float STICK_DEAD_ZONE = -0.0645f;

    // =-=-=-=-=-=-=-= STATIC INSTANCE
	private static Navigation_InGame _instance;
	/// <summary>
	/// Returns the component that Awake registered, which is null until an Awake has run.
	/// </summary>
	public static Navigation_InGame Instance {
		get { 
			return _instance; 
		}
	}
	
	// =-=-=-=-=-=-=-= MANAGER
	public SimplePanelTransitionManager inGamePanelManager;

    /// <summary>
    /// One tile per lap, indexed by lap number minus one. CoUpdateInterface colors indices up to
    /// MainScript.MAX_LAPS - 1, so the array needs at least MAX_LAPS entries.
    /// </summary>
    public tk2dSlicedSprite[] lapsTiles = new tk2dSlicedSprite[4];
	
	public GameObject PANEL_IN_GAME_MAIN_POPUPS;
	public GameObject PANEL_IN_GAME_MAIN_DEFAULT;
    public GameObject PANEL_IN_GAME_MAIN_PRACTICE;
	public GameObject PANEL_IN_GAME_RESULTS_POPUPS;
	public GameObject PANEL_IN_GAME_RESULTS;
	public GameObject PANEL_IN_GAME_SEND_RECORD_FAIL;
	public GameObject PANEL_IN_GAME_SEND_RECORD_SUCCESS;
	public GameObject PANEL_IN_GAME_PAUSE;
    public GameObject PANEL_IN_GAME_PSN_FAIL;
    public GameObject PANEL_IN_GAME_SENDING_RECORD;
    public GameObject PANEL_IN_GAME_LOST_CONNECTION_ERROR;

    public tk2dTextMesh playerTime;
    public tk2dTextMesh playerBestLap;
    public tk2dTextMesh playerCurrentLap;
    public tk2dTextMesh playerCurrentPosition;
    public GameObject[] playerCarIcon;
    public tk2dTextMesh playerCurrentSlot;
    public tk2dTextMesh playerName;

    public GameObject[] practice_PlayerCarIcon;
    public tk2dTextMesh practice_PlayerCurrentSlot;
    public tk2dTextMesh practice_PlayerName;
	
	public GameObject carReslotStatusOff;
	public GameObject carReslotStatusOn;
    public GameObject tapToReslot;
    public tk2dUIScrollbar mainSlider;
	public UISlider playerVelocimeter;
	/// <summary>
	/// Keeps CallCoUpdateInterface looping; nothing in this class clears it.
	/// </summary>
	private bool canUpdateInterface = true;
	
	public tk2dTextMesh currentGameMode;
	public tk2dTextMesh currentGameDifficultyAndTrackName;
	
	public tk2dTextMesh endGameBestLap;
	public GameObject rankFirst;
	public GameObject rankSecond;
	public GameObject rankThird;
	public GameObject rankFourth;
	public tk2dTextMesh endGame_EarnedCoins_Position;
	public tk2dTextMesh endGame_EarnedCoins_Record;
	public tk2dTextMesh endGame_EarnedCoins_Total;
	public GameObject recordIcon_First;
	public GameObject recordIcon_Last;

    public GameObject btnSendRecord;
    public GameObject btnViewRecord;
    public GameObject btnMenu;
    public GameObject btnTryAgain;
    public GameObject btnNextTrack;
    public GameObject btnInfoRank;
	
	public tk2dSlicedSprite camera_RadioButton_Top;
	public tk2dSlicedSprite camera_RadioButton_Racer;
	public tk2dSlicedSprite camera_RadioButton_Perspective;
	
	/// <summary>
	/// World-space margin added to half the thumb height at both ends of the slider bar, which
	/// shortens the distance the thumb can travel.
	/// </summary>
	public float yOffSet = 60f;
	
	public GameObject PANEL_TAKES;
	
	/// <summary>
	/// Time scale in effect when a pause started; the resume branch of CoPauseGame puts it back.
	/// </summary>
	private float timeScaleBkp = 1f;
	
	/// <summary>
	/// Last lap whose tile was colored, so a tile is recolored only when the lap number changes.
	/// </summary>
	int lastLapTileColored;
	
	/// <summary>
	/// Set once the race ends or the results panel is shown again. It makes Update return early,
	/// makes PauseGame do nothing, and makes repeat calls to CallEndGame return.
	/// </summary>
	bool endGameCalled = false;
	bool isGamePaused = false;
	/// <summary>
	/// Incremented on every pause so the delayed freeze in CoPauseGame can tell whether it still
	/// belongs to the latest pause.
	/// </summary>
	int pauseRequestId = 0;
	
	public GameObject semaforo;
	public GameObject cameraSemaforo;
	
	public Instanciador instanciador;

    /// <summary>
    /// Ensures the end-of-race coins are added to the balance at most once for this component.
    /// </summary>
    private bool moneyAdded;
	
	/// <summary>
	/// When true, InitiateInterstitialAd picks the test unit instead of the live one.
	/// </summary>
	bool UseTestAd;
	string AndroidAdUnit = "YOUR_ANDROID_AD_UNIT_ID";
	string IosAdUnit = "YOUR_IOS_AD_UNIT_ID";
	//Test admob ids provided by admob.  Use these during development and testing.
	string TestAndroidAdUnit = "ca-app-pub-3940256099942544/1033173712";
	string TestIosAdUnit = "ca-app-pub-3940256099942544/4411468910";
	
	//Test device Id for Admob device testing.
	string testDeviceId = "YOUR_TEST_DEVICE_ID";
	
	string InterstitialAdUnit;
	GoogleMobileAds.Api.InterstitialAd interstitial;
	/// <summary>
	/// Every call to ShowInterstitialAd increments playsWithoutInterstitial, and an ad is attempted
	/// once the count reaches this value.
	/// </summary>
	int playsPerInterstitial = 3;
	/// <summary>
	/// Static, so the count carries across scene reloads. Starting at 1 with a threshold of 3, the
	/// second call after launch reaches 3 and shows the first ad; after that the count resets to 0
	/// and an ad comes on every third call.
	/// </summary>
	static int playsWithoutInterstitial = 1;
	
	/// <summary>
	/// Set by CallShowInterstitialAd and HandleOnAdFailedToLoad; ShowInterstitialAd waits on one of
	/// the two becoming true.
	/// </summary>
	private bool adFinished = false;
	private bool adLoadFailed = false;
	
	public tk2dSprite finishObject;
	/// <summary>
	/// True while ShowFinish is fading the finish sprite. It is static so other scripts can read it
	/// without a reference.
	/// </summary>
	public static bool finishMessaging = false;
	
	/// <summary>
	/// Sign-out is subscribed only while the component is enabled, and OnDisable removes the same
	/// handler so a disabled component receives no callbacks.
	/// </summary>
	void OnEnable () {
        SonyNP.callbackAfterSignOut += PSNOutErrorMessage;
	}
	
	void OnDisable () {
        SonyNP.callbackAfterSignOut -= PSNOutErrorMessage;
	}
	
	/// <summary>
	/// Registers the singleton, resets the pause and coin flags, restores the default time scale,
	/// clears the back-key handler until the race UI is ready, and starts loading an interstitial.
	/// </summary>
	void Awake () {
		// =-=-=-=-=-=-=-= Setting Singleton Instance (Destroy duplicates)
		if (_instance != null && _instance != this) {
			// A duplicate destroys only this component, not its GameObject, and the rest of Awake
			// still runs for it in this call.
			Destroy (this);
		} else {
			_instance = this;		
		}
		
		isGamePaused = false;
        moneyAdded = false;
		
		Time.timeScale = 	MainScript.DEFAULT_TIME_SCALE;	
		
		// Unregisters the back/escape handler; CallInitializeInGame later registers PauseGame.
		SimpleAndroidHelper.SetEscapeMethod( null, null );
		
		// In the editor, a SonyNP object is created if none exists, so SonyNP is available when
		// testing there.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			var obj = GameObject.Find(MainScript.KEY_SONY_NP);
			
			if (obj == null) {
				obj = new GameObject(MainScript.KEY_SONY_NP);
				obj.AddComponent<SonyNP>();
			}
		}


		// The ad unit id must be chosen before LoadInterstitialAd builds the ad with it.
		InitiateInterstitialAd ();
		LoadInterstitialAd ();
	}
	
	/// <summary>
	/// Starts the race UI as a coroutine, because setup waits between dismissing panels and showing
	/// the popups layer.
	/// </summary>
	public void InitializeInGame () {
		StartCoroutine (CallInitializeInGame());
	}
	
	public bool CheckGamePaused () {
		return isGamePaused;
	}
	
	public bool CheckEndGameCalled () {
		return endGameCalled;
	}
	
	/// <summary>
	/// Both main panels are activated first, and then DismissAll is called with the panel for the
	/// current mode. After 0.15 seconds of scaled time the popups layer is brought in, the mode's
	/// panel becomes currentPanel, the static labels are filled, the HUD loop starts and the back
	/// key is routed to PauseGame.
	/// </summary>
	IEnumerator CallInitializeInGame () {
		// Clearing the flag lets Update handle input again.
		endGameCalled = false;
		// Hides every rank badge, both record icons and the send button so no earlier result
		// shows.
		SetRankInfo();
        PANEL_IN_GAME_MAIN_PRACTICE.SetActive(true);
        PANEL_IN_GAME_MAIN_DEFAULT.SetActive(true);
        if (MainScript.currentGameMode == MainScript.GameModes.Practice) {
            inGamePanelManager.DismissAll(PANEL_IN_GAME_MAIN_PRACTICE);
        }
        else {
            inGamePanelManager.DismissAll(PANEL_IN_GAME_MAIN_DEFAULT);
        }
		
		yield return new WaitForSeconds(0.15f);
		
		inGamePanelManager.BringPanel(PANEL_IN_GAME_MAIN_POPUPS, false);
        if (MainScript.currentGameMode == MainScript.GameModes.Practice) {
            inGamePanelManager.currentPanel = PANEL_IN_GAME_MAIN_PRACTICE;
        }
        else {
		    inGamePanelManager.currentPanel = PANEL_IN_GAME_MAIN_DEFAULT;
        }
		
		StartInterface();
		
		StartCoroutine (CallCoUpdateInterface());
		SimpleAndroidHelper.SetEscapeMethod( this, "PauseGame" );
	}
	
	public void SkipTakes () {
		PANEL_TAKES.SetActive(false);
	}
	
	/// <summary>
	/// Called every frame from Update. While the pointer is held or a stick is pushed past the dead
	/// zone, it sets Functionality_InGame.Instance.currentCarAccel from that input and moves the
	/// slider thumb to match. With no input, acceleration decays toward 0 and the slider follows
	/// it.
	/// </summary>
	public void AccelerateCar() {
		if (Functionality_InGame.Instance == null || mainSlider.gameObject == null || isGamePaused) {
			return;
		}
		
		if (Input.GetMouseButton(0) ||
		    Input.GetAxis("Left Stick Vertical") < STICK_DEAD_ZONE || 
		    Input.GetAxis("Right Stick Vertical") < STICK_DEAD_ZONE) {	
			
			// The thumb's collider is off while input drives the thumb, and the no-input branch
			// turns it back on.
			mainSlider.thumbBtn.collider.enabled = false;
			
			// The travel limits come from the bar collider's world bounds, with each end pulled in
			// by half the thumb height plus yOffSet. Example: bar centre 0, height 400, thumb
			// height 40 and yOffSet 60 give maxY = 200 - 80 = 120 and minY = -120.
			float maxY = mainSlider.barUIItem.GetComponent<Collider>().bounds.center.y + mainSlider.barUIItem.GetComponent<Collider>().bounds.size.y/2.0f;
			float minY = mainSlider.barUIItem.GetComponent<Collider>().bounds.center.y - mainSlider.barUIItem.GetComponent<Collider>().bounds.size.y/2.0f;

			maxY -= mainSlider.thumbBtn.GetComponent<Collider>().bounds.size.y/2.0f + yOffSet;
			minY += mainSlider.thumbBtn.GetComponent<Collider>().bounds.size.y/2.0f + yOffSet;
			
			if (Input.GetMouseButton(0)) {
				Ray ray = SimpleInterfaceManager.Instance.mainPanelManager.panelsCamera.ScreenPointToRay(Input.mousePosition);
				
				RaycastHit hit;

				Ray r = SimpleInterfaceManager.Instance.mainPanelManager.panelsCamera.ScreenPointToRay(Input.mousePosition);
				// If the pointer ray hits a collider tagged Slider, the thumb is moved to the hit
				// height. The next statement then sets the height to the ray origin's y, clamped
				// to [minY, maxY].
				if (Physics.Raycast(r, out hit) && hit.collider.gameObject.tag == "Slider") {
					Vector3 point = mainSlider.thumbBtn.transform.position;
					point.y = hit.point.y;
					mainSlider.thumbBtn.transform.position = point;
				}
				
				mainSlider.thumbBtn.transform.position = new Vector3(
					mainSlider.thumbBtn.transform.position.x, 
					Mathf.Clamp(ray.origin.y, minY, maxY), 
					mainSlider.thumbBtn.transform.position.z);
				
				// Acceleration is read from mainSlider.Value here, before
				// SetScrollPercentWithoutEvent below applies this frame's pointer height to the
				// slider.
				Functionality_InGame.Instance.currentCarAccel = mainSlider.Value;
				
				if (Input.touchCount > 0) {
					foreach (Touch tou in Input.touches) {
						mainSlider.thumbBtn.UpdateTouch(new tk2dUITouch(tou));
					}
				}
				
				// Maps pointer height to a 0..1 share of the travel. With minY -120 and maxY 120,
				// a pointer at y 0 gives 0.5, and one at y 150 gives 1.25, which is clamped to 1.
				mainSlider.SetScrollPercentWithoutEvent(Mathf.Clamp((ray.origin.y - minY) / (maxY - minY), 0f, 1f));
			} else if (Input.GetAxis("Left Stick Vertical") < STICK_DEAD_ZONE || 
			           Input.GetAxis("Right Stick Vertical") < STICK_DEAD_ZONE) {
				
				float value = 0;
				// The left stick wins when both sticks are pushed. The reading is negated, so a
				// full push of -1 becomes throttle 1.
				if ( Input.GetAxis("Left Stick Vertical") < STICK_DEAD_ZONE) {
					value = Input.GetAxis("Left Stick Vertical") * -1;
				} else {
					value = Input.GetAxis("Right Stick Vertical") * -1;
				}

				// Readings of 0.9899 and above snap to 1, so a stick that stops just short of full
				// deflection still gives full throttle.
				if ( value >= 0.9899 ) {
					value = 1;
				}
				
				Functionality_InGame.Instance.currentCarAccel = value;
				
				// The thumb height is interpolated from the throttle: with limits -120 and 120,
				// throttle 0.5 puts it at 0, and the percentage below recovers the same 0.5.
				float newY = Mathf.Lerp(minY, maxY, value);
				
				mainSlider.Value = value;
			
				mainSlider.thumbBtn.transform.position = new Vector3(
					mainSlider.thumbBtn.transform.position.x, 
					newY, 
					mainSlider.thumbBtn.transform.position.z);
				
				mainSlider.SetScrollPercentWithoutEvent(Mathf.Clamp((newY - minY) / (maxY - minY), 0f, 1f));
			}
		} else {
			// With no input, acceleration drops by Time.deltaTime each frame, so from 1 it reaches
			// 0 in about one second at time scale 1. A value that dips below 0 is set to 0 on the
			// next frame, and the slider shows it clamped to 0..1.
			mainSlider.thumbBtn.collider.enabled = true;
			if (Functionality_InGame.Instance.currentCarAccel > 0) {
				Functionality_InGame.Instance.currentCarAccel -= Time.deltaTime;
			} else {
				Functionality_InGame.Instance.currentCarAccel = 0;
			}
			
			mainSlider.Value = Mathf.Clamp(Functionality_InGame.Instance.currentCarAccel, 0, 1f);
		}
	}
	
	
	/// <summary>
	/// Fills the labels that stay fixed during a race: the player name ("PLAYER" when none is
	/// stored), the one-based slot number, the car icon for the first equipment entry, the mode
	/// title, and the difficulty and track line. Each tk2dTextMesh needs Commit after its text
	/// changes for the new text to appear.
	/// </summary>
	public void StartInterface () {	
		
		if (!string.IsNullOrEmpty(MainScript.PlayerName)) {
			playerName.text = MainScript.PlayerName;
			practice_PlayerName.text = MainScript.PlayerName;
		} else {
			playerName.text = "PLAYER";
			practice_PlayerName.text = "PLAYER";
		}
		playerName.Commit();
		practice_PlayerName.Commit();
		
		playerCurrentSlot.text = "SLOT " + (Instanciador.Instance.playercar + 1);
		playerCurrentSlot.Commit();
		practice_PlayerCurrentSlot.text = "SLOT " + (Instanciador.Instance.playercar + 1);
		practice_PlayerCurrentSlot.Commit();

        if (MainScript.currentGameMode == MainScript.GameModes.Practice) {
		    for (var i = 0; i < practice_PlayerCarIcon.Length; i++) {
			    // Only the icon whose index equals MainScript.Equipamentos[0] is shown; if that
			    // value is outside the array, every icon is hidden.
			    practice_PlayerCarIcon[i].SetActive(i == MainScript.Equipamentos[0] ? true : false);
            }
        }
        else {
            for (var i = 0; i < playerCarIcon.Length; i++) {
                playerCarIcon[i].SetActive(i == MainScript.Equipamentos[0] ? true : false);
            }
        }

        switch (MainScript.currentGameMode)
        {
            case MainScript.GameModes.Practice:
                currentGameMode.text = "PRACTICE";
                break;
            case MainScript.GameModes.Championship:
                currentGameMode.text = "CHAMPIONSHIP";
                break;
            case MainScript.GameModes.ExtraTracks:
                currentGameMode.text = "EXTRA TRACKS";
                break;
            case MainScript.GameModes.GhostMode:
                currentGameMode.text = "GHOST MODE";
                break;
            case MainScript.GameModes.YourTracks:
                currentGameMode.text = "YOUR TRACKS";
                break;
            case MainScript.GameModes.Contest:
                currentGameMode.text = "CONTEST";
                break;
            case MainScript.GameModes.Community:
                currentGameMode.text = "COMMUNITY";
                break;
            default:
                currentGameMode.text = "RACE";
                break;
        }
		currentGameMode.Commit();

        // Built-in tracks show difficulty followed by track name. A difficulty other than 0, 1 or
        // 2 keeps the label's previous text, and the track name is appended to it.
        if (!MainScript.isCustomTrack) {
			switch (MainScript.dificuldade) {
			case 0:
				currentGameDifficultyAndTrackName.text = "EASY";
				break;
			case 1:
				currentGameDifficultyAndTrackName.text = "NORMAL";
				break;
			case 2:
				currentGameDifficultyAndTrackName.text = "HARD";
				break;
			}
		
			// Track Name
			string trackName = "TRACK_NAME";
			// The track index maps to a tier and a two-digit number within it: 0-5 novice, 6-10
			// advanced, 11-13 pro, 14 and up extra. Example: index 12 gives 12 + 1 - 11 = 2, shown
			// as "PRO TRACK 02". A negative index keeps the TRACK_NAME placeholder.
			int trackNumber = MainScript.getIndex(Application.loadedLevelName);
			
			if (trackNumber >= 0 && trackNumber < 6) {
				trackName = "NOVICE TRACK " + (trackNumber + 1).ToString("00");
			} else if (trackNumber >= 6 && trackNumber < 11) {
				trackName = "ADVANCED TRACK " + (trackNumber + 1 - 6).ToString("00");
			} else if (trackNumber >= 11 && trackNumber < 14) {
				trackName = "PRO TRACK " + (trackNumber + 1 - 11).ToString("00");
			} else if (trackNumber >= 14) {
				trackName = "EXTRA TRACK " + (trackNumber + 1 - 14).ToString("00");
			}
		
			currentGameDifficultyAndTrackName.text += " / " + trackName;
        }
        else {
            // A custom track shows only its name; with no track info the label keeps its previous
            // text.
            if (PistaPlayerEd.customTrackInfo != null) {
                currentGameDifficultyAndTrackName.text = PistaPlayerEd.customTrackInfo.TrackName;
            }
        }
		currentGameDifficultyAndTrackName.Commit();
	}
	
	/// <summary>
	/// Runs CoUpdateInterface back to back, so the HUD refreshes about every 0.05 seconds of scaled
	/// time plus a frame. While Time.timeScale is 0 that wait never completes, so the HUD stops
	/// updating during a pause.
	/// </summary>
	public IEnumerator CallCoUpdateInterface () {
		while (canUpdateInterface) {
			yield return StartCoroutine(CoUpdateInterface());
		}
	}
	
	public IEnumerator CoUpdateInterface () {
		yield return new WaitForSeconds(0.05f);
		
		// Ends this pass if the race logic object is gone; the outer loop tries again on the next
		// pass.
		if (Functionality_InGame.Instance == null) { yield break; }
		
		// Shows position 1 when the player's AI data is inactive, and otherwise shows the tracked
		// race position.
		playerCurrentPosition.text = (Functionality_InGame.Instance.playerCarData.IADATA.active == false ? 1 : Functionality_InGame.Instance.playerCarData.position).ToString();
		playerCurrentPosition.Commit();
		
		// The displayed lap is kept within 1..MAX_LAPS: lap 0 before the first crossing shows 1,
		// and a count past the last lap shows MAX_LAPS.
		if (Functionality_InGame.Instance.playerCarData.Lap <= 0) {
			playerCurrentLap.text = "1";
		} else if (Functionality_InGame.Instance.playerCarData.Lap >= MainScript.MAX_LAPS) {
			playerCurrentLap.text = MainScript.MAX_LAPS.ToString();
		} else {
			playerCurrentLap.text = Functionality_InGame.Instance.playerCarData.Lap.ToString();
		}
		playerCurrentLap.Commit();
		
        // Colors the current lap's tile once; for example, reaching lap 2 colors lapsTiles[1].
        // Earlier tiles stay green because nothing here resets them.
        if (Functionality_InGame.Instance.playerCarData.Lap > 0 && Functionality_InGame.Instance.playerCarData.Lap <= MainScript.MAX_LAPS && lastLapTileColored != Functionality_InGame.Instance.playerCarData.Lap)
        {
			lapsTiles[Functionality_InGame.Instance.playerCarData.Lap -1].color = SimpleInterfaceManager.Instance.color_Green;
			lastLapTileColored = Functionality_InGame.Instance.playerCarData.Lap;
		}
		
		// The times stop updating once the player has finished, so the values from the finish
		// remain. The best lap is also copied to NetworkRecords.bestLap.
		if (Functionality_InGame.Instance.playerCarData.finish == false) {
			playerBestLap.text = HTRUtils.FmtTime(Functionality_InGame.Instance.playerCarData.BestLapTime);
			playerBestLap.Commit();
			
			endGameBestLap.text = HTRUtils.FmtTime(Functionality_InGame.Instance.playerCarData.BestLapTime);
			endGameBestLap.Commit();

			NetworkRecords.bestLap = HTRUtils.FmtTime(Functionality_InGame.Instance.playerCarData.BestLapTime);
			
			playerTime.text = HTRUtils.FmtTime(Functionality_InGame.Instance.playerCarData.LapTime);
			playerTime.Commit();
		}
			
		// The speed gauge follows the throttle slider while the car is energized, drains by
		// deltaTime each pass while it is not, and reads 0 before the start and after the car
		// finishes.
		if (Instanciador.Instance.Started) {
			if (Functionality_InGame.Instance.playerCarMechanic.energized) {
				playerVelocimeter.Value = mainSlider.Value;
			} else {
				playerVelocimeter.Value -= Time.deltaTime;
			}
			if (Functionality_InGame.Instance.playerCarMechanic.finished) {
				playerVelocimeter.Value = 0;
			}
		} else {
			playerVelocimeter.Value = 0f;
		}
		
		// The energized state also swaps the reslot indicators, and the tap-to-reslot hint shows
		// only while the car is off.
		if (Functionality_InGame.Instance.playerCarMechanic.energized) {
			carReslotStatusOn.SetActive(true);
			carReslotStatusOff.SetActive(false);
            tapToReslot.SetActive(false);
		} else {
			carReslotStatusOn.SetActive(false);
			carReslotStatusOff.SetActive(true);
            tapToReslot.SetActive(true);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Returns from a send-record popup to the results panel. Setting endGameCalled keeps Update
	/// and PauseGame inactive.
	/// </summary>
	public void CloseSendRecordNotification () {
		endGameCalled = true;
		inGamePanelManager.DismissAll(PANEL_IN_GAME_RESULTS);
		inGamePanelManager.BringPanel(PANEL_IN_GAME_RESULTS_POPUPS, false);
		inGamePanelManager.currentPanel = PANEL_IN_GAME_RESULTS;
	}
	
	/// <summary>
	/// The flag makes the end-of-race handling run only once, however many times the race reports
	/// its end.
	/// </summary>
	public void CallEndGame () {
		if (endGameCalled) { return; }
		endGameCalled = true;
		StartCoroutine("CallEndGameCoroutine");
	}
	
	/// <summary>
	/// Hides the race panels, plays the finish sprite to the end, and then shows the results. On
	/// built-in tracks it saves better total and best-lap times, pays record coins for a new best
	/// lap, and pays position coins when the placing at this difficulty improves or was 0. On
	/// custom tracks it saves a better best lap into the track's stored info and pays a one-time
	/// win bonus. Finally it fills the coin labels and adds the total to the balance.
	/// </summary>
	IEnumerator CallEndGameCoroutine () {
		inGamePanelManager.DismissPanel(PANEL_IN_GAME_MAIN_DEFAULT);
		inGamePanelManager.DismissPanel(PANEL_IN_GAME_MAIN_POPUPS);
		yield return StartCoroutine(ShowFinish());
		
        inGamePanelManager.DismissAll(PANEL_IN_GAME_RESULTS);
		inGamePanelManager.BringPanel(PANEL_IN_GAME_RESULTS_POPUPS, false);
		inGamePanelManager.currentPanel = PANEL_IN_GAME_RESULTS;
		
		int moedasAdicionais = 0;
		int qtdeMoedasGanhas = 0;
		
		var track = MainScript.getIndex(Application.loadedLevelName);
		if (track >= 0 && !MainScript.isCustomTrack) {
			// A stored time of 0 means no time yet, so any finish replaces it; otherwise only a
			// lower time does. Example: stored 95.2 and new 93.8 saves 93.8.
			if (MainScript.TotalTimes[track] > Functionality_InGame.Instance.playerCarData.TotalTime || MainScript.TotalTimes[track] == 0f) {
				MainScript.TotalTimes[track] = Functionality_InGame.Instance.playerCarData.TotalTime;
				Navigation_Intermediate.SaveTotalTimes();
			}

			if (MainScript.MelhoresTempos[track] > Functionality_InGame.Instance.playerCarData.BestLapTime || MainScript.MelhoresTempos[track] == 0f) {
				MainScript.MelhoresTempos[track] = Functionality_InGame.Instance.playerCarData.BestLapTime;
				Navigation_Intermediate.SaveBestLaps();
				moedasAdicionais = Functionality_InGame.Instance.EarnedCoinsByGameLevel();

                SetRankInfo(Functionality_InGame.Instance.playerCarData.position, true, track);
            }
            else {
                SetRankInfo(Functionality_InGame.Instance.playerCarData.position, false, track);
            }
			
			// Lower numbers are better placings. A stored 3 with a finish in 2nd updates the
			// stored placing and pays position coins, while finishing 3rd again pays nothing.
			if (MainScript.Colocacoes[MainScript.dificuldade][track] > Functionality_InGame.Instance.playerCarData.position || MainScript.Colocacoes[MainScript.dificuldade][track] == 0) {
				// Winning track 0 while the KEY_BEAT_FIRST_TRACK key is absent reports the
				// first-track achievement. In the editor, a SonyNP object is first made sure to
				// exist.
				if (    track == 0 
						&& Functionality_InGame.Instance.playerCarData.position == 1 
						&& !PlayerPrefsX.HasKey(MainScript.KEY_BEAT_FIRST_TRACK)
				) {
					
					if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
						var obj = GameObject.Find(MainScript.KEY_SONY_NP);
						
						if (obj == null) {
							obj = new GameObject(MainScript.KEY_SONY_NP);
							obj.AddComponent<SonyNP>();
						}
					}
					GameCenter.Instance.ReportAchievement(GameCenter.first_track);
				}
			
				MainScript.Colocacoes[MainScript.dificuldade][track] = Functionality_InGame.Instance.playerCarData.position;
				Navigation_Intermediate.SavePlayerPositions();
				
				// Ghost mode uses its own coin calculation.
				if (MainScript.currentGameMode == MainScript.GameModes.GhostMode) {
					qtdeMoedasGanhas = MainScript.CoinsEarnedGhost(
						Functionality_InGame.Instance.playerCarData.position, 
						MainScript.dificuldade);
				} else {
					qtdeMoedasGanhas = MainScript.CoinsEarned(
						Functionality_InGame.Instance.playerCarData.position, 
						MainScript.dificuldade);
				}
			}
        }
        else {
            if (MainScript.isCustomTrack) {
                if (PistaPlayerEd.customTrackInfo != null) {
                    float recordAtual = PistaPlayerEd.customTrackInfo.BestLap;
                    if (recordAtual > Functionality_InGame.Instance.playerCarData.BestLapTime || recordAtual == 0) {
                        PistaPlayerEd.customTrackInfo.BestLap = Functionality_InGame.Instance.playerCarData.BestLapTime;
                        // A player-made track is stored under the editor's track name, and any
                        // other track under its ID.
                        if (PistaPlayerEd.customTrackInfo.IsPlayer) {
                            PlayerPrefsX.SetStringArray(TrackEditor.Pistanome + "_trackInfo", PistaPlayerEd.customTrackInfo.ToStringArray());
                        }
                        else {
                            PlayerPrefsX.SetStringArray("trackInfo_" + PistaPlayerEd.customTrackInfo.TrackID, PistaPlayerEd.customTrackInfo.ToStringArray());
                        }

                        SetRankInfo(Functionality_InGame.Instance.playerCarData.position, true, track);
                    }
                    else {
                        SetRankInfo(Functionality_InGame.Instance.playerCarData.position, false, track);
                    }

                    // The bonus key combines difficulty and track ID, so each custom track pays
                    // the win bonus once per difficulty; for example, difficulty 1 and ID 42 use
                    // the key track_1_42.
                    var trackString = "track_" + MainScript.dificuldade + "_" + PistaPlayerEd.customTrackInfo.TrackID;
                    if (Functionality_InGame.Instance.playerCarData.position == 1) {
                        if (!PlayerPrefsX.HasKey(trackString)) {
                            PlayerPrefsX.SetInt(trackString, 1);
                            moedasAdicionais = MainScript.CoinsEarnedCustom(
                                Functionality_InGame.Instance.playerCarData.position,
                                MainScript.dificuldade);
                        }
                    }
                    PlayerPrefsX.Save();
                }
            }
        }
		
		endGame_EarnedCoins_Record.text = moedasAdicionais.ToString();
		endGame_EarnedCoins_Record.Commit();
		
		endGame_EarnedCoins_Position.text = qtdeMoedasGanhas.ToString();
		endGame_EarnedCoins_Position.Commit();
		
		endGame_EarnedCoins_Total.text = (moedasAdicionais + qtdeMoedasGanhas).ToString();
		endGame_EarnedCoins_Total.Commit();
				
        if (!moneyAdded) {
            moneyAdded = true;
            MainScript.addToGrana((uint)(moedasAdicionais + qtdeMoedasGanhas));
            Navigation_Intermediate.SaveMoney();
        }
	}

    /// <summary>
    /// Puts the results panel in a blank state before a race: no badge, no record icon and no send
    /// button.
    /// </summary>
    void SetRankInfo () {
        rankFirst.SetActive(false);
		rankSecond.SetActive(false);
		rankThird.SetActive(false);
		rankFourth.SetActive(false);
		recordIcon_First.SetActive(false);
		recordIcon_Last.SetActive(false);

        btnSendRecord.SetActive(false);
    }

    /// <summary>
    /// Sets up the results panel for a finish at _pos. A new best lap shows the record icon and the
    /// send button. On built-in tracks, first place shows its badge, offers the next track if one
    /// exists and returns. Other positions get the next-track button only if this track was already
    /// won, and rank info is hidden on the last track or when next track is offered. Positions 2
    /// and 3 get their badges; any other gets the fourth badge, plus the last icon when no best lap
    /// was set.
    /// </summary>
    void SetRankInfo (int _pos, bool bestLap, int track) {
        rankFirst.SetActive(false);
        rankSecond.SetActive(false);
        rankThird.SetActive(false);
        rankFourth.SetActive(false);
        recordIcon_First.SetActive(false);
        recordIcon_Last.SetActive(false);

        btnSendRecord.SetActive(false);
        btnMenu.SetActive(true);
        btnTryAgain.SetActive(true);
        btnNextTrack.SetActive(false);
        btnInfoRank.SetActive(true);

        if (bestLap) {
            recordIcon_First.SetActive(true);
            btnSendRecord.SetActive(true);
        }

        if (!MainScript.isCustomTrack) {
            btnViewRecord.SetActive(true);

            if (_pos == 1) {
                rankFirst.SetActive(true);
                // Colocacoes for a difficulty has one entry per track, so track + 1 < Length means
                // a following track exists; with 15 entries, track 14 has none.
                if (track + 1 < MainScript.Colocacoes[MainScript.dificuldade].Length) {
                    btnNextTrack.SetActive(true);
                }
                btnInfoRank.SetActive(false);
                return;
            }
            else {
                if (track + 1 >= MainScript.Colocacoes[MainScript.dificuldade].Length) {
                    btnInfoRank.SetActive(false);
                }
                else {
                    // This is read before CallEndGameCoroutine stores this race's placing, so it
                    // reflects earlier wins only.
                    if (MainScript.Colocacoes[MainScript.dificuldade][track] == 1) {
                        btnNextTrack.SetActive(true);
                        btnInfoRank.SetActive(false);
                    }
                }
            }
            switch (_pos) {
                case 2:
                    rankSecond.SetActive(true);
                    break;
                case 3:
                    rankThird.SetActive(true);
                    break;
                default:
                    rankFourth.SetActive(true);
                    if (!bestLap) {
                        recordIcon_Last.SetActive(true);
                    }
                    break;
            }
        }
        else {
            // Custom tracks need PistaPlayerEd.customTrackInfo, which the custom-track caller
            // checks. The send button shows for a new best lap unless the track is the player's
            // own and not shared, the record icon follows bestLap, and the ranking and rank-info
            // buttons are hidden.
            if (!PistaPlayerEd.customTrackInfo.IsPlayer) {
                recordIcon_First.SetActive(bestLap);
                btnSendRecord.SetActive(bestLap);
            }
            if (PistaPlayerEd.customTrackInfo.IsPlayer) {
                if (PistaPlayerEd.customTrackInfo.IsShared) {
                    recordIcon_First.SetActive(bestLap);
                    btnSendRecord.SetActive(bestLap);
                }
                else {
                    recordIcon_First.SetActive(bestLap);
                    btnSendRecord.SetActive(false);
                }
            }
            
            btnViewRecord.SetActive(false);
            btnInfoRank.SetActive(false);
        }
    }
	
    /// <summary>
    /// On PSP2 without a signed-in user, it subscribes itself to the sign-in callbacks and starts
    /// sign-in. A successful sign-in calls SendRecord again, and that call reaches the else branch,
    /// which unsubscribes and starts the upload. A sign-in error goes to CancelSignIn.
    /// </summary>
    public void SendRecord () {
        if (Application.platform == RuntimePlatform.PSP2 && !Sony.NP.User.IsSignedIn) {
            SonyNP.callbackAfterSignIn += SendRecord;
            SonyNP.callbackSignInError += CancelSignIn;
            SonyNP.Instance.UserSignIn();
        } else {
            SonyNP.callbackAfterSignIn -= SendRecord;
            SonyNP.callbackSignInError -= CancelSignIn;
            StartCoroutine(TryToSendRecord());
        }
    }

    /// <summary>
    /// Shows the sending panel, starts the upload coroutine and checks every 0.1 seconds until the
    /// status is at or past SUCCESSFULLY in enum order, or until the deadline. Only SUCCESSFULLY
    /// itself shows the success panel; any other outcome shows the fail panel and re-enables the
    /// send button.
    /// </summary>
    IEnumerator TryToSendRecord () {
        inGamePanelManager.DismissAll(null);
        inGamePanelManager.BringPanel(PANEL_IN_GAME_SENDING_RECORD);

        btnSendRecord.SetActive(false);

		StartCoroutine(NetworkRecords.Instance.SendRecord());
		
        yield return new WaitForSeconds(0.1f);

        // Time.time runs on scaled time, so multiplying by timeScale keeps the limit near 10 real
        // seconds. At scale 0.5 the deadline is 5 scaled seconds, which take 10 real seconds to
        // pass.
        float maxTime = Time.time + 10f*Time.timeScale;
        while (NetworkRecords.Instance.sendRecordStatus < NetworkRecords.Status.SUCCESSFULLY && Time.time < maxTime) {
            yield return new WaitForSeconds(0.1f);
        }

        inGamePanelManager.DismissPanel(PANEL_IN_GAME_SENDING_RECORD);
        if (NetworkRecords.Instance.sendRecordStatus == NetworkRecords.Status.SUCCESSFULLY) {
		    inGamePanelManager.BringPanel(PANEL_IN_GAME_SEND_RECORD_SUCCESS);
        } else {
		    inGamePanelManager.BringPanel(PANEL_IN_GAME_SEND_RECORD_FAIL);
            btnSendRecord.SetActive(true);
        }
    }
	
	/// <summary>
	/// Removes every sign-in subscription that SendRecord or ViewRanking may have added, so a later
	/// sign-in triggers neither; removing a handler that was never added does nothing. It then
	/// shows the sign-in failure panel over the results popups.
	/// </summary>
	public void CancelSignIn () {
		SonyNP.callbackAfterSignIn -= SendRecord;
		SonyNP.callbackAfterSignIn -= ViewRanking;
		SonyNP.callbackSignInError -= CancelSignIn;
        inGamePanelManager.DismissAll(PANEL_IN_GAME_PSN_FAIL);
        inGamePanelManager.BringPanel(PANEL_IN_GAME_RESULTS_POPUPS, false);
    }
	
	/// <summary>
	/// Returns from the sign-in failure panel to the results; unlike CloseSendRecordNotification,
	/// it leaves currentPanel unchanged.
	/// </summary>
	public void CloseCancelSignIn () {
		endGameCalled = true;
		inGamePanelManager.DismissAll(PANEL_IN_GAME_RESULTS);
		inGamePanelManager.BringPanel(PANEL_IN_GAME_RESULTS_POPUPS, false);
	}
	
	/// <summary>
	/// Uses the same sign-in retry pattern as SendRecord. Once signed in, it may show an ad and
	/// then loads the loading scene with the ranking scene as the next level. After a finished
	/// built-in race, a newly unlocked level reported by Navigation_Intermediate goes first, with
	/// the ranking scene passed on as its follow-up under a VIEW RANKING button.
	/// </summary>
	public void ViewRanking () {
        if (Application.platform == RuntimePlatform.PSP2 && !Sony.NP.User.IsSignedIn) {
            SonyNP.callbackAfterSignIn += ViewRanking;
            SonyNP.callbackSignInError += CancelSignIn;
            SonyNP.Instance.UserSignIn();
        } else {
			ShowInterstitialAd();
            SonyNP.callbackAfterSignIn -= ViewRanking;
            SonyNP.callbackSignInError -= CancelSignIn;
			
			Navigation_Loading.nextLevel = "Ranking_Plus_Mobile_New";
			
			if (Instanciador.Instance.Finished && !MainScript.isCustomTrack) {
				var nextLevelInNavigation  = Navigation_Intermediate.CheckLastLevelUnlocked(Functionality_InGame.Instance.playerCarData.position);
				if (!string.IsNullOrEmpty(nextLevelInNavigation)) {
					Navigation_Loading.nextLevel = nextLevelInNavigation;
					Congratulations.lblButtonOptional = "VIEW RANKING";
					Congratulations.nextLevelOptional = "Ranking_Plus_Mobile_New";
				}
			}
			
			// Passes the track index and the formatted best lap for the ranking scene to read.
			Functionality_Ranking.comingFromGameplay = MainScript.getIndex(Application.loadedLevelName);
			Functionality_Ranking.scoreComingFromGameplay = HTRUtils.FmtTime(Functionality_InGame.Instance.playerCarData.BestLapTime);
			
			Application.LoadLevel("Loading_Plus_Mobile_New");
        }
    }
	
	public void NextTrack () {
		ShowInterstitialAd();
		Functionality_InGame.Instance.NextTrack();
	}
	
	public void ReslotCar () {
		Functionality_InGame.Instance.ReslotCar();
	}
	
	/// <summary>
	/// Toggles pause through CoPauseGame, and does nothing once endGameCalled is set.
	/// </summary>
	public void PauseGame () {
		if (!CheckEndGameCalled()) {
			StartCoroutine(CoPauseGame());
		}
	}
	
	/// <summary>
	/// The resume branch restores the saved time scale, the music, the race panels and the ghost
	/// recording and replay at once. The pause branch stops the music and brings the pause panel
	/// over one second. Only after pauseTime + 0.15 seconds does it freeze time and refresh the
	/// camera buttons.
	/// </summary>
	IEnumerator CoPauseGame () {
		if (isGamePaused) {
			cameraSemaforo.SetActive(true);
			
			isGamePaused = false;
			Time.timeScale = timeScaleBkp;
			MusicControl.Instance.forcePause = false;
			if (MainScript.currentGameMode == MainScript.GameModes.Practice) {
				inGamePanelManager.DismissAll(PANEL_IN_GAME_MAIN_PRACTICE);
			} else {
				inGamePanelManager.DismissAll(PANEL_IN_GAME_MAIN_DEFAULT);
			}
			inGamePanelManager.BringPanel(PANEL_IN_GAME_MAIN_POPUPS, false);
			if (MainScript.currentGameMode == MainScript.GameModes.Practice) {
				inGamePanelManager.currentPanel = PANEL_IN_GAME_MAIN_PRACTICE;
			} else {
				inGamePanelManager.currentPanel = PANEL_IN_GAME_MAIN_DEFAULT;
			}
			
			if (MainScript.currentGameMode == MainScript.GameModes.GhostMode && MainScript.GhostModeEnabled && MainScript.GhostDataLoadedSucessful) {
				Instanciador.Instance.recordGameplay.StartRecording();
				Instanciador.Instance.ghostReplay.ResumeReplay();
			}
		} else {
			cameraSemaforo.SetActive(false);
			var pauseTime = 1f;
			// A new id for each pause lets a stale delayed freeze see that it was replaced. For
			// example, if the game is paused (id 1), resumed and paused again (id 2) within the
			// wait, the first coroutine sees 1 != 2 and exits.
			int pauseRequest = ++pauseRequestId;
			MusicControl.Instance.forcePause = true;
			
			isGamePaused = true;
			// WaitForSeconds counts scaled time, so a time scale of 0 is raised to the default to
			// let the panel animation and wait advance. In that case timeScaleBkp keeps its
			// earlier value.
			if (Time.timeScale <= 0) 
				Time.timeScale = MainScript.DEFAULT_TIME_SCALE;
			else
				timeScaleBkp = Time.timeScale;
			
			inGamePanelManager.DismissAll(null);
			
			Hashtable hash = new Hashtable();
			hash["time"] = pauseTime;
			inGamePanelManager.BringPanel(PANEL_IN_GAME_PAUSE, hash);
			inGamePanelManager.BringPanel(PANEL_IN_GAME_MAIN_POPUPS, false);
			
			yield return new WaitForSeconds(pauseTime + 0.15f);
		
			// Time is frozen only after the panel is in place, and only if this is still the
			// current pause. Resuming restores timeScaleBkp.
			if (!isGamePaused || pauseRequest != pauseRequestId) {
				yield break;
			}
			Time.timeScale = 0;
			// Reapplying the saved camera choice colors the pause menu's radio buttons to match
			// and saves the setting again; unknown values fall back to the top camera.
			switch (MainScript.cameraSec) {
			case 0:
				SetCameraToTop();
				break;
			case 1:
				SetCameraToRacer();
				break;
			case 2:
				SetCameraToPerspective();
				break;
			default:
				SetCameraToTop();
				break;
			}
			
			// Ghost recording and replay pause only after the freeze; the resume branch above
			// restarts them.
			if (MainScript.currentGameMode == MainScript.GameModes.GhostMode && MainScript.GhostModeEnabled && MainScript.GhostDataLoadedSucessful) {
				Instanciador.Instance.recordGameplay.PauseRecording();
				Instanciador.Instance.ghostReplay.PauseReplay();
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Highlights the top-camera button, stores camera index 0 and saves the setting. The racer and
	/// perspective setters do the same for indices 1 and 2.
	/// </summary>
	public void SetCameraToTop () {
		camera_RadioButton_Top.color = SimpleInterfaceManager.Instance.color_Blue;
		camera_RadioButton_Racer.color = SimpleInterfaceManager.Instance.color_Gray;
		camera_RadioButton_Perspective.color = SimpleInterfaceManager.Instance.color_Gray;
		MainScript.cameraSec = 0;
		Navigation_Intermediate.SaveCameraSettings();
    }
	
	public void SetCameraToRacer () {
		camera_RadioButton_Top.color = SimpleInterfaceManager.Instance.color_Gray;
		camera_RadioButton_Racer.color = SimpleInterfaceManager.Instance.color_Blue;
		camera_RadioButton_Perspective.color = SimpleInterfaceManager.Instance.color_Gray;
		MainScript.cameraSec = 1;
		Navigation_Intermediate.SaveCameraSettings();
    }
	
	public void SetCameraToPerspective () {
		camera_RadioButton_Top.color = SimpleInterfaceManager.Instance.color_Gray;
		camera_RadioButton_Racer.color = SimpleInterfaceManager.Instance.color_Gray;
		camera_RadioButton_Perspective.color = SimpleInterfaceManager.Instance.color_Blue;
		MainScript.cameraSec = 2;
		Navigation_Intermediate.SaveCameraSettings();
    }
	
	/// <summary>
	/// Used from the results panel; it may show an interstitial before reloading.
	/// </summary>
	public void RestartRaceAfterEnd () {
		ShowInterstitialAd();
		RestartRace();
	}
	
	/// <summary>
	/// Clears the pause and restores the time scale before loading, because Time.timeScale is
	/// global and would otherwise carry into the next scene. Reloads the current track through the
	/// loading scene; after a finished built-in race, an unlocked level shown first gets a RACE
	/// button leading back to this track.
	/// </summary>
	public void RestartRace () {
		isGamePaused = false;
		Time.timeScale = MainScript.DEFAULT_TIME_SCALE;
		
		Navigation_Loading.nextLevel = Application.loadedLevelName;

		if (Instanciador.Instance.Finished && !MainScript.isCustomTrack) {
			var nextLevelInNavigation  = Navigation_Intermediate.CheckLastLevelUnlocked(Functionality_InGame.Instance.playerCarData.position);
			if (!string.IsNullOrEmpty(nextLevelInNavigation)) {
				Navigation_Loading.nextLevel = nextLevelInNavigation;
				Congratulations.lblButtonOptional = "RACE";
				Congratulations.nextLevelOptional = Application.loadedLevelName;
			}
		}
		
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}
	
	public void CallMainMenuAfterEnd () {
		ShowInterstitialAd();
		CallMainMenu();
	}
	
	/// <summary>
	/// Follows the same flow as RestartRace, with the menu scene as the destination and a MENU
	/// button on any unlocked level shown first.
	/// </summary>
	public void CallMainMenu () {
		isGamePaused = false;
		Time.timeScale = MainScript.DEFAULT_TIME_SCALE;
		
		Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
		
		if (Instanciador.Instance.Finished && !MainScript.isCustomTrack) {
			var nextLevelInNavigation  = Navigation_Intermediate.CheckLastLevelUnlocked(Functionality_InGame.Instance.playerCarData.position);
			if (!string.IsNullOrEmpty(nextLevelInNavigation)) {
				Navigation_Loading.nextLevel = nextLevelInNavigation;
				
				Congratulations.lblButtonOptional = "MENU";
				Congratulations.nextLevelOptional = "Menu_Plus_Mobile_New";
			}
		}
		
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}

    /// <summary>
    /// Does nothing after the race ends. In ghost mode without ghost data, it starts the
    /// lost-connection pause unless that panel is already currentPanel, and skips input. Otherwise
    /// it handles the throttle every frame, reslotting, pausing on Start once the race can start,
    /// and camera switching from the d-pad or face buttons while not paused.
    /// </summary>
    void Update () {
        if (endGameCalled) {
            return; 
        }

        if (MainScript.currentGameMode == MainScript.GameModes.GhostMode && !MainScript.GhostDataLoadedSucessful && inGamePanelManager.currentPanel != PANEL_IN_GAME_LOST_CONNECTION_ERROR) {
            StartCoroutine(LostConnectionErrorMessage());
            return;
        }
		
		AccelerateCar();
		
		// Space reslots even while paused, unlike the shoulder buttons below.
		if (Input.GetKeyDown(KeyCode.Space)) {
			ReslotCar();
		}
		
		
		if (Input.GetButtonDown("Start") && instanciador != null && instanciador.CanStart) {
			PauseGame();
		}
		
		if (CheckGamePaused() == false) {
			if (Input.GetButtonDown("Left Shoulder") || Input.GetButtonDown("Right Shoulder")) {
				ReslotCar();
			}
		}
		if (CheckGamePaused() == false) {
			if (Input.GetButtonDown("Dleft") || Input.GetButtonDown("Square")) {
				SetCameraToTop();
			}
		}
		if (CheckGamePaused() == false) {
			if (Input.GetButtonDown("Dup") || Input.GetButtonDown("Triangle")) {
				SetCameraToRacer();
			}
		}
		if (CheckGamePaused() == false) {
			if (Input.GetButtonDown("Dright") || Input.GetButtonDown("Circle")) {
				SetCameraToPerspective();
			}
		}
	}
	
	/// <summary>
	/// Pauses the race like the pause branch of CoPauseGame, but shows the lost-connection panel
	/// instead of the pause menu and has no resume branch.
	/// </summary>
	IEnumerator LostConnectionErrorMessage () {
        cameraSemaforo.SetActive(false);

        isGamePaused = true;
        MusicControl.Instance.forcePause = true;
        var pauseTime = 1f;

        if (Time.timeScale <= 0)
            Time.timeScale = MainScript.DEFAULT_TIME_SCALE;
        else
            timeScaleBkp = Time.timeScale;

        inGamePanelManager.DismissAll(null);

        Hashtable hash = new Hashtable();
        hash["time"] = pauseTime;
        inGamePanelManager.BringPanel(PANEL_IN_GAME_LOST_CONNECTION_ERROR, hash);
        inGamePanelManager.BringPanel(PANEL_IN_GAME_MAIN_POPUPS, false);

        yield return new WaitForSeconds(pauseTime + 0.15f);

        // Unlike CoPauseGame, this freeze is not checked against pauseRequestId.
        Time.timeScale = 0;
        switch (MainScript.cameraSec) {
            case 0:
                SetCameraToTop();
                break;
            case 1:
                SetCameraToRacer();
                break;
            case 2:
                SetCameraToPerspective();
                break;
            default:
                SetCameraToTop();
                break;
        }

        // Ghost recording and replay are paused along with the game so they stay aligned with the
        // frozen race; they exist only when ghost mode runs with its data loaded.
        if (MainScript.currentGameMode == MainScript.GameModes.GhostMode && MainScript.GhostModeEnabled && MainScript.GhostDataLoadedSucessful) {
            Instanciador.Instance.recordGameplay.PauseRecording();
            Instanciador.Instance.ghostReplay.PauseReplay();
        }
    }

    /// <summary>
    /// Restores the default time scale after the lost-connection freeze, then picks the menu or an
    /// unlocked level the same way CallMainMenu does.
    /// </summary>
    public void CallMainMenuLostConnection () {
        Time.timeScale = MainScript.DEFAULT_TIME_SCALE;
		
		Navigation_Loading.nextLevel = "Menu_Plus_Mobile_New";
		
		if (Instanciador.Instance.Finished && !MainScript.isCustomTrack) {
			var nextLevelInNavigation  = Navigation_Intermediate.CheckLastLevelUnlocked(Functionality_InGame.Instance.playerCarData.position);
			if (!string.IsNullOrEmpty(nextLevelInNavigation)) {
				Navigation_Loading.nextLevel = nextLevelInNavigation;
				
				Congratulations.lblButtonOptional = "MENU";
				Congratulations.nextLevelOptional = "Menu_Plus_Mobile_New";
			}
		}
		
		Application.LoadLevel("Loading_Plus_Mobile_New");
    }

    /// <summary>
    /// Sign-out callback; it acts only in ghost mode with ghost data loaded, where it starts the
    /// lost-connection pause.
    /// </summary>
    public void PSNOutErrorMessage () {
        if (MainScript.currentGameMode == MainScript.GameModes.GhostMode && MainScript.GhostDataLoadedSucessful) {
            StartCoroutine(LostConnectionErrorMessage());
        }
    }
	
	/// <summary>
	/// Fades the finish sprite in over 0.25 s, holds it for 2.5 s and fades it out over 0.25 s, all
	/// in real time. Dividing deltaTime by timeScale gives unscaled seconds, and the hold is
	/// multiplied by timeScale because WaitForSeconds counts scaled time. At timeScale 2 the hold
	/// waits 5 scaled seconds, which is 2.5 real seconds.
	/// </summary>
	IEnumerator ShowFinish () {
		var fadeInTime = 0.25f;
		var showTime = 2.5f;
		var fadeOutTime = 0.25f;
			
		finishMessaging = true;

		float timer = 0f;
		// Fade In
		while (timer < fadeInTime) {
			timer += Time.deltaTime / Time.timeScale;

			// timer / fadeInTime can pass 1 on the last step, but Color.Lerp clamps its factor, so
			// the sprite ends fully white.
			finishObject.color = Color.Lerp(Color.clear, Color.white, timer / fadeInTime);
			
			yield return null;
		}
		
		// Fade Time
		yield return new WaitForSeconds(showTime * Time.timeScale);
		
		// Fade Out
		timer = 0f;
		while (timer < fadeOutTime) {
			timer += Time.deltaTime / Time.timeScale;

			finishObject.color = Color.Lerp(Color.white, Color.clear, timer / fadeOutTime);
			
			yield return null;
		}
		
		finishMessaging = false;
	}
	
	/// <summary>
	/// Picks the ad unit id: the test unit when UseTestAd is set, and otherwise the live unit.
	/// </summary>
	private void InitiateInterstitialAd() {
		//Setup the Ad Unit Ids
		InterstitialAdUnit = string.Empty;
		
		if (UseTestAd) {
			//Use the Admob Test AdUnits Provided.
			Debug.Log("WE'RE CURRENTLY USING TEST ADUNITS IDS. FOR PRODUCTION, PLEASE PROVIDE VALID ANDROID AND IOS IDS AND UNCHECK UseTestAd BOOLEAN.");
			
			InterstitialAdUnit = TestAndroidAdUnit;
			
		} else { 
			//Using live ids.
			InterstitialAdUnit = AndroidAdUnit;
		}
	}
	
	/// <summary>
	/// Creates the interstitial for the chosen unit and hooks the failure handler before loading,
	/// so a failed load sets adLoadFailed. It then clears that flag and requests an ad with the
	/// configured test device.
	/// </summary>
	void LoadInterstitialAd() {
		//Setup the interstitial
		interstitial = new GoogleMobileAds.Api.InterstitialAd(InterstitialAdUnit);
		//Setup the delegate for when the ad fails to load
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
			.AddTestDevice(testDeviceId)
				.Build();
				
		adLoadFailed = false;
		
		//Load the interstitial
        interstitial.LoadAd(request);
	}
	
	//Setting the events for failure to load
	public void HandleOnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
	
        MonoBehaviour.print("Interstitial failed to load: " + args.Message);
		// Setting this flag releases ShowInterstitialAd's wait.
		adLoadFailed = true;
    }
	
	
	
	/// <summary>
	/// Counts each call and, when the count reaches playsPerInterstitial, tries to show the ad and
	/// resets the count to 0.
	/// </summary>
	private void ShowInterstitialAd() {
		//Set the Playscounter for interstitials
		playsWithoutInterstitial++;
		//Only show the interstitial at designated intervals
		if (playsWithoutInterstitial >= playsPerInterstitial) {
			
			//Call the method to open the ad
			adFinished = false;
			
			CallShowInterstitialAd();
			
			//Wait until the ad finishes
			while(!adFinished && !adLoadFailed) {
			}
			
			//Reset the playcounter
			playsWithoutInterstitial = 0;
		}
		
		// The interstitial is destroyed after every call, whether or not an ad was shown.
		interstitial.Destroy ();
	}
	
	/// <summary>
	/// Shows the ad only if it has finished loading and marks it finished at once; otherwise it
	/// marks the load as failed. Either outcome releases the wait in ShowInterstitialAd.
	/// </summary>
	void CallShowInterstitialAd() {
		//Show the ad
        if (interstitial.IsLoaded())
		{
            interstitial.Show();
			adFinished = true;
		}
		else
		{
            MonoBehaviour.print("Ad Timeout");
			adLoadFailed = true;
		}
            
	}

}
