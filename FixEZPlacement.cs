/*
 * Zeroes the x and y of the EZScreenPlacement screen position at start, keeping its z.
 */
using UnityEngine;

public class FixEZPlacement : MonoBehaviour {
    public EZScreenPlacement ex;

	// Use this for initialization
	void Start () {
        Vector3 v = ex.screenPos;
        ex.screenPos = new Vector3(0, 0, v.z);
	}
}
