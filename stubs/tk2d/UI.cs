// Stand-in for 2D Toolkit's UI (tk2dUIItem, scrollbar, scrollable area, text input, toggle, mask, manager, camera, touch): they hold their values; no input reaches them.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}

public struct tk2dUITouch
{
	/// <summary>
	/// The touch is ignored here, unlike 2D Toolkit, whose constructor copies the touch's phase,
	/// position and finger id.
	/// </summary>
	public tk2dUITouch(Touch touch)
	{
	}
}

public class tk2dUIItem : MonoBehaviour
{
	// No touch is processed.
	public void UpdateTouch(tk2dUITouch touch)
	{
	}
}

public class tk2dUIScrollbar : MonoBehaviour
{
	public tk2dUIItem barUIItem;
	public tk2dUIItem thumbBtn;

	private float percent;

	public float Value
	{
		get { return percent; }
		// Setting Value raises no event and moves no thumb in this stub, unlike 2D Toolkit's
		// scrollbar, whose setter fires OnScroll.
		set { percent = Math.Clamp(value, 0f, 1f); }
	}

	public void SetScrollPercentWithoutEvent(float percent)
	{
		this.percent = Math.Clamp(percent, 0f, 1f);
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;

	private float percent;

	public float ContentLength { get; set; }

	public float VisibleAreaLength { get; set; }

	public event Action<tk2dUIScrollableArea> OnScroll;

	// A new value (kept within 0..1) raises OnScroll.
	public float Value
	{
		get { return percent; }
		set
		{
			float v = Math.Clamp(value, 0f, 1f);
			if (v == percent)
				return;
			percent = v;
			if (OnScroll != null)
				OnScroll(this);
		}
	}

	public void SetScrollPercentWithoutEvent(float percent)
	{
		this.percent = Math.Clamp(percent, 0f, 1f);
	}
}

public class tk2dUITextInput : MonoBehaviour
{
	public string emptyDisplayText = "";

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
}

public class tk2dUIToggleControl : MonoBehaviour
{
	public bool IsOn { get; set; }
}

public class tk2dUIMask : MonoBehaviour
{
	public Vector2 size;
}

public class tk2dUIManager : MonoBehaviour
{
	private static tk2dUIManager instance;

	public Camera UICamera;

	public static tk2dUIManager Instance
	{
		get { return instance; }
	}

	private void Awake()
	{
		instance = this;
	}
}
