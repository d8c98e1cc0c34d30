/*
 * Holds indices and waypoint objects set from outside; it has no logic.
 */
using UnityEngine;
using ClassExtensions;
using chibi.threading.tween;
public class TrackData : MonoBehaviour {
	public int DataIndex; 
	public int pecaiId;
	public int pistaVecSelecionada; 
	public GameObject[] wayPoints;
}
