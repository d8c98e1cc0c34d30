/*
 * Lets the mouse drag this object at its current screen depth, keeping the initial grab offset so
 * it doesn't jump to the cursor.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/DragTransform")]
public class DragTransform : MonoBehaviour {

	protected IEnumerator OnMouseDown () {
	
		Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
	
		Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
	
		while(Input.GetMouseButton(0)) {
			Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
	
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
			transform.position = curPosition;
		
			// Resumes once per frame until the left button is released.
			yield return 1;
		}
	
	}
}
