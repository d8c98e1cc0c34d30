using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Switches a screen's panels: a panel is a GameObject shown with SetActive(true) and hidden with
/// SetActive(false). currentPanel is the one in front and lastPanel the one before it, for a back
/// button. Panels change at once; there is no transition animation.
/// </summary>
public class SimplePanelTransitionManager : MonoBehaviour
{
	public GameObject currentPanel;
	public GameObject lastPanel;
	public Camera panelsCamera;

	// The screen's panels as the scene set them, and every other panel this manager has shown, so
	// DismissAll can hide them.
	public List<GameObject> panels = new List<GameObject>();

	public void BringPanel(GameObject panel)
	{
		BringPanel(panel, true);
	}

	/// <summary>
	/// args holds the transition's settings, such as "time" (its length in seconds). The panel is
	/// shown at once, so it is in place before that time has passed.
	/// </summary>
	public void BringPanel(GameObject panel, Hashtable args)
	{
		BringPanel(panel, true);
	}

	/// <summary>
	/// Shows panel and makes it the current one. With dismissCurrent the current panel is hidden;
	/// without it the new panel (a pop-up layer) shows over the current one.
	/// </summary>
	public void BringPanel(GameObject panel, bool dismissCurrent)
	{
		if (panel == null)
		{
			return;
		}
		if (currentPanel != panel)
		{
			if (dismissCurrent && currentPanel != null)
			{
				currentPanel.SetActive(false);
			}
			lastPanel = currentPanel;
			currentPanel = panel;
		}
		if (!panels.Contains(panel))
		{
			panels.Add(panel);
		}
		panel.SetActive(true);
	}

	public void DismissPanel(GameObject panel)
	{
		if (panel == null)
		{
			return;
		}
		panel.SetActive(false);
		if (currentPanel == panel)
		{
			currentPanel = null;
		}
	}

	/// <summary>
	/// Hides the screen's panels, every other panel this manager has shown and the current one,
	/// except the given panel, which is shown and becomes current. With null every panel is hidden.
	/// lastPanel is kept.
	/// </summary>
	public void DismissAll(GameObject except)
	{
		if (currentPanel != null && currentPanel != except)
		{
			currentPanel.SetActive(false);
		}
		foreach (GameObject panel in panels)
		{
			if (panel != null && panel != except)
			{
				panel.SetActive(false);
			}
		}
		currentPanel = except;
		if (except != null)
		{
			if (!panels.Contains(except))
			{
				panels.Add(except);
			}
			except.SetActive(true);
		}
	}
}
