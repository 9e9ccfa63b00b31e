/*
 * Ranks the racers and decides when the race ends. In a local race FixedUpdate marks cars finished
 * past the lap limit, sorts their timers, numbers the positions and ends the race for everyone
 * once the player finishes. Without a local spawner it runs networkFrame, which does the same on
 * the server with each player's CommonData and calls finishRace when everyone is done.
 */
using UnityEngine;
using System;

public class PositionControl : MonoBehaviour
{
	Instanciador inst;
	InstanciadorNetwork inet;
	ServerControl serv;
	public OficialTimer[] CarrosT;
	public CommonData[] CData;
	CommonData nil;
	
	bool entrou;

	public int maxvoltas			=	5;
	
	
	// Use this for initialization
	void Start ()
	{
		// Overrides the Inspector value, so a car finishes once Lap goes above 4.
		maxvoltas 		= 4;
		
		inst 			= gameObject.GetComponent<Instanciador>();	
		inet			= gameObject.GetComponent<InstanciadorNetwork>();
		
		serv			= (ServerControl) FindObjectOfType(typeof(ServerControl));	
		
		if (inst != null)	{
			CarrosT			= inst.OficialT;					
			MainScript.ultimoindexplayer	= inst.playercar;
		}
		if(serv != null){
			CData			= serv.players;					
			MainScript.ultimoindexplayer	= inet.playercar;
			// A disabled placeholder for empty player slots. It counts as finished, with infinite
			// times and lap -1.
			nil				= new GameObject().AddComponent<CommonData>();
			nil.enabled		= false;
			nil.TotalTime	= Mathf.Infinity;
			nil.BestLapTime	= Mathf.Infinity;
			nil.Lap			= -1;
			nil.LapTime		= Mathf.Infinity;
			nil.finish		= true;
		}

	}
	
	void FixedUpdate()	{
		
		// Ranking stops while the game is paused or slowed.
		if (Time.timeScale < 1) return;
		if (inst != null) 		{
	
			for (int i =0; i<CarrosT.Length; i++)	{
				if (CarrosT[i].Lap > maxvoltas) CarrosT[i].finish = true;
			}
				// Sorts inst.OficialT itself, because CarrosT refers to that same array.
				Array.Sort(CarrosT);
			for (int i =0; i<CarrosT.Length; i++)	{
				CarrosT[i].position = i+1;
			}
			
			int finished	= 0;
			for (int i =0; i<CarrosT.Length ; i++)	{
				if (CarrosT [i].finish) finished ++;
			}
			if (inst.player.finish && entrou == false)		{
				
				float tempo = -1;
				
				// Finishes everyone and makes times rise down the sorted order. Example: 60
				// followed by 58 gives the second car 61. The first car is left as it is, since
				// tempo starts at -1.
				for (int i=0; i< CarrosT.Length; i++){ 
					CarrosT[i].finish = true;
					if (CarrosT[i].TotalTime < tempo && tempo > 0) {
						CarrosT[i].TotalTime = tempo + 1;
					}
					tempo = CarrosT[i].TotalTime;
				}
				entrou = true;
				inst.Finished = true;
			}
	
		} 
		else
			networkFrame();
	}
	
	private void networkFrame(){
		if(serv!=null && inet.countdown <= 0 ){
			// Only the server ranks players and ends the race.
			if(Network.isClient) return;
			bool FT = false;
			for (int i =0; i<CData.Length; i++)	{
				// Unity's bool check also treats destroyed players as missing, and the placeholder
				// takes their place.
				if (!CData[i] ) CData[i] = nil;			
			}
			
			for (int i =0; i< CData.Length; i++)	{
				if(CData[i].Lap > maxvoltas){
					if(!CData[i]) continue;
					if(CData[i]!= nil) CData[i].SetFinished();
					FT = true;
				}
			}
			if(Network.isServer){
				Array.Sort(CData);
				
				for (int i =0; i<CData.Length; i++)	{
					CData[i].position = i+1;
					if(CData[i] != nil) CData[i].SetPosicaoA(i+1);				
				}
			}
			int nt=0;
			for (int i =0; i<CData.Length; i++)	{
				if (CData[i].finish) nt++;
			}
			// The race ends only when every entry, placeholders included, is finished and at least
			// one car passed maxvoltas in this frame.
			if(nt>=CData.Length && FT){ 
				float tempo = -1;
				for (int i=0; i< CData.Length; i++){ 
					if(CData[i]!= nil) { CData[i].SetFinished();
						if (CData[i].TotalTime < tempo && tempo > 0) CData[i].TotalTime = tempo + 1;
						tempo = CData[i].TotalTime;
					}
				}
				serv.finishRace();
			}
		}
	}

}
