using UnityEngine;

public class AnimationTime : MonoBehaviour {
	  public string name ;
	  public float speedy= 0.1f ;
	// Use this for initialization
	void Start () {
		// The Animation component must hold a clip with this name.
		animation[name].speed = speedy;	
	}
}
