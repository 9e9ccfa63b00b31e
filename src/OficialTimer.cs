/*
 * Tracks one car's race progress and times, and defines how cars rank. Every frame Update copies
 * lap, waypoint and distance counts from the car's acelera component and adds time to the total
 * and lap clocks. It records the best lap when a lap completes. CompareTo gives the order
 * Array.Sort uses in PositionControl, which then writes back position and finish.
 */
using UnityEngine;
using System;	


public class OficialTimer : MonoBehaviour, IComparable
{
	public float 			TotalTime;
	public float			LapTime;
	public float			BestLapTime;
	public float			distancia;
	public int				WaysPassed;
	public int				WaysPassedLap;
	public int				Lap;
	/// <summary>
	/// The time added each frame. It stays 0 until Lap is above 0, so no time counts before the
	/// first lap, and once set it is a sixth of deltaTime.
	/// </summary>
	private float			temporeferencia;
	public bool				finish;
	public int 				position;	
	public acelera			IADATA;

	// Use this for initialization
	void Start ()
	{
		IADATA 			= (acelera)gameObject.GetComponent("acelera");	
	}
	
	public GameObject Whois ()	{
		return gameObject;	
	}
	// Update is called once per frame
	void Update ()	
	{
		
		if(IADATA == null)		{
			// Without an acelera there is nothing to read, so the timer removes itself.
			Destroy(this);
			return;
		}
		if (IADATA.active == false)	 return;
		
		if (finish == true)	{ 
			// After finishing, the flag is passed on to the car and the clocks stop.
			IADATA.finished	= finish; 
			return; 	
		}

		distancia			=	IADATA.distancia;
		WaysPassed			= 	IADATA.Wayspassed;
		WaysPassedLap		= 	IADATA.Wayspassedlap;
		Lap					= 	IADATA.voltas;
		
		if(Lap > 0)			temporeferencia = Time.deltaTime/6;
		if (IADATA.Lapcomplete == true)	{
				
			// Cleared here so each completed lap is handled only once.
			IADATA.Lapcomplete	= false;
			
			if (Lap >0) { //ignorando 1ª volta
				if (LapTime < BestLapTime || BestLapTime == 0) { //ainda sem tempo guardado ou tempo atual é melhor
					BestLapTime = LapTime;
				}
			}
			LapTime = 0;
		}							

		TotalTime				+= temporeferencia;
		LapTime					+= temporeferencia;
		
	}
	
	/// <summary>
	/// An ascending sort puts leaders first. Finished cars come before unfinished ones, and among
	/// finished cars the lower TotalTime wins. Among unfinished cars the higher Lap wins, then the
	/// higher WaysPassed, then the smaller distancia. Example: if this car is on lap 2 and the
	/// other on lap 3, the method returns 1 and this car sorts after it. A null argument sorts
	/// after this car.
	/// </summary>
	public int CompareTo (object obj)	
	{
		if (obj == null)	
		{
			return -1;
		}
		
		OficialTimer compared = (OficialTimer) obj;
		
		if (finish)
		{
			if (!compared.finish)
			{
				return -1;
			}
			if (compared.TotalTime > TotalTime)	
				return -1;
			else if (compared.TotalTime < TotalTime)	
				return 1;
			return 0;
		}
		else
		{
			if (compared.finish)
			{
				return 1;	
			}
			if (compared.Lap > Lap)
			{
				return 1;
			}
			else if (compared.Lap < Lap)
			{
				return -1;	
			}
		
			if (compared.WaysPassedLap > WaysPassedLap)
			{
				
			}
		
			if (compared.WaysPassed > WaysPassed)
			{
				return 1;
			}
			else if (compared.WaysPassed < WaysPassed)
			{
				return -1;	
			}
		    if (compared.Lap==Lap && compared.WaysPassed==WaysPassed && compared.distancia < distancia) 	{
				return 1;
			} 	
			if (compared.Lap==Lap && compared.WaysPassed==WaysPassed && compared.distancia > distancia) 	{
				return -1;
			}
			if (compared.Lap==Lap && compared.WaysPassed==WaysPassed && compared.distancia == distancia)	{
				return 0;
			}
		}
		return -1;
	}
}
