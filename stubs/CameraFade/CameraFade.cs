// Stand-in for the CameraFade screen-fade script: nothing is drawn; the fade colour is only kept.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	private Color overlayColor;

	public void StartFade(Color newScreenOverlayColor, float fadeDuration)
	{
		overlayColor = newScreenOverlayColor;
	}
}
