using UnityEngine;

public class Player_Tracker : MonoBehaviour {

	private GameObject target;
	private Vector3 initialPosDiff;
	private bool initiated;
	
	// Use this for initialization
	void Start () {
		initiated=false;
	}
	
	/// <summary>
	/// Scans every GameObject. If several names contain ")player", the last one found becomes the
	/// target. The camera keeps its starting offset from that target.
	/// </summary>
	void Initiate()
	{
		Vector3	tempOldPos = Vector3.zero;
		GameObject[] notSortedGameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		print(notSortedGameObjects.Length);
		
		// iterate all objects, show debug information and find the first one that contains the right data:
		foreach(GameObject g in notSortedGameObjects){
			if (g.name.Contains(")player")){
				print(g.name);
				target=g;
				tempOldPos=target.transform.position;
			}
		}
		initialPosDiff = (this.transform.position - tempOldPos);
	}
	// Update is called once per frame
	void Update () {
		// Runs on the first Update rather than in Start, so objects spawned during Start are
		// found.
		if(!initiated){
				Initiate();
				initiated=true;
		}
		this.transform.position = (target.transform.position + initialPosDiff);
	}
}
