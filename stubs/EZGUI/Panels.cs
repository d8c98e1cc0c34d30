// Stand-in for EZGUI's panels (UIPanelBase, UIPanel, EZTransition) and UIPanelManager: bringing a panel in shows it and hides the current one.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EZTransition
{
	// Nothing animates, so no transition is ever running.
	public bool IsRunning()
	{
		return false;
	}
}

public class EZTransitionList
{
	public EZTransition[] list = new EZTransition[0];
}

public class UIPanelBase : MonoBehaviour
{
	public int index;
	public EZTransitionList Transitions = new EZTransitionList();
}

public class UIPanel : UIPanelBase
{
}

public class UIPanelManager : MonoBehaviour
{
	private List<UIPanelBase> panels;
	private UIPanelBase current;

	public UIPanelBase CurrentPanel
	{
		get
		{
			Panels();
			return current;
		}
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanelBase p in Panels())
		{
			if (p.name == panelName)
			{
				Show(p);
				return;
			}
		}
	}

	public void BringIn(int panelID)
	{
		foreach (UIPanelBase p in Panels())
		{
			if (p.index == panelID)
			{
				Show(p);
				return;
			}
		}
	}

	public void Dismiss()
	{
		Panels();
		if (current != null)
			current.gameObject.SetActive(false);
		current = null;
	}

	public bool MoveForward()
	{
		return Move(1);
	}

	public bool MoveBack()
	{
		return Move(-1);
	}

	public void RemoveChild(GameObject go)
	{
		Panels().RemoveAll(p => p.gameObject == go);
	}

	// The panels are the UIPanelBase components of the direct children, found at first use; the
	// first active one (by index) is the current panel. Destroyed panels drop out.
	private List<UIPanelBase> Panels()
	{
		if (panels == null)
		{
			panels = new List<UIPanelBase>();
			for (int i = 0; i < transform.GetChildCount(); i++)
			{
				UIPanelBase p = transform.GetChild(i).GetComponent<UIPanelBase>();
				if (p != null)
					panels.Add(p);
			}
			current = panels.OrderBy(p => p.index).FirstOrDefault(p => p.gameObject.activeSelf);
		}
		panels.RemoveAll(p => p == null);
		return panels;
	}

	// Steps through the panels in index order; false at either end.
	private bool Move(int step)
	{
		List<UIPanelBase> order = Panels().OrderBy(p => p.index).ToList();
		int i = current == null ? (step > 0 ? 0 : -1) : order.IndexOf(current) + step;
		if (i < 0 || i >= order.Count)
			return false;
		Show(order[i]);
		return true;
	}

	private void Show(UIPanelBase panel)
	{
		if (current != null && current != panel)
			current.gameObject.SetActive(false);
		panel.gameObject.SetActive(true);
		current = panel;
	}
}
