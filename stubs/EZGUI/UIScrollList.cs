// Stand-in for EZGUI's UIScrollList: a list of items (nothing scrolls); create, add, clear, select.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	private List<IUIListObject> items = new List<IUIListObject>();
	private IUIListObject selected;

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject SelectedItem
	{
		get { return selected; }
	}

	public void AddItem(IUIListObject item)
	{
		UIListItem listItem = item as UIListItem;
		if (listItem != null)
			listItem.Index = items.Count;
		items.Add(item);
	}

	public void ClearList(bool destroy)
	{
		if (destroy)
		{
			foreach (IUIListObject item in items)
			{
				Component c = item as Component;
				if (c != null)
					Destroy(c.gameObject);
			}
		}
		items.Clear();
		selected = null;
	}

	// A copy of the prefab, placed under the list, showing text. A prefab without a UIListItem
	// (a blank placeholder) is given one.
	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		UIListItem item = go.GetComponent<UIListItem>();
		if (item == null)
			item = go.AddComponent<UIListItem>();
		item.Text = text;
		AddItem(item);
		return item;
	}

	public UIListItem GetItem(int index)
	{
		return (UIListItem)items[index];
	}

	public void SetSelectedItem(int index)
	{
		selected = items[index];
	}
}
