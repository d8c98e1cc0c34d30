/*
 * Each frame copies screenPos into the sibling EZScreenPlacement and repositions it, so this value
 * keeps overriding its placement.
 */
using UnityEngine;

public class ScreenPlacement : MonoBehaviour {
    public Vector3 screenPos;
    EZScreenPlacement ez;

	// Use this for initialization
	void Start () {
        ez = this.gameObject.GetComponent<EZScreenPlacement>();
	}

    void Update()
    {
        ez.screenPos = screenPos;
        ez.PositionOnScreen();
    }  
}
