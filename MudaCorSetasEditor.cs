using UnityEngine;

public class MudaCorSetasEditor : MonoBehaviour 
{
	public UIButton botao;
	public static Color corPadrao;
	private Material mat;
	public TrackEditor trackEditor;
	// Use this for initialization
	void Start () 
	{
		mat = GetComponent<Renderer>().material;
		// Static, so all instances share the colour from whichever Start ran last.
		corPadrao = mat.color;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (botao.controlState == UIButton.CONTROL_STATE.ACTIVE) 
		{
			mat.color = corPadrao;
		} 
		else 
		{
			mat.color = Color.black;
		}
	}
}
