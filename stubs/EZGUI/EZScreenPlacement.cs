// Stand-in for EZGUI's EZScreenPlacement: holds a screen position; there is no screen, so placing does nothing.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public Vector3 screenPos;

	public void PositionOnScreen()
	{
	}
}
