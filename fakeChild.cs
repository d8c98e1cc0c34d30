using UnityEngine;

[ExecuteInEditMode]
public class fakeChild : MonoBehaviour {

    public Transform pai;
    public Transform filho;
    public bool Atualizar;

    // Use this for initialization
    void Start()
    {
        // Copies only the world position, so the follower never takes the target's rotation or
        // scale; this also runs in the editor because of ExecuteInEditMode.
        filho.position = pai.position;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Without this flag the follower is placed once at start and then left where it is.
        if (Atualizar)
        {
            filho.position = pai.position;
        }	
	}
}
