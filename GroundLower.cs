/*
 * Lowers the ground transform by 12 units along its own down axis the first time a collider named
 * pista enters this trigger; any later entry does nothing.
 */
using UnityEngine;
using System.Xml.Serialization;


public class GroundLower : MonoBehaviour {
	
	public Transform ground;
	private bool lowered;

	void Start () {
		lowered = false;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.name=="pista" && ! lowered) {
			MonoBehaviour.print(other.gameObject.name);
			ground.Translate(0, -12, 0);
			lowered = true;
		}
	
	}
}
