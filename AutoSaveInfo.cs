/*
 * Info screen that starts a fade to black once count passes 4 seconds of real time, then opens the
 * loading scene with Intro_pc set next.
 */
using UnityEngine;

public class AutoSaveInfo : MonoBehaviour {

	public GameObject galbelorAutoSaveInfo;
	public CameraFade fadeScript;
	
	bool isFading;
	public float count;

	// Update is called once per frame
	void Update () {
		
		
		if (count > 4 && !isFading)
		{
			isFading = true;
			fadeScript.StartFade(Color.black, 3);
		}
		
		if (count > 5)
		{
			Navigation_StartingDatabase.nextLevel = "Intro_pc";
			Application.LoadLevel(MainScript.loadingStartDatabase);
		}
		
		count += Time.deltaTime / Time.timeScale;
	}
}
