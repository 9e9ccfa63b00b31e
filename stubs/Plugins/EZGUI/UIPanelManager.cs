// Stand-in for EZ GUI's UIPanelManager: its UIPanel children, in order, are its pages; BringIn
// shows one by name and makes it CurrentPanel. No GameObject is switched off: the page on show is
// the one whose UIPanel.IsShown is true.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	private UIPanel currentPanel;

	public UIPanel CurrentPanel
	{
		get
		{
			if (currentPanel == null)
			{
				List<UIPanel> panels = Panels();
				if (panels.Count > 0)
					Show(panels[0]);
			}
			return currentPanel;
		}
	}

	void Start()
	{
		if (currentPanel == null)
		{
			List<UIPanel> panels = Panels();
			if (panels.Count > 0)
				Show(panels[0]);
		}
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanel panel in Panels())
		{
			if (panel.name == panelName)
			{
				Show(panel);
				return;
			}
		}
		Debug.Log("UIPanelManager " + name + ": no panel " + panelName);
	}

	// The UIPanel children in order; each gets its 1-based index.
	private List<UIPanel> Panels()
	{
		List<UIPanel> panels = new List<UIPanel>();
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			UIPanel panel = transform.GetChild(i).GetComponent<UIPanel>();
			if (panel != null)
			{
				panels.Add(panel);
				panel.index = panels.Count;
			}
		}
		return panels;
	}

	private void Show(UIPanel panel)
	{
		if (currentPanel != null)
			currentPanel.IsShown = false;
		currentPanel = panel;
		panel.IsShown = true;
	}
}
