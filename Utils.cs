/*
 * Static helpers that round floats to two decimals and convert Vector3 values to and from
 * underscore-separated strings.
 */
using UnityEngine;

public class Utils : MonoBehaviour {
	
	public static float TwoDec(float bla){
	    // 1.236 becomes 123.6, rounds to 124, then 1.24.
	    return Mathf.Round(bla*100)/100;
	}
	
	public static string Vector3ToString(Vector3 pos) {
		return TwoDec(pos.x) + "_" + TwoDec(pos.y) + "_" + TwoDec(pos.z);
	}
		
	public static Vector3 StringToVector3 (string parse) {
		var temp = parse.Split('_');
		float x = 0f;
		// Missing or unparsable components stay 0.
		if(temp.Length >= 1) float.TryParse(temp[0], out x);
		float y = 0f;
		if(temp.Length >= 2) float.TryParse(temp[1], out y);
		float z = 0f;
		if(temp.Length >= 3) float.TryParse(temp[2], out z);
		return new Vector3(x,y,z);
	}
}
