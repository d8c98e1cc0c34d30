using UnityEngine;

/// <summary>
/// The track piece prefabs, indexed by the piece ids of a track design (0 straight, 10 the
/// closing piece, ...). An id with no prefab gives null.
/// </summary>
public class ListaPecas : MonoBehaviour
{
	public GameObject[] pecas = new GameObject[0];

	public GameObject this[int index]
	{
		get { return index >= 0 && index < pecas.Length ? pecas[index] : null; }
	}
}
