using UnityEngine;

/// <summary>
/// On the ghost car: its name label and the replay that drives it.
/// </summary>
public class GhostMode : MonoBehaviour
{
	public GameObject nameLbl;

	public Replay replay;
}
