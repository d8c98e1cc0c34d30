/*
 * At start, turns this waypoint to face its first successor and stores the distance to it in peso;
 * with no successor, nothing changes.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Waynext : MonoBehaviour {

	public GameObject[] Proximos;
	public float peso;
	
	void Start () {
		if (Proximos != null && Proximos.Length > 0 && Proximos[0]) {
		transform.LookAt(Proximos[0].transform);
		peso = Vector3.Distance(Proximos[0].transform.position,transform.position);
		}
	}

}
