using UnityEngine;
using Json;

/// <summary>
/// Empty menu component. Both Unity callbacks have no body.
/// </summary>
public class MenuEditor : MonoBehaviour {
	#region implementados
    // Use this for initialization
    void Start()
    {
    }
    
	// Update is called once per frame
	void Update () {
	
	}
	#endregion
}
