// Stand-in for EZ GUI's UIStateToggleBtn: a button with numbered states; only the state the game
// sets.
using UnityEngine;

public class UIStateToggleBtn : MonoBehaviour
{
	public int StateNum;

	public void SetState(int s)
	{
		StateNum = s;
	}
}
