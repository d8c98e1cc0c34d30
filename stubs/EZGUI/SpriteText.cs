// Stand-in for EZGUI's SpriteText: a text label; nothing is drawn, a change of its text is traced once a frame.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public Color color = Color.white;

	private string shown = "";

	public string Text
	{
		get { return shown; }
		set
		{
			shown = value;
			GameObject.TraceText(this, value);
		}
	}

	// EZGUI's serialized field behind Text; here both names are the same text.
	public string text
	{
		get { return Text; }
		set { Text = value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}
