/*
 * Runs the Multiplayer scene with this peer as the server and follows its own car from the grid
 * through the countdown, laps and finish to the podium. It reads that state from
 * InstanciadorNetwork and from ServerControl's CommonData slots. A second test builds cars by hand
 * to check that CommonData and OficialTimer sort racers in the same order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The online race (scene Multiplayer), this peer being the server.</summary>
public class OnlineTests : GameTest
{
	[Fact]
	public void ServerSpawnsItsCarCountsDownRacesRanksAndParksOnThePodium()
	{
		MainScript.Equipamentos = new int[50];
		Load("Multiplayer");
		InstanciadorNetwork inet = GameObject.Find("InstanciadorNetwork").GetComponent<InstanciadorNetwork>();
		ServerControl serv = GameObject.Find("ServerControl").GetComponent<ServerControl>();
		GameObject car = inet.mycar;
		Vector3 grid = inet.posicoes[inet.playercar].transform.position;
		Assert.True(serv.StartRace);
		Assert.EndsWith("player", car.name);
		// Only x and z are compared, with their differences summed under 0.5, so the car's height
		// on the grid is not checked.
		Assert.True(Mathf.Abs(car.transform.position.x - grid.x) + Mathf.Abs(car.transform.position.z - grid.z) < 0.5f);
		CommonData mine = serv.players[inet.playercar];
		Assert.Same(car, mine.off);

		// Each wait loop has a frame cap (400, 600 and 900 here), so a stuck race fails the
		// following assert instead of hanging; the extra frame lets the HUD and flags catch up.
		for (int i = 0; i < 400 && inet.countdown > 0; i++) EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal(2f, inet.Beep.pitch);
		Assert.True(car.GetComponent<acelera>().active);

		EngineHost.Touch(200);
		for (int i = 0; i < 600 && mine.Lap < 3; i++) EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal("3", GameObject.Find("Lap").GetComponent<SpriteText>().Text);
		Assert.Equal(1, mine.position);
		for (int i = 0; i < 900 && !inet.Finished; i++) EngineHost.Frame();
		EngineHost.Frame();

		Assert.True(inet.Finished);
		Assert.True(mine.finish);
		// The finished car ends with Lap 5 and ranked 1 in both the server's data and its own
		// timer.
		Assert.Equal(5, mine.Lap);
		Assert.Equal(1, mine.position);
		Assert.Equal(1, car.GetComponent<OficialTimer>().position);
		// Empty slots hold PositionControl's finished filler, ranked behind the finished racer.
		Assert.All(serv.players.Where(p => p != mine), p => Assert.True(p.finish && p.off == null && p.position > 1));
		Assert.Equal(GameObject.Find("First").transform.position, car.transform.position);
		Assert.True(car.rigidbody.isKinematic);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Expected order traced from the table: finished racers first, lower TotalTime ahead (car2 at
	/// 48, then car0 at 50). Unfinished racers follow, higher Lap first (car5), then more
	/// WaysPassed (car4 at 62), and at equal ways the smaller distancia (car3 at 5 before car1 at
	/// 10).
	/// </summary>
	[Fact]
	public void CommonDataSortsAsOficialTimer()
	{
		// finish, TotalTime, Lap, WaysPassed, distancia; the last one is like PositionControl's filler.
		float[][] racers = {
			new float[] { 1, 50, 5, 80, 0 }, new float[] { 0, 9, 4, 60, 10 }, new float[] { 1, 48, 5, 80, 0 },
			new float[] { 0, 9, 4, 60, 5 }, new float[] { 0, 9, 4, 62, 30 }, new float[] { 0, 9, 5, 70, 40 },
			new float[] { 1, float.PositiveInfinity, -1, 0, 0 },
		};
		OficialTimer[] timers = new OficialTimer[racers.Length];
		CommonData[] datas = new CommonData[racers.Length];
		for (int i = 0; i < racers.Length; i++) {
			float[] r = racers[i];
			GameObject car = new GameObject("car" + i);
			OficialTimer t = timers[i] = car.AddComponent<OficialTimer>();
			t.TotalTime = r[1]; t.Lap = (int)r[2]; t.WaysPassed = (int)r[3]; t.distancia = r[4];
			CommonData d = datas[i] = new GameObject("data" + i).AddComponent<CommonData>();
			d.off = car;
			// Each data's Update runs before the timer's finish flag is set; finished racers are
			// marked on the data only through SetFinished.
			d.gameObject.SendMessage("Update");
			t.finish = r[0] > 0;
			if (t.finish) d.SetFinished();
		}
		Array.Sort(timers);
		Array.Sort(datas);
		string[] expected = { "car2", "car0", "car5", "car4", "car3", "car1" };
		// The timer order is compared with car6 left out.
		Assert.Equal(expected, timers.Where(t => t.name != "car6").Select(t => t.name));
		// the filler ranks behind every racer
		Assert.Equal(expected.Append("car6"), datas.Select(d => d.off.name));
	}
}
