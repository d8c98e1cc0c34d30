using UnityEngine;
using System.Collections;

/// <summary>
/// One vertex's bone influence: its index, its position relative to the bone, and its weight.
/// </summary>
internal class CVertexWeight{
	public CVertexWeight(int i, Vector3 p, float w)       // constructor of class CVertexWeight
	{
		index = i;
		localPosition = p;
		weight = w;
	}
	
	public int 		index;
	public Vector3 	localPosition;	// position relative to bone's origin
	public float 	weight;
}

/// <summary>
/// Weights for one bone transform, kept in an untyped ArrayList, so readers cast each entry.
/// </summary>
internal class CWeightList{
	public CWeightList() // constructor of the class
	{
		weights = new ArrayList();
	}
	
	public Transform		transform;
	public ArrayList 	weights;
}
