/*
 * Every frame moves the main camera to the position of whichever listed camera is nearest the
 * target; rotation is not copied, and at least one camera is needed.
 */
using UnityEngine;

public class CamerasSpertas : MonoBehaviour {
	public GameObject[] Cameras;
	public GameObject CameraMain;
	public GameObject Target;
	
	public int cameraativa;
	float distancia;
	float menor = Mathf.Infinity;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		for(int i=0; i < Cameras.Length; i++)
		{
			distancia = Vector3.Distance(Cameras[i].transform.position, Target.transform.position);
			if (distancia < menor)
			{
				menor = distancia;
				cameraativa = i;
			}
		}
		CameraMain.transform.position = Cameras[cameraativa].transform.position;
		// Reset so the next frame's search starts again; ties keep the lower index since the test
		// is strict.
		menor = Mathf.Infinity;
	}
}
