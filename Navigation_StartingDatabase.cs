/*
 * Waits until PlayerPrefsX reports it is initialized or timetogo seconds of level time pass, loads
 * player prefs if they are not loaded, hides the banner ad and loads nextLevel.
 */
using UnityEngine;
using System.Collections;

public class Navigation_StartingDatabase : MonoBehaviour
{
	private float timetogo = 10f;
	public static string nextLevel = "Menu_Plus_Mobile_New";
	
	void Start ()
	{
		timetogo*=Time.timeScale;
		StartCoroutine(InitDB ());
	}

	void LoadNextLevel()
	{
		TapjoyManager.GetInstance().HideBannerAd();
		Application.LoadLevel(nextLevel);
	}

	IEnumerator InitDB()
	{
		while(!PlayerPrefsX.IsInitialized() && Time.timeSinceLevelLoad < timetogo)
		  yield return null;
		
		if(!MainScript.IsPlayerPrefsLoaded()) { MainScript.LoadAllPlayerPrefsVariables(); }
		
		LoadNextLevel();
	}
}
