/*
 * While mouse button 0 is held, moves this object to the point where a ray from cameradeful
 * through the cursor hits, and sets click. Touches do the same through the first touch. click is
 * reset at the start of each Update, so it is true only on frames with a hit. Rays reach 100000
 * units and skip the masked layers.
 */
using UnityEngine;


public class clickmove : MonoBehaviour {
	
	public bool click;
	public Camera cameradeful;
	private int layer;
	public float altura = 140;

	void Start () {
		
		// Every layer but the wheels' (2) and the vehicles' (11 to 15).
		layer = 1 << 2; // sem a roda
		layer |= 1 << 11; // sem os veiculos
		layer |= 1 << 12;
		layer |= 1 << 13;
		layer |= 1 << 14;
		layer |= 1 << 15;
		layer = ~layer;
		
		
	}
	
	void Update () {
		click=false;
		
		
		if(Input.GetMouseButton(0))
		{
			
			Vector2 mousePosition = Input.mousePosition;
			   Ray ray  =  cameradeful.ScreenPointToRay (mousePosition);
			   RaycastHit hit;
			  if(Physics.Raycast(ray, out hit, 100000, layer)) {
				   transform.position=hit.point;
				   click=true;
				   
				   
			   }
	   	}
		
		
		
			   if (Input.touchCount > 0) {
			      Touch[] touches = Input.touches;
			      for(int i=0; i < touches.Length; i++) {
			         Vector2 touchPosition = touches[i].position;
			         
			         Ray ray  =  cameradeful.ScreenPointToRay (touchPosition);
					   RaycastHit hit;
					  if(Physics.Raycast(ray, out hit, 100000, layer)) {
						   transform.position=hit.point;
						   click=true;
					   }
					   // The loop stops after the first touch, so only touches[0] is used.
					   break;
			      }
			   }
		
		
		
	}
	
}
