// Stand-in for EZGUI's (AnBSoft UI library) shared interfaces, delegate and pointer info used by its controls.

public interface IUIObject
{
}

public interface IKeyFocusable
{
}

public interface IUIListObject : IUIObject
{
	object Data { get; set; }
}

public delegate void EZValueChangedDelegate(IUIObject obj);

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS
	}
}
