/*
 * Rotates the object by velocidade as Euler degrees each physics step.
 */
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class Rotaciona : MonoBehaviour {
	public Vector3 velocidade; 
	void Start () {
	
	}
	
	void FixedUpdate() {
		transform.Rotate(velocidade); 
	}
}
