/*
 * Turns this waypoint to face Proximo once at start; GeraPistaM assigns Proximo when it chains
 * lanes.
 */
using UnityEngine;
using System.Xml.Serialization;

public class nextWay : MonoBehaviour {

	public GameObject Proximo;
	public bool finish;
	public int index;
	public bool reslot = true;
	public int reduce;
	
	void Start () {
		if (Proximo) {
		transform.LookAt(Proximo.transform);
		}
	}

}
