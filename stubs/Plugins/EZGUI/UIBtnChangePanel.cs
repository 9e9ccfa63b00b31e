// Stand-in for EZ GUI's UIBtnChangePanel: pressing it (OnPress, the host's
// `send OBJECT OnPress`) brings its panel in on the UIPanelManager above it, or else the one in
// the scene.
using UnityEngine;

public class UIBtnChangePanel : MonoBehaviour
{
	public string panel;

	public void OnPress()
	{
		UIPanelManager manager = null;
		for (Transform t = transform; t != null && manager == null; t = t.parent)
			manager = t.GetComponent<UIPanelManager>();
		if (manager == null)
			manager = (UIPanelManager) FindObjectOfType(typeof(UIPanelManager));
		if (manager != null)
			manager.BringIn(panel);
	}
}
