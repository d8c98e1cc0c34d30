using UnityEngine;

/// <summary>
/// Holds the UI fields for one comment entry; no behaviour of its own.
/// </summary>
public class CommentPrefab : MonoBehaviour {

	public SpriteText title;
	public SpriteText username;
	public SpriteText comment;
	public UISlider estrelas;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
