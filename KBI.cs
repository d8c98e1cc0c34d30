using UnityEngine;

public class KBI : MonoBehaviour
{
	
	public TrackEditor_CameraMoves camOrbit;
    public Transform track;
	
	// Update is called once per frame
	void Update () {
		// Update checks camOrbit each frame but changes no state.
		if (camOrbit){
		}
	}
}
