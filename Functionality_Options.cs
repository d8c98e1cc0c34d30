/*
 * Holds the values edited on the options screen and passes them to Navigation_Intermediate to load
 * and save. Saving falls back to a placeholder email when the player has none.
 */
using UnityEngine;

public class Functionality_Options : MonoBehaviour {
	#region Singleton
	private static Functionality_Options _instance = null;
	
	public static Functionality_Options Instance {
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
	
	#region Options 
	/// <summary>
	/// SaveOptions stores these enums as their integer values, so member order fixes what the saved
	/// numbers mean.
	/// </summary>
	public enum CameraMode
	{
		Top,
		Racer,
		Perspective
	};
	
	public enum DifficultyMode
	{
		Easy,
		Normal,
		Hard
	};

	public CameraMode currentCameraMode;
	public DifficultyMode currentDifficultyMode;
	public float currentMusicVolume = 1f;
	public float currentSoundFXVolume = 1f;
	public string playerName = string.Empty;
	#endregion
	
	public void LoadOptions()
	{
		Navigation_Intermediate.LoadOptions();
	}
	
	public void SaveOptions()
	{
		string email = string.Empty;
		
		if(!string.IsNullOrEmpty(MainScript.PlayerEmail))
		{
			email = MainScript.PlayerEmail;
		}
		else
		{
			email = "player@test.example";
		}
		
		Navigation_Intermediate.SaveOptions((int)currentCameraMode, (int)currentDifficultyMode, currentMusicVolume, currentSoundFXVolume, playerName, email);
	}
}
