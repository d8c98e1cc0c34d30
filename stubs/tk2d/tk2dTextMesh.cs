// Stand-in for 2D Toolkit's tk2dTextMesh: a text label; nothing is drawn, a change of its text is traced.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public Color color = Color.white;
	public int maxChars = 16;

	private string shown = "";
	private string traced = "";

	public string text
	{
		get { return shown; }
		set
		{
			shown = value;
			if (value == traced)
				return;
			traced = value;
			EngineLoop.Trace("text " + gameObject.name + ": " + value);
		}
	}

	// Builds the mesh in 2D Toolkit; nothing to build here.
	public void Commit()
	{
	}
}
