// Stand-in for EZ GUI's UIButton: only the control state the game reads and sets. While the
// player holds a button its state is ACTIVE; the host or a test sets controlState (or calls
// SetControlState) to hold it.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public CONTROL_STATE controlState = CONTROL_STATE.NORMAL;

	public void SetControlState(CONTROL_STATE s)
	{
		controlState = s;
	}
}
