using UnityEngine;
using System;

/// <summary>
/// One racer's data shared in the online race, kept up to date from the OficialTimer of its car
/// (off). Sorting puts the leader first, as OficialTimer.CompareTo does.
/// </summary>
public class CommonData : MonoBehaviour, IComparable
{
	/// <summary>
	/// The racer's car.
	/// </summary>
	public GameObject off;

	/// <summary>
	/// Place in the race, 1-based; 0 while not ranked yet.
	/// </summary>
	public int position;

	public float TotalTime;
	public float BestLapTime;
	public int Lap;
	public float LapTime;
	public bool finish;

	private OficialTimer timer;
	private int WaysPassed;
	private float distancia;

	void Update ()
	{
		if (off == null) return;
		if (timer == null) timer = off.GetComponent<OficialTimer>();
		// Once finished the times are frozen (PositionControl may still even them out).
		if (timer == null || finish) return;
		TotalTime	= timer.TotalTime;
		BestLapTime	= timer.BestLapTime;
		Lap			= timer.Lap;
		LapTime		= timer.LapTime;
		WaysPassed	= timer.WaysPassed;
		distancia	= timer.distancia;
	}

	/// <summary>
	/// Ends the race for this racer: its car's timer stops and the car leaves the player's hands.
	/// </summary>
	public void SetFinished ()
	{
		finish = true;
		if (off != null && off.GetComponent<OficialTimer>() != null) off.GetComponent<OficialTimer>().finish = true;
	}

	/// <summary>
	/// Gives the racer its place, also to its car's timer (what the HUD shows).
	/// </summary>
	public void SetPosicaoA (int posicao)
	{
		position = posicao;
		if (off != null && off.GetComponent<OficialTimer>() != null) off.GetComponent<OficialTimer>().position = posicao;
	}

	/// <summary>
	/// A negative result puts this racer ahead: finished racers first by lower TotalTime, then
	/// higher Lap, more waypoints passed, smaller distance to the next waypoint. PositionControl's
	/// filler for an empty slot (Lap -1) ranks last.
	/// </summary>
	public int CompareTo (object obj)
	{
		if (obj == null) return -1;
		CommonData compared = (CommonData)obj;
		if ((Lap < 0) != (compared.Lap < 0)) return Lap < 0 ? 1 : -1;
		if (finish) {
			if (!compared.finish) return -1;
			if (compared.TotalTime > TotalTime) return -1;
			if (compared.TotalTime < TotalTime) return 1;
			return 0;
		}
		if (compared.finish) return 1;
		if (compared.Lap > Lap) return 1;
		if (compared.Lap < Lap) return -1;
		if (compared.WaysPassed > WaysPassed) return 1;
		if (compared.WaysPassed < WaysPassed) return -1;
		if (compared.distancia < distancia) return 1;
		if (compared.distancia > distancia) return -1;
		return 0;
	}
}
