/*
 * Turns off every object in the wheels array, and shows or hides the flares object, when either
 * has been assigned.
 */
using UnityEngine;

public class AdjustNewCar : MonoBehaviour {
    public GameObject[] wheels;
    public GameObject flares;
    public bool canAdjustCar = true;
	
	public void DisableWheels() {
		if(wheels != null) {
            foreach(GameObject wheel in wheels) {
			    wheel.SetActive(false);
            }
		}
	}
	  
	public void EnableFlares(bool enableFlare) {
        if(flares != null) {
			flares.SetActive(enableFlare);
        }
    }
}
