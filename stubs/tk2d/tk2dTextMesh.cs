// Stand-in for 2D Toolkit's tk2dTextMesh: a text label; nothing is drawn, a change of its text is traced once a frame.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public Color color = Color.white;
	public int maxChars = 16;

	private string shown = "";

	public string text
	{
		get { return shown; }
		set
		{
			shown = value;
			GameObject.TraceText(this, value);
		}
	}

	// Builds the mesh in 2D Toolkit; nothing to build here.
	public void Commit()
	{
	}
}
