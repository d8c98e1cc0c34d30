// Stand-in for EZGUI's controls (ControlBase, buttons, radio buttons, slider, text field, list item): they hold their state.
using UnityEngine;

public class ControlBase : MonoBehaviour, IUIObject
{
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke;

	private string shown = "";
	private EZValueChangedDelegate changeDelegate;

	public string Text
	{
		get { return shown; }
		set
		{
			shown = value;
			GameObject.TraceText(this, value);
		}
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	// Called by a control when its Value takes a new value.
	internal void ValueChanged()
	{
		if (changeDelegate != null)
			changeDelegate(this);
	}
}

public class UIButton : ControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	private CONTROL_STATE state = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState
	{
		get { return state; }
	}

	public void SetControlState(CONTROL_STATE s)
	{
		state = s;
	}
}

public class UIBtnChangePanel : UIButton
{
}

public class UIScrollKnob : UIButton
{
}

public class UIRadioBtn : ControlBase
{
	private bool on;

	public bool Value
	{
		get { return on; }
		set
		{
			if (value == on)
				return;
			on = value;
			ValueChanged();
		}
	}
}

public class UISlider : ControlBase
{
	private float value01;
	private UIScrollKnob knob;

	// Kept within 0..1, as EZGUI's slider does.
	public float Value
	{
		get { return value01; }
		set
		{
			float v = value < 0f ? 0f : (value > 1f ? 1f : value);
			if (v == value01)
				return;
			value01 = v;
			ValueChanged();
		}
	}

	// EZGUI builds the knob as a child object of the slider; here it is made at first use.
	public UIScrollKnob GetKnob()
	{
		if (knob == null)
		{
			GameObject go = new GameObject(name + " knob");
			go.transform.parent = transform;
			knob = go.AddComponent<UIScrollKnob>();
		}
		return knob;
	}
}

public class UITextField : ControlBase, IKeyFocusable
{
}

public class UIListItem : UIButton, IUIListObject
{
	public object Data { get; set; }

	// Its place in the UIScrollList it was added to.
	public int Index { get; internal set; }
}
