/*
 * Declares a component with a static Instance accessor and empty Start, Update and StartRace
 * methods.
 */
using UnityEngine;

public class Functionality_TestTrack : MonoBehaviour {

	private static Functionality_TestTrack _instance = null;
	public static Functionality_TestTrack Instance{
		get{ return _instance; }
	}	
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void StartRace(){
	
	}
	
}
