using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class RodaChoose : MonoBehaviour {
	public acelera acelerae;
	void Start () {
		GameObject thisObj = null; 
		if(acelerae && acelerae.player){
			// pneuR 0 to 5 picks roda1 to roda6, and any other value roda7, as acelera does. Cars
			// that are not the player always get roda1.
			switch(acelerae.pneuR)
			{
			case 0:
				thisObj = (GameObject)Resources.Load("roda1"); 
				break; 
			case 1:
				thisObj = (GameObject)Resources.Load("roda2"); 
				break; 
			case 2:
				thisObj = (GameObject)Resources.Load("roda3"); 
				break; 
			case 3:
				thisObj = (GameObject)Resources.Load("roda4"); 
				break; 
			case 4:
				thisObj = (GameObject)Resources.Load("roda5"); 
				break; 
			case 5:
				thisObj = (GameObject)Resources.Load("roda6"); 
				break; 
			default:
				thisObj = (GameObject)Resources.Load("roda7"); 
				break; 
			}
		}else{
			thisObj = (GameObject)Resources.Load("roda1"); 
		}
		GameObject Cone = (GameObject)Instantiate(thisObj, transform.position, transform.rotation); 
		// The wheel is parented so it moves with the car.
		Cone.transform.parent = transform; 
	}
}
