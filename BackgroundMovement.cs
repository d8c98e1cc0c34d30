/*
 * Scrolls three background pieces left on every physics step. Once a piece reaches a fixed left
 * edge, it is moved to a fixed spawn point on the right, so the pieces form a repeating strip.
 */
using UnityEngine;

public class BackgroundMovement : MonoBehaviour {
	
	private Vector3 targetPosition;
	public GameObject fundo1;
	public GameObject fundo2;
	public GameObject fundo3;
	private Vector3 initialPosition;
	public float m_speed=2.5f;

	public float d1,d2,d3;

	void Start () {
	// The spawn point is one collider width to the right of fundo2's starting position, and it is
	// computed only once.
	initialPosition=fundo2.transform.position
		+Vector3.right
		*(fundo2.collider.bounds.size.x)
		;
		
		// The wrap edge is one collider width to the left of fundo1's starting position.
		targetPosition=fundo1.transform.position
		+Vector3.left
		*(fundo1.collider.bounds.size.x)
		;
	}
	
	void FixedUpdate () {
	d1=Vector3.Distance(fundo1.transform.position,targetPosition);
		d2=Vector3.Distance(fundo2.transform.position,targetPosition);
		d3=Vector3.Distance(fundo3.transform.position,targetPosition);
		if(fundo1.transform.position.x>targetPosition.x){
			// A Lerp at 0.7 toward a point m_speed to the left moves the piece 0.7 × m_speed per
			// step, so a speed of 2.5 moves it 1.75 units.
			fundo1.transform.position=Vector3.Lerp(fundo1.transform.position,fundo1.transform.position+Vector3.left*m_speed,0.7f);
			
		}
		else{
			fundo1.transform.position=initialPosition;
		}
		if(fundo2.transform.position.x>targetPosition.x){
			fundo2.transform.position=Vector3.Lerp(fundo2.transform.position,fundo2.transform.position+Vector3.left*m_speed,0.7f);
			}
		else
		{
			fundo2.transform.position=initialPosition;
		}
		if(fundo3.transform.position.x>targetPosition.x){
			fundo3.transform.position=Vector3.Lerp(fundo3.transform.position,fundo3.transform.position+Vector3.left*m_speed,0.7f);
			}
		else{
			fundo3.transform.position=initialPosition;
		}
	}
}
