/*
 * Runs the same test drive toggle as TestaTrack, but for TrackEditorMobile. It hides and shows
 * editorPanel instead of calling panelManager.BringIn. It also removes any AudioListener from the
 * spawned car, and EndTest is public and logs when called.
 */
using System;
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;

public class TestaTrackMobile : MonoBehaviour {

	public UIPanelManager panelManager;
	public UIPanelManager panelManagerPopUp; 

	public GameObject editorPanel; 

	public Camera mainCam; 
	public Camera testTrackCam; 
	public FolowCar camscript; 
	public MonoBehaviour editorScript; 
	public HUDController hudController; 
	public TrackEditorMobile trackEditor; 
	public GameObject[] carrosList; 
	public GameObject[] Waypoints; 
	public GameObject sombra; 
	private GameObject carro;  

	private void StartTest()
	{
		trackEditor.OrganizaWP(); 
		trackEditor.botaoBackTest.gameObject.SetActiveRecursively(true); 
		hudController.testando = true; 
		editorScript.enabled = false; 
		trackEditor.PanelTest.gameObject.SetActiveRecursively(true); 
		editorPanel.SetActive (false); 
		testTrackCam.transform.position = mainCam.transform.position; 
		testTrackCam.transform.rotation = mainCam.transform.rotation; 
		// 256 limits the main camera to that layer bit while testing; -1 in EndTest restores every
		// layer.
		mainCam.cullingMask = (256); 
		testTrackCam.gameObject.SetActiveRecursively(true); 
		
		// Lane 0 to 3: for example, a draw of 13 gives 13 % 4 = 3, and that waypoint's x places
		// the car.
		int index = (UnityEngine.Random.Range(0,20))%4; 
		Vector3 PositionCar = transform.position; 
		PositionCar.x = Waypoints[index].transform.position.x; 
		
		carro = (GameObject)Instantiate(carrosList[MainScript.Equipamentos[0]], PositionCar, transform.rotation); 
		acelera curTracing = carro.GetComponent<acelera>(); 
		curTracing.player = true; 
		hudController.Playercar = curTracing; 
		carro.name += "player"; 
		camscript.target = carro; 
		camscript.targetfront = carro.transform.FindChild("train"); 
		camscript.targetacel = carro.GetComponent<acelera>(); 
		// Unity expects only one active AudioListener in a scene, so any listener on the spawned
		// car is dropped.
		if(carro.GetComponent<AudioListener>())
			Destroy(carro.GetComponent<AudioListener>()); 
		curTracing.Waypoint = Waypoints[index]; 
		
		carro.SendMessage("StartEngine"); 
		
		trackEditor.ApagarFarol(); 
	}

	public void EndTest()
	{
		Debug.Log("Ending Test");
		
		trackEditor.botaoBackTest.gameObject.SetActiveRecursively(false);
		
		hudController.testando = false;
		editorScript.enabled = true;
		editorPanel.SetActive (true); 
		trackEditor.PanelTest.gameObject.SetActiveRecursively(false);
		mainCam.cullingMask = (-1);
		testTrackCam.gameObject.SetActiveRecursively(false);
		
		Destroy(carro);
		// The shadow is found by name, and only the first object called Sombra(Clone) is
		// destroyed.
		sombra = GameObject.Find("Sombra(Clone)");
		Destroy(sombra);
		sombra = null;
	}
}
