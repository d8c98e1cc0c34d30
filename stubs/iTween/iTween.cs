// Stand-in for iTween (tweening library): MoveTo puts the object at its end position at once and sends its oncomplete; nothing animates.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuint,
		easeInSine,
		easeInBack
	}

	// "position" is a Vector3 or a Transform (its world position); "islocal" sets localPosition.
	// "time", "delay" and "easetype" are read by no one: the move is done at once.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		object position = args["position"];
		if (position != null)
		{
			Vector3 to = position is Transform ? ((Transform)position).position : (Vector3)position;
			if (args["islocal"] is bool && (bool)args["islocal"])
				target.transform.localPosition = to;
			else
				target.transform.position = to;
		}
		string oncomplete = args["oncomplete"] as string;
		if (oncomplete != null)
		{
			GameObject receiver = args["oncompletetarget"] as GameObject;
			(receiver != null ? receiver : target).SendMessage(oncomplete);
		}
	}

	// A shake ends where it started: nothing to do.
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
	}
}
