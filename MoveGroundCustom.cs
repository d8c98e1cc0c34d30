/*
 * Each frame, keeps this object under the target in x and z and scrolls its material's texture
 * against the target's movement. The offset moves by the target's XZ displacement divided by
 * multiplier. For example, a 7-unit move in x with multiplier 70 lowers the offset's x by 0.1.
 * Nothing depends on the ordering of this object's updates, because the work runs in LateUpdate.
 */
using UnityEngine;
using System.Xml.Serialization;

public class MoveGroundCustom : MonoBehaviour {
 
 // store texture offset
 private Vector2 uvOffset;
 public Vector2 uvAnimationRate = new Vector2(0, 1);
 // The name of the texture we're manipulating.
 public string textureName = "_MainTex";
 public GameObject target;
 
 // The index in the materials array that we'll alter.
 public int materialIndex;
 public float multiplier = 70f;
 private Vector3 lastPosition;
 
 
 void Start () {
  lastPosition = target.transform.position;
  uvOffset = Vector2.zero;
 }
 
 void LateUpdate () {
  Vector2 dif = new Vector2(target.transform.position.x - lastPosition.x,
       		       target.transform.position.z - lastPosition.z);	
  
  uvOffset -= dif/multiplier;	     
	       
  // The offset keeps accumulating while the renderer is disabled; it is only written to the
  // material when the renderer is enabled.
  if (GetComponent<Renderer>().enabled) {
   GetComponent<Renderer>().materials[materialIndex].SetTextureOffset (textureName, uvOffset);
  }
  Vector3 newPos = transform.position;
  newPos.x = target.transform.position.x;
  newPos.z = target.transform.position.z;
  transform.position = newPos;
  // Updated last so that next frame's difference covers only that frame's motion.
  lastPosition = target.transform.position;
 }
}
