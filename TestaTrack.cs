/*
 * Switches the track editor into a test drive and back. StartTest arranges the waypoints, disables
 * editorScript and shows the test panel. It copies the main camera's pose to the test camera, then
 * spawns the equipped car at a random lane and starts its engine. EndTest undoes these steps,
 * destroys the car and removes the shadow object.
 */
using System;
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;

public class TestaTrack : MonoBehaviour {

	public UIPanelManager panelManager;
	public UIPanelManager panelManagerPopUp; 

	public Camera mainCam; 
	public Camera testTrackCam; 
	public FolowCar camscript; 
	public MonoBehaviour editorScript; 
	public HUDController hudController; 
	public TrackEditor trackEditor; 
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
		panelManager.BringIn("EMPTY"); 
		testTrackCam.transform.position = mainCam.transform.position; 
		testTrackCam.transform.rotation = mainCam.transform.rotation; 
		// 256 limits the main camera to that layer bit during the test; EndTest sets -1, which
		// renders every layer.
		mainCam.cullingMask = (256); 
		testTrackCam.gameObject.SetActiveRecursively(true); 

		// Range(0,20) % 4 gives lane 0 to 3, each from 5 of the 20 values; for example, 13 % 4 is
		// 3.
		int index = (UnityEngine.Random.Range(0,20))%4; 
		// Only x comes from the waypoint; y, z and the rotation stay this object's.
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

		curTracing.Waypoint = Waypoints[index]; 

		carro.SendMessage("StartEngine"); 

		trackEditor.ApagarFarol(); 
	}

	private void EndTest()
	{
		trackEditor.botaoBackTest.gameObject.SetActiveRecursively(false); 

		hudController.testando = false; 
		editorScript.enabled = true; 
		panelManager.BringIn("EDITOR"); 
		trackEditor.PanelTest.gameObject.SetActiveRecursively(false); 
		mainCam.cullingMask = (-1); 
		testTrackCam.gameObject.SetActiveRecursively(false); 
		
		Destroy(carro); 
		// The shadow is not created in this script, so it is found by name, and only the first
		// match is destroyed.
		sombra = GameObject.Find("Sombra(Clone)"); 
		Destroy(sombra); 
		sombra = null; 
	}
}
