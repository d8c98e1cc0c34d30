/*
 * Counts TimeToDestroy down in seconds and destroys the game object once it drops below zero.
 */
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class TimeDestroy : MonoBehaviour {
	public float TimeToDestroy;
	void Start () {
	
	}
	
	void Update () {
		TimeToDestroy-= Time.deltaTime; 
		if(TimeToDestroy < 0)
		{
			Destroy(gameObject); 
		}
	}
}
