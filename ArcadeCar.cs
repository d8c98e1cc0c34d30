/*
 * Drives the rigidbody from input: the vertical axis pushes along its local forward, the
 * horizontal axis twists it about world up.
 */
using UnityEngine;

public class ArcadeCar : MonoBehaviour {
	  public float forca = 100f ;
	  public float torque= 100f ;
	// Use this for initialization
	void Start () {
	}
	void FixedUpdate () {        
	 
		rigidbody.AddRelativeForce(Vector3.forward * forca * Input.GetAxis("Vertical"));
		rigidbody.AddTorque(Vector3.up * torque  * Input.GetAxis("Horizontal"));
		
	}
}
