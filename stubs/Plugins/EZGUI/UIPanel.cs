// Stand-in for EZ GUI's UIPanel: one page of a UIPanelManager. Its GameObject stays active (the
// scripts on it keep running); whether it is the page on show is the plain flag IsShown.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// 1-based position among the panels of its UIPanelManager (set by the manager).
	public int index;
	// True while this is the manager's current panel.
	public bool IsShown;
}
