/*
 * Splash screen that initialises saved preferences and Google Mobile Ads on start, then fades to
 * black and opens the loading scene with Intro_pc set as the next level.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AlternaSplash : MonoBehaviour {
	public GameObject galbelorSplash;
	public CameraFade fadeScript;
	
	bool isFading;
	float count;
    private string AndroidAppId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";

	// Use this for initialization
	void Start () {
		PlayerPrefsX.Init();
        InitializeAdMob();
	}

    private void InitializeAdMob() {
        string appId = AndroidAppId;
        MobileAds.Initialize(appId);
    }

	// Update is called once per frame
	void Update () {
		
		// A click in the first three seconds jumps count to 3, so the fade starts on the next
		// frame instead of waiting.
		if (Input.GetMouseButtonDown(0) && count < 3)
		{
			count = 3;
		}
		
		
		if (count > 3 && !isFading)
		{
			isFading = true;
			fadeScript.StartFade(Color.black, 3);
		}
		
		if (count > 4)
		{
			Navigation_StartingDatabase.nextLevel = "Intro_pc";
		    Application.LoadLevel(MainScript.loadingStartDatabase);
			
		}
		
		// Dividing by timeScale turns the scaled delta back into real seconds, so the timings hold
		// if the game is slowed.
		count += Time.deltaTime / Time.timeScale;
	}
}
