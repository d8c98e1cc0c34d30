// Stand-in for the Camera Path (bezier camera animation) plug-in: its fields and events; nothing animates, so no event is raised.
using UnityEngine;

#pragma warning disable 67 // the events are never raised: nothing animates

public class CameraPathBezier : MonoBehaviour
{
	public int numberOfControlPoints;
}

public class CameraPathBezierAnimator : MonoBehaviour
{
	public delegate void AnimationStartedEventHandler();

	public delegate void AnimationFinishedEventHandler();

	public delegate void AnimationPointReachedWithNumberEventHandler(int pointNumber);

	public event AnimationStartedEventHandler AnimationStarted;
	public event AnimationFinishedEventHandler AnimationFinished;
	public event AnimationPointReachedWithNumberEventHandler AnimationPointReachedWithNumber;

	public CameraPathBezier bezier;
	public CameraPathBezierAnimator nextAnimation;
}
