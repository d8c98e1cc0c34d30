using UnityEngine;

/// <summary>
/// Colours a button's own tk2d sprite (or its text, for a text-only button) in its default or
/// selected colour, at the transparency last set. canCallMethod tells whether a tap on it counts.
/// </summary>
public class SimpleButtonHelper : MonoBehaviour
{
	public enum ObjectColors
	{
		White,
		Blue,
		Red
	}

	public ObjectColors defaultColor = ObjectColors.White;
	public ObjectColors selectedColor = ObjectColors.Blue;
	public bool canCallMethod = true;

	private Color color = Color.white;
	private float alpha = 1f;

	public void SetButtonColorDefault()
	{
		color = GetColor(defaultColor);
		Paint();
	}

	public void SetButtonColorSelected()
	{
		color = GetColor(selectedColor);
		Paint();
	}

	public void SetTransparency(float alpha)
	{
		this.alpha = alpha;
		Paint();
	}

	public Color GetColor(ObjectColors color)
	{
		switch (color)
		{
		case ObjectColors.Blue:
			return new Color(0f, 0.6f, 1f, 1f);
		case ObjectColors.Red:
			return new Color(0.9f, 0.1f, 0.1f, 1f);
		default:
			return Color.white;
		}
	}

	private void Paint()
	{
		Color painted = color;
		painted.a = alpha;
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null)
		{
			sprite.color = painted;
			return;
		}
		tk2dTextMesh text = GetComponent<tk2dTextMesh>();
		if (text != null)
		{
			text.color = painted;
			text.Commit();
		}
	}
}
