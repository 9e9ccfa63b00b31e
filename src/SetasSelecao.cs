/*
 * Shows or hides the next and previous arrows according to the panel manager's current panel
 * index, treating indices as running from 1 to the manager's child count.
 */
using UnityEngine;

public class SetasSelecao : MonoBehaviour {

	public UIPanelManager panelManager;
	public GameObject arrowNext;
	public GameObject arrowPrev;
	
	private int totalPanels;
	
	void Start(){
		totalPanels =  panelManager.transform.GetChildCount();
	}
	
	
	void ArrowNext()
	{
		arrowPrev.SetActiveRecursively( true );
	}
	
	void ArrowPrev()
	{
		arrowNext.SetActiveRecursively( true );
	}
	

	void Update ()
	{
		
		// The count is reread every frame, so panels added or removed at runtime change the
		// last-panel check.
		totalPanels =  panelManager.transform.GetChildCount();
		
		if( panelManager.CurrentPanel.index == totalPanels && arrowNext.active )
		{
			arrowNext.SetActiveRecursively( false );
			arrowPrev.SetActiveRecursively( true );
		}
		else if( panelManager.CurrentPanel.index == 1 && arrowPrev.active )
		{
			arrowNext.SetActiveRecursively( true );
			arrowPrev.SetActiveRecursively( false );
		}
		else if( panelManager.CurrentPanel.index > 1 && panelManager.CurrentPanel.index < totalPanels  )
		{
			if( !arrowNext.active || !arrowPrev.active )
			{
				arrowNext.SetActiveRecursively( true );
				arrowPrev.SetActiveRecursively( true );
			}
		}
	}
}
