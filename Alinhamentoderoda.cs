/*
 * Keeps a visible wheel mesh aligned with a WheelCollider. Start sizes the mesh to 4.3 times this
 * object's scale, mirrored on x when FlipWeel is set. Each frame, Update casts a ray down from the
 * collider's centre. On a hit, the mesh sits radius plus tirepressure above the contact point;
 * otherwise it hangs a full suspension distance below the centre. Either way it is shifted
 * sideways by offset, and the flipped side is shifted the opposite way.
 */
using UnityEngine;

public class Alinhamentoderoda : MonoBehaviour {
	public WheelCollider CorrespondingCollider;
	public bool FlipWeel;

	/// <summary>
	/// Spin angle in degrees, accumulated every frame and never wrapped.
	/// </summary>
	float RotationValue;

	public GameObject Malha;
	
	public Rigidbody car;
	public Car carScript;

	float count = 0;
    float tirepressure = 0.5f;
    float offset = 0.5f;
	
	// Use this for initialization
	void Start () {
		if (FlipWeel){
			// Negating x mirrors the mesh, so one model serves both sides of the car.
			Malha.transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z ) * 4.3f;
		}
		else{
			Malha.transform.localScale = new Vector3( transform.localScale.x, transform.localScale.y, transform.localScale.z )  * 4.3f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Only Update checks Malha for null; Start uses it unchecked.
		if (Malha == null) { return; }
		
		RaycastHit hit;
		Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
		
		// The ray only reaches far enough to find ground the wheel could touch at full suspension
		// travel.
		if ( Physics.Raycast( ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit,CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius + tirepressure) ) {
			if (FlipWeel){
				Malha.transform.position = hit.point + CorrespondingCollider.transform.up * (CorrespondingCollider.radius + tirepressure) - transform.right * offset;
			}
			else{
				Malha.transform.position = hit.point + CorrespondingCollider.transform.up * (CorrespondingCollider.radius + tirepressure) + transform.right * offset;
			}
		}
		else
		{
			if (FlipWeel){
				Malha.transform.position = ColliderCenterPoint - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance - transform.right * offset;
			}
			else{
				Malha.transform.position = ColliderCenterPoint - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance + transform.right * offset;
			}
		}
		
		// The Euler x angle supplies the rolling spin and the y angle the steering.
		Malha.transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler( RotationValue, CorrespondingCollider.steerAngle, 0 );
		
		// 360/60 is integer 6, converting rpm to degrees per second; 100 rpm adds 600 degrees per
		// second.
		RotationValue += CorrespondingCollider.rpm * (360/60) * Time.deltaTime;
		WheelHit line;
		
		CorrespondingCollider.GetGroundHit(out line);
		
	}
}
