/*
 * Holds a camera inside fixed limits while view mode is on. Each physics step it can zero yaw and
 * roll and keeps pitch between 6 and 90 degrees. With lockMove set, it also clamps height and
 * depth to ranges chosen by whether CameraMovements.Instance has move or rotate enabled.
 */
using UnityEngine;

public class CameraLockConstrains : MonoBehaviour {
	
	/// <summary>
	/// This field is never assigned, so it stays 0 and rotate mode clamps z to the range -140
	/// through 0.
	/// </summary>
	private float camPosMaxZRot;
	public bool lockMove;
	public bool viewMode;
	private float camRotMin = 6f;
	private float camRotMax = 90f;
	public bool lockRotY = true;
	public bool lockRotZ = true;
	private float camPosMinY = -1400f;
	private float camPosMaxY = -1325f;
	private float camPosMinZRot = -140f;
	private float camPosMinZMov = -1400f;
	private float camPosMaxZMov = 1400f;

public void InitializeCamera()
	{
		// The start pose already meets every limit: y -1400 and z -140 sit on range edges, and a
		// pitch of 7 is above the 6-degree floor.
		transform.position = new Vector3(13f,-1400,-140);
		transform.rotation = Quaternion.Euler(new Vector3(7f,0f,0f));
	}

void FixedUpdate () 
	{
		// Nothing is constrained unless viewMode is set.
		if(!viewMode){
			return;
		}
	
		if(lockRotY)
			transform.rotation=Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x,0,transform.rotation.eulerAngles.z));
		
		if(lockRotZ)
			transform.rotation=Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y,0));

		// eulerAngles.x reads as 0 to 360, so it is read as a signed angle and any pitch outside 6 to 90 degrees is clamped to one
		// of those limits.
		transform.rotation =Quaternion.Euler(new Vector3(Mathf.Clamp(Mathf.DeltaAngle(0f,transform.rotation.eulerAngles.x),camRotMin,camRotMax),transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z));

		if(lockMove)
		{
		
			if (CameraMovements.Instance.moveEnabled)
			{
				transform.position = new Vector3(transform.position.x,Mathf.Clamp(transform.position.y,camPosMinY,camPosMaxY),Mathf.Clamp(transform.position.z,camPosMinZMov,camPosMaxZMov));
				
			}
			// When both modes are enabled, both clamps run, and this narrower z range is applied
			// last.
			if (CameraMovements.Instance.rotateEnabled)
			{
				transform.position = new Vector3(transform.position.x,Mathf.Clamp(transform.position.y,camPosMinY,camPosMaxY),Mathf.Clamp(transform.position.z,camPosMinZRot,camPosMaxZRot));
			}
		}
	}
}
