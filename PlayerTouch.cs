/*
 * Holds the state of one tracked touch: its index, start, previous and current positions, delta,
 * distances and phase. A touchIdx of -1 marks the slot as free. ResetTouch returns the slot to
 * that state, and SetStartPosition only changes the start position while the slot is free.
 */
using UnityEngine;

public class PlayerTouch : MonoBehaviour
{
	public float distanceBetweenOldAndCurrent = 0f;
    public float distanceBetweenStartAndCurrent = 0f;
	public TouchPhase touchCurrentPhase;
    
    public int touchIdx = -1;
	
	public Vector3 touchStartPosition = Vector3.zero;
	public Vector3 touchOldUpdatePosition = Vector3.zero;
	public Vector3 touchCurrentUpdatePosition = Vector3.zero;
	public Vector2 touchDeltaPosition = Vector2.zero;

	public PlayerTouch(int idx, Vector3 iniPos)
	{
        touchIdx = idx;
        touchStartPosition = iniPos;
	}
	
	public void SetStartPosition( Vector3 iniPos )
	{
		//It's only possible to change the start touch position if this touch is not active
		if ( touchIdx != -1 )
			return;
		
		touchStartPosition = iniPos;
	}
	
	public void ResetTouch()
	{
        touchIdx = -1;
		touchStartPosition = Vector3.zero;
        touchOldUpdatePosition = Vector3.zero;
		touchCurrentUpdatePosition = Vector3.zero;
        touchDeltaPosition = Vector2.zero;
		distanceBetweenOldAndCurrent = 0f;
		distanceBetweenStartAndCurrent = 0f;
		// Canceled is the phase a freed slot reports.
		touchCurrentPhase = TouchPhase.Canceled;
	}
}
