using UnityEngine;

/// <summary>
/// One recorded action, with the time it happened and the position and rotation captured with it.
/// </summary>
public class RecordedEvent
{
    //whatever action was recorded?
    public RecordActions recordedAction;
  	//in what time?
  	public float time;
  	//position?
  	public Vector3 position;
  	//rotation?
  	public Vector3 rotation;
}
