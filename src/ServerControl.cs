using UnityEngine;

/// <summary>
/// Control of the online race on this peer, which is the server: it spawns its own car through
/// InstanciadorNetwork, lists the racers' CommonData in players (ranked there by PositionControl)
/// and starts the race; finishRace ends it for every car.
/// </summary>
public class ServerControl : MonoBehaviour
{
	/// <summary>
	/// Set once the cars are on the grid: InstanciadorNetwork then runs the countdown.
	/// </summary>
	public bool StartRace;

	/// <summary>
	/// One entry per grid slot; empty slots stay null. PositionControl keeps this same array, so
	/// it is filled in place, never replaced.
	/// </summary>
	public CommonData[] players = new CommonData[4];

	private InstanciadorNetwork inet;

	void Start ()
	{
		inet = (InstanciadorNetwork)FindObjectOfType(typeof(InstanciadorNetwork));
		if (!Network.isServer || inet == null) return;

		// The server's car takes its grid slot; its racer data is a separate object, off being the car.
		int largada = inet.playercar;
		inet.StartCar(largada);
		CommonData dados = new GameObject("CommonData" + largada).AddComponent<CommonData>();
		dados.off = inet.mycar;
		players[largada] = dados;

		StartRace = true;
	}

	/// <summary>
	/// Ends the race: every racer is finished and InstanciadorNetwork parks the cars on the podium.
	/// </summary>
	public void finishRace ()
	{
		for (int i = 0; i < players.Length; i++) {
			if (players[i] != null && players[i].off != null) players[i].SetFinished();
		}
		if (inet != null) inet.Finished = true;
	}
}
