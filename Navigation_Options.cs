//  Navigation_Options.cs
//
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Options screen controller, kept as a singleton. It loads saved settings into the widgets, saves
/// camera and difficulty choices the moment they are picked, applies volume from the sliders, and
/// writes all options when the screen is left. It also runs the restore-purchases popups through
/// the store manager's events.
/// </summary>
public class Navigation_Options : MonoBehaviour {
	
	private static Navigation_Options _instance = null;
	public static Navigation_Options Instance {
		get {
			return _instance;
		}
	}
	
	// References
	public tk2dTextMesh playerCarName;
	public Transform pivot_CarModelPosition;
	/// <summary>
	/// Bar widths are set from the car's computed stats in UpdateCarSettings.
	/// </summary>
	public tk2dSlicedSprite bar_Accel;
	public tk2dSlicedSprite bar_Speed;
	public tk2dSlicedSprite bar_Grip;
	
	/// <summary>
	/// The name typed here goes to Functionality_Options only in SaveOptions.
	/// </summary>
	public tk2dUITextInput playerNameInput;
	/// <summary>
	/// Radio buttons have no state of their own. The selected one is coloured color_Blue and the
	/// others color_Gray.
	/// </summary>
	public tk2dSlicedSprite camera_RadioButton_Top;
	public tk2dSlicedSprite camera_RadioButton_Racer;
	public tk2dSlicedSprite camera_RadioButton_Perspective;
	public tk2dSlicedSprite difficulty_RadioButton_Easy;
	public tk2dSlicedSprite difficulty_RadioButton_Normal;
	public tk2dSlicedSprite difficulty_RadioButton_Hard;
	public tk2dUIScrollbar progressBar_Music;
	public tk2dTextMesh progressBarPercent_Music;
	public tk2dUIScrollbar progressBar_SoundFX;
	public tk2dTextMesh progressBarPercent_SoundFX;
	public Transform carModelPosition;
	public AudioSource sampleSoundFx;
	
	//IAP
	public GameObject PANEL_OPTIONS_RESTORE_SUCCESS;
	/// <summary>
	/// Shown through Navigation_MainMenu.CallOptionsPopup while a restore runs and when it ends.
	/// </summary>
	public GameObject PANEL_OPTIONS_RESTORE_FAILED;
	public GameObject PANEL_OPTIONS_RESTORE_CONNECTING;
	
	/// <summary>
	/// Hidden while a restore popup is open. DismissOptionsPopup turns it back on.
	/// </summary>
	public GameObject cameraCar;

	// Use this for initialization
	void Awake() {
		// Ensure that this instance is a singleton instance
		if (_instance != null && _instance != this) {
			// Only this duplicate component is removed.
			Destroy (this);
		} else {
			_instance = this;
		}
	}
	
	/// <summary>
	/// LoadOptions finishes later, in a coroutine, so the car name, stat bars and car model are set
	/// before the widgets show the saved values.
	/// </summary>
	public void InitializeOptions() {
		LoadOptions();
		UpdateCarSettings();
		CarModelHelper.Instance.CreateCarModel(carModelPosition);
		CarModelHelper.Instance.carItems[CarModelHelper.Instance.currentCarIndex].carAdjusts.EnableFlares(false);
	}
	
	public void CallCarSetup(){
		SaveOptions();
		Navigation_Loading.nextLevel = "CarSetup_Plus_Mobile_New";
		Application.LoadLevel("Loading_Plus_Mobile_New");
	}

	public void ResetToDefault() {
		SetCameraToTop();
		SetDifficultyToNormal();
	}
	
	/// <summary>
	/// Returns at once. The widgets change about 0.15 s later, so callers must not read them right
	/// after this call.
	/// </summary>
	public void LoadOptions() {
		StartCoroutine(CoLoadOptions());
	}
	
	IEnumerator CoLoadOptions() {
		
		Functionality_Options.Instance.LoadOptions();
		yield return new WaitForSeconds(0.15f);
			
		progressBar_Music.Value = MainScript.volumemusic;
		progressBar_SoundFX.Value = MainScript.volumefx;
			
		// The stored ints are cast to the enums. The switches below handle only the three named
		// members, so any other value leaves the radio buttons as they were.
		Functionality_Options.Instance.currentCameraMode = (Functionality_Options.CameraMode)MainScript.cameraSec;
		Functionality_Options.Instance.currentDifficultyMode = (Functionality_Options.DifficultyMode)MainScript.dificuldade;
		
		playerNameInput.Text = MainScript.PlayerName;
		
		// Each setter also writes the value back to MainScript and saves it, so loading saves the
		// camera and difficulty again.
		switch (Functionality_Options.Instance.currentCameraMode) {
			case Functionality_Options.CameraMode.Top:
			SetCameraToTop();
			break;
			case Functionality_Options.CameraMode.Racer:
			SetCameraToRacer();
			break;
			case Functionality_Options.CameraMode.Perspective:
			SetCameraToPerspective();
			break;
		}
		
		switch (Functionality_Options.Instance.currentDifficultyMode) {
			case Functionality_Options.DifficultyMode.Easy:
			SetDifficultyToEasy();
			break;
			case Functionality_Options.DifficultyMode.Normal:
			SetDifficultyToNormal();
			break;
			case Functionality_Options.DifficultyMode.Hard:
			SetDifficultyToHard();
			break;
		}
		
		// Applies both volumes and refreshes the percent labels.
		SetMusicPercent();
		SetSoundFXPercent();
	}
	
	public void SaveOptions() {
		// The name has to be copied before Functionality_Options.SaveOptions so that the save
		// includes it. The car settings are then reloaded from storage.
		Functionality_Options.Instance.playerName = playerNameInput.Text;
		
		Functionality_Options.Instance.SaveOptions();
		Navigation_Intermediate.LoadCarSettings();
	}
	
	
	/// <summary>
	/// Equipamentos[0] is used as the index into nomesCarrosBD. Only the first "MODEL" is removed,
	/// five characters long: "AB MODEL X" becomes "AB  X", with both spaces kept.
	/// </summary>
	private void UpdateCarSettings() {
		int modelIndex = 0;
		string cutCarName = string.Empty;
		if(MainScript.nomesCarrosBD[MainScript.Equipamentos[0]].Contains("MODEL")){		
			modelIndex = MainScript.nomesCarrosBD[MainScript.Equipamentos[0]].IndexOf("MODEL");		//index of the first occurrence
			cutCarName = MainScript.nomesCarrosBD[MainScript.Equipamentos[0]].Remove(modelIndex,5);	//Remove "MODEL" text from the string
			
			playerCarName.text = cutCarName;
		} else {																					
			playerCarName.text = MainScript.nomesCarrosBD[MainScript.Equipamentos[0]];
		}

		// tk2d text meshes do not redraw until Commit is called after the text changes.
		playerCarName.Commit();
		
		// Width comes from the stat, and every bar keeps the accel bar's height.
		bar_Accel.dimensions = new Vector2(CalculateAcceleration(), bar_Accel.dimensions.y);
		
		bar_Speed.dimensions = new Vector2(CalculateSpeed(), bar_Accel.dimensions.y);
		
		bar_Grip.dimensions = new Vector2(CalculateGrip(), bar_Accel.dimensions.y);
	}
	
	/// <summary>
	/// Each camera setter recolours the radio buttons, sets the enum, writes cameraSec (0, 1 or 2)
	/// and saves it at once.
	/// </summary>
	public void SetCameraToTop() {
		camera_RadioButton_Top.color = SimpleInterfaceManager.Instance.color_Blue;
		camera_RadioButton_Racer.color = SimpleInterfaceManager.Instance.color_Gray;
		camera_RadioButton_Perspective.color = SimpleInterfaceManager.Instance.color_Gray;

		Functionality_Options.Instance.currentCameraMode = Functionality_Options.CameraMode.Top;
		MainScript.cameraSec = 0;
		Navigation_Intermediate.SaveCameraSettings();
	}
	
	public void SetCameraToRacer() {
		camera_RadioButton_Top.color = SimpleInterfaceManager.Instance.color_Gray;
		camera_RadioButton_Racer.color = SimpleInterfaceManager.Instance.color_Blue;
		camera_RadioButton_Perspective.color = SimpleInterfaceManager.Instance.color_Gray;
		
		Functionality_Options.Instance.currentCameraMode = Functionality_Options.CameraMode.Racer;
		MainScript.cameraSec = 1;
		Navigation_Intermediate.SaveCameraSettings();
	}
	
	public void SetCameraToPerspective() {
		camera_RadioButton_Top.color = SimpleInterfaceManager.Instance.color_Gray;
		camera_RadioButton_Racer.color = SimpleInterfaceManager.Instance.color_Gray;
		camera_RadioButton_Perspective.color = SimpleInterfaceManager.Instance.color_Blue;
		
		Functionality_Options.Instance.currentCameraMode = Functionality_Options.CameraMode.Perspective;
		MainScript.cameraSec = 2;
		Navigation_Intermediate.SaveCameraSettings();
	}
	
	/// <summary>
	/// Difficulty setters work the same way, with dificuldade set to 0, 1 or 2 and saved straight
	/// away.
	/// </summary>
	public void SetDifficultyToEasy() {
		difficulty_RadioButton_Easy.color = SimpleInterfaceManager.Instance.color_Blue;
		difficulty_RadioButton_Normal.color = SimpleInterfaceManager.Instance.color_Gray;
		difficulty_RadioButton_Hard.color = SimpleInterfaceManager.Instance.color_Gray;
		
		Functionality_Options.Instance.currentDifficultyMode = Functionality_Options.DifficultyMode.Easy;
		MainScript.dificuldade = 0;
		Navigation_Intermediate.SaveDificuldadeSettings();
	}
	
	public void SetDifficultyToNormal() {
		difficulty_RadioButton_Easy.color = SimpleInterfaceManager.Instance.color_Gray;
		difficulty_RadioButton_Normal.color = SimpleInterfaceManager.Instance.color_Blue;
		difficulty_RadioButton_Hard.color = SimpleInterfaceManager.Instance.color_Gray;
		
		Functionality_Options.Instance.currentDifficultyMode = Functionality_Options.DifficultyMode.Normal;
		MainScript.dificuldade = 1;
		Navigation_Intermediate.SaveDificuldadeSettings();
	}
	
	public void SetDifficultyToHard() {
		difficulty_RadioButton_Easy.color = SimpleInterfaceManager.Instance.color_Gray;
		difficulty_RadioButton_Normal.color = SimpleInterfaceManager.Instance.color_Gray;
		difficulty_RadioButton_Hard.color = SimpleInterfaceManager.Instance.color_Blue;
		
		Functionality_Options.Instance.currentDifficultyMode = Functionality_Options.DifficultyMode.Hard;
		MainScript.dificuldade = 2;
		Navigation_Intermediate.SaveDificuldadeSettings();
	}
	
	public void SetMusicPercent() {
		Functionality_Options.Instance.currentMusicVolume = progressBar_Music.Value;
		MusicControl.Instance.audio.volume = progressBar_Music.Value;
		
		// The cast truncates, so a slider value of 0.456 shows as 45%.
		int percent = (int)(progressBar_Music.Value * 100);
		progressBarPercent_Music.text = percent.ToString() + "%";
		progressBarPercent_Music.Commit();
	}
	
	public void SetSoundFXPercent() {
		
		Functionality_Options.Instance.currentSoundFXVolume = progressBar_SoundFX.Value;
		// Only the sample source follows this slider. Functionality_Options keeps the value for
		// saving.
		sampleSoundFx.volume = progressBar_SoundFX.Value;
		
		int percent = (int)(progressBar_SoundFX.Value * 100);
		progressBarPercent_SoundFX.text = percent.ToString() + "%";
		progressBarPercent_SoundFX.Commit();
	}
	
	public void PlaySampleSoundFX() {
		sampleSoundFx.Play();
	}
	
	/// <summary>
	/// Hides the car camera and shows the connecting popup. If the store call returns false, the
	/// failed popup replaces it at once and no handlers are registered.
	/// </summary>
	public void RestorePurchases(){	
		cameraCar.SetActive(false);
		
		Navigation_MainMenu.Instance.CallOptionsPopup(PANEL_OPTIONS_RESTORE_CONNECTING);
		
		if(Store_Mobile.Instance.RestorePurchases()){		//call the store to restore purchases
			RegisterPurchaseCallbacks();			//listen for the server response	
		} else {
			Navigation_MainMenu.Instance.CallOptionsPopup(PANEL_OPTIONS_RESTORE_FAILED);
		}

	}

	/// <summary>
	/// Back-key target set by Navigation_MainMenu.CallOptions, so the options are saved before the
	/// menu returns.
	/// </summary>
	public void CallMainMenu() {
		SaveOptions();
		Navigation_MainMenu.Instance.CallMainMenu();
	}
	
	float CalculateSpeed() {
		// With Equipamentos[1]=4, [8]=2 and [0]=10: (1+2+2)/10/1.4 + 10/50 = 0.357 + 0.2, about
		// 0.557.
		float mySpeed = (1f + MainScript.Equipamentos[1]/2 + (MainScript.Equipamentos[8])) / 10f / 1.4f + MainScript.Equipamentos[0]/50f;
		
		return mySpeed;
	}
	
	float CalculateAcceleration() {
		// Weights the same stats the other way round from speed. With the same values:
		// (1+4+1)/10/1.4 + 0.2 is about 0.629.
		float myAccel = (1f + MainScript.Equipamentos[1] + (MainScript.Equipamentos[8]/2)) / 10f / 1.4f + MainScript.Equipamentos[0]/50f;
		
		return myAccel;
	}
	float CalculateGrip() {
		// Equipamentos[4] is counted twice. With [1]=2 and [4]=3: (1+2+3+3)/18 = 0.5.
		float myGrip = (1f + MainScript.Equipamentos[1] + MainScript.Equipamentos[4] + MainScript.Equipamentos[4]) / 18f; 
		
		return myGrip;
	}
	
	/// <summary>
	/// Both handlers unsubscribe both events, so one restore result ends the listening and a later
	/// restore does not fire the handlers twice.
	/// </summary>
	void RegisterPurchaseCallbacks() {
		StoreManager manager = Store_Mobile.Instance.manager;
		
		manager.RestorePurchasesSuccessNotification += RestorePurchasesSuccess;
		manager.RestorePurchasesFailedNotification += RestorePurchasesFailed;
	}
	
	void UnregisterPurchaseCallbacks() {
		StoreManager manager = Store_Mobile.Instance.manager;
		
		manager.RestorePurchasesSuccessNotification -= RestorePurchasesSuccess;
		manager.RestorePurchasesFailedNotification -= RestorePurchasesFailed;
	}
	
	void RestorePurchasesSuccess (string response) {
		UnregisterPurchaseCallbacks();
			
		// DismissOptionsPopup turns the car camera back on and shows the options panel. The result
		// popup then opens over it, and the camera is hidden again.
		Navigation_MainMenu.Instance.DismissOptionsPopup();
		Navigation_MainMenu.Instance.CallOptionsPopup(PANEL_OPTIONS_RESTORE_SUCCESS);
		
		cameraCar.SetActive(false);
	}
	
	void RestorePurchasesFailed (string response) {
		UnregisterPurchaseCallbacks();
		
		Navigation_MainMenu.Instance.DismissOptionsPopup();
		Navigation_MainMenu.Instance.CallOptionsPopup(PANEL_OPTIONS_RESTORE_FAILED);
		
		cameraCar.SetActive(false);
	}
}
