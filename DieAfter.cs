/*
 * Destroys its game object once more than temp seconds have elapsed.
 */
using UnityEngine;

public class DieAfter : MonoBehaviour {

	public float temp = 1f;
	private float count = 0f;
	
	void Update () {
		count += Time.deltaTime;
		if(count > temp) {
			Destroy(gameObject);
		}
	}
}
