using UnityEngine;

/// <summary>
/// One waypoint of a lane, linked to the next one of the same lane. finish marks the waypoint on
/// the start/finish line, where a lap is counted.
/// </summary>
public class nextWay : MonoBehaviour
{
	/// <summary>
	/// The next waypoint of the lane; the last one links back to the first.
	/// </summary>
	public GameObject Proximo;

	/// <summary>
	/// True on the waypoint that sits on the finish line.
	/// </summary>
	public bool finish;
}
