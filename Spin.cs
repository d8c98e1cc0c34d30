/*
 * Sweeps the object's yaw back and forth from its starting value by angle degrees, restarting once
 * count exceeds temp.
 */
using UnityEngine;

public class Spin : MonoBehaviour {
	private float ang, count, pastang;
	public float angle = 180f, vel, temp;
	public GameObject singu;
	
	void Start () {
		pastang = transform.rotation.eulerAngles.y;
	}
	
	
	void Update () {
		count += Time.deltaTime * vel;
		if(count > temp){
			count = 0;	
		}
		
		// LerpAngle clamps count to the range 0 to 1, so when temp is above 1 the object holds at
		// the end angle until the reset.
		ang = Mathf.LerpAngle(pastang, pastang + angle, count);
		transform.rotation = Quaternion.Euler(new Vector3(0,ang, 0));
	}
}
