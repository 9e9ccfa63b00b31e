/*
 * Plays whole races and single race components in the game's scenes, then checks the HUD, podium,
 * rewards and saved records they produce. Whole races go through RaceToPodium, which holds full
 * throttle from the start until Instanciador reports the end. Lower-level tests instead call
 * acelera's FixedUpdate directly, or build timers and controllers on empty objects. Finish loads a
 * track and sets the player's place and best lap directly, so the podium rules can be checked
 * without racing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The single race, its HUD, the custom track race and the small race components, and
/// their rules.</summary>
public class RaceTests : GameTest
{
	/// <summary>
	/// MainScript's fields are static, so each test here starts them from these values rather than
	/// from whatever an earlier test left.
	/// </summary>
	public RaceTests()
	{
		MainScript.Equipamentos = new int[50];
		MainScript.Colocacoes = new int[30];
		MainScript.MelhoresTempos = new float[30];
		MainScript.dificuldade = 1;
		MainScript.cameraSec = 0;
		MainScript.isQuickPlay = MainScript.isCustomTrack = false;
		MainScript.setGrana(0);
	}

	/// <summary>
	/// Both look their object up on every use, so they follow the current scene after a restart or
	/// scene change.
	/// </summary>
	static Instanciador Inst => GameObject.Find("Instanciador").GetComponent<Instanciador>();
	static HUDController Hud => GameObject.Find("HUD").GetComponent<HUDController>();

	/// <summary>Waits for the start, then holds full throttle until every car is parked.</summary>
	static void RaceToPodium()
	{
		Assert.True(RunUntil(() => Inst.Started));
		EngineHost.Touch(300);
		Assert.True(RunUntil(() => Inst.Finished));
		EngineHost.Frame();
	}

	[Fact]
	public void ChampionshipRaceEndsOnThePodiumWithCoinsAndRecords()
	{
		LoadingManager.nextLevel = "Pista13";
		Load("Loading");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Pista13"));
		Instanciador inst = Inst;
		Assert.True(RunUntil(() => inst.Started));
		// By the time the race has started, three pitch-1 beeps and then one pitch-2 beep must
		// have been requested, the same high pitch the online test checks at go.
		string[] beeps = { "sound Beep (pitch 1)", "sound Beep (pitch 1)", "sound Beep (pitch 1)", "sound Beep (pitch 2)" };
		Assert.Equal(beeps, EngineHost.Requests.Where(r => r.StartsWith("sound Beep")));
		acelera car = Hud.Playercar;
		Vector3 grid = car.transform.position;
		// Before any touch the car must hold its exact grid position for a full second.
		EngineHost.Run(1);
		Assert.Equal(grid, car.transform.position);

		EngineHost.Touch(300);
		EngineHost.Run(4);
		// Four seconds of throttle must take the lap counter past 1, give a best lap, and keep the
		// position label equal to the player's rank.
		Assert.NotEqual("1", Hud.Lap.Text);
		Assert.Equal(Hud.PlayerStatus.position.ToString(), Hud.Position.Text);
		Assert.NotEqual("0:00.00", Hud.BestLap.Text);
		Assert.True(GameObject.Find("Music1(Clone)").GetComponent<AudioSource>().isPlaying);
		RaceToPodium();

		Assert.Equal("TELA PODIUM", Panel("UIPanelManager"));
		// The four podium spots must hold the four timers in rank order, each with at least two
		// laps and a total time no lower than the car ahead.
		for (int k = 0; k < 4; k++) {
			Assert.Equal(inst.SpotPosition[k].position, inst.OficialT[k].transform.position);
			Assert.True(inst.OficialT[k].Lap >= 2);
			if (k > 0) Assert.True(inst.OficialT[k].TotalTime >= inst.OficialT[k - 1].TotalTime);
		}
		Assert.Equal(1, Hud.PlayerStatus.position);
		// The expected coins are the first-place payment at difficulty 1 plus 150. The same sum
		// must appear in memory, in PlayerPrefs and in the HUD total.
		uint coins = (uint)MainScript.CoinsEarned(1, 1) + 150;
		Assert.Equal(coins, MainScript.getGrana());
		Assert.Equal((int)coins, PlayerPrefs.GetInt("grana"));
		Assert.Equal(coins.ToString(), Hud.moedasGanhasTotal.Text);
		// Index 13 is Pista13's slot in the per-track arrays, as getIndex maps "Pista07" to 7; the
		// lap time is compared to three decimals.
		Assert.Equal(Hud.PlayerStatus.BestLapTime, PlayerPrefsX.GetFloatArray("MelhoresTempos")[13], 3);
		Assert.Equal(1, PlayerPrefsX.GetIntArray("Colocacoes")[13]);
		Assert.True(Hud.next.active);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void QuickRaceHudPausesChangesCameraReslotsRestartsAndLeaves()
	{
		Load("Menu");
		Send("MenuInicial", "QuickRace");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Pista00"));
		Assert.True(RunUntil(() => Inst.Started));
		EngineHost.Touch(300);
		EngineHost.Run(1);

		// Escape pauses by setting timeScale to 0. UnPause must return it to 6, the base's value,
		// and the car must stay still while paused and move again after.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("TELA PAUSE", Panel("UIPanelManager"));
		Transform car = Hud.Playercar.transform;
		Vector3 stopped = car.position;
		EngineHost.Run(1);
		Assert.Equal(stopped, car.position);
		Send("HUD", "UnPause");
		EngineHost.Run(0.5f);
		Assert.Equal(6f, Time.timeScale);
		Assert.NotEqual(stopped, car.position);

		Send("HUD", "ChangeCam2");
		EngineHost.Run(1);
		Assert.Equal(2, PlayerPrefs.GetInt("camera"));
		Assert.True(GameObject.Find("Main Camera").transform.position.y > 20f);

		// Throttle is released and the car is cut off and moved 30 units along z. Reslot must then
		// both re-energize it and place it within 1 unit of one of the 16 waypoints of its own
		// lane.
		EngineHost.Release();
		Hud.Playercar.energized = false;
		car.position += new Vector3(0f, 0f, 30f);
		Send("HUD", "Reslot");
		Assert.True(Hud.Playercar.energized);
		int lane = Hud.Playercar.slot;
		Assert.True(Enumerable.Range(0, 16).Min(k => Vector3.Distance(GameObject.Find("Way" + lane + "_" + k).transform.position, car.position)) < 1f);

		// Restart reloads the same track, not yet started. Next goes to Pista01, and Quit returns
		// to Menu.
		Send("HUD", "Restart");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Pista00"));
		Assert.False(Inst.Started);
		Send("HUD", "Next");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Pista01"));
		Send("HUD", "Quit");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Menu"));
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// The track is stored as the selection scene reads it: its name in pistaNomes and its fields
	/// under the name plus "_trackInfo". A best lap of 99 lets any real lap count as a record. That
	/// record must be saved back and shown, pay no coins, and hide Next.
	/// </summary>
	[Fact]
	public void CustomTrackRaceKeepsItsBestLapWithoutCoins()
	{
		CustomTrackInfo own = new CustomTrackInfo();
		own.TrackName = "Minha";
		own.TrackDesign = "1,2,3";
		own.IsPlayer = own.IsClosed = true;
		own.BestLap = 99f;
		PlayerPrefsX.SetStringArray("pistaNomes", new[] { "Minha" });
		PlayerPrefsX.SetStringArray("Minha_trackInfo", own.ToStringArray());
		Load("TrackselectionPlayer");
		EngineHost.Frame();
		Send("PlayerTrackLoad", "run");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "PistaPlayer"));
		RaceToPodium();

		CustomTrackInfo saved = new CustomTrackInfo(PlayerPrefsX.GetStringArray("Minha_trackInfo"));
		Assert.True(saved.BestLap > 0f && saved.BestLap < 99f);
		Assert.Equal(Hud.PlayerStatus.BestLapTime, saved.BestLap, 3);
		Assert.True(Hud.record.active);
		Assert.Equal(0u, MainScript.getGrana());
		Assert.False(Hud.next.active);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>A custom track's design: a straight, two right turns, a straight, two right turns, the closing piece.</summary>
	static readonly int[] DESIGN = { 7, 3, 3, 7, 3, 3, 10 };

	[Fact]
	public void CustomTrackRaceDrivesTheDesignsPieces()
	{
		PistaPlayerEd.pistaPlayerVec = DESIGN;
		Load("PistaPlayer");
		Assert.True(RunUntil(() => Inst.Started));
		EngineHost.Touch(300);
		WayFolow guia = Hud.Playercar.GetComponent<WayFolow>();
		HashSet<Transform> pecas = new HashSet<Transform>();
		float maxX = 0f;
		// Each frame records the piece holding the waypoint being followed (the waypoint's
		// grandparent) and the largest x reached, until three laps are done.
		Assert.True(RunUntil(() => {
			pecas.Add(guia.WayPoint.transform.parent.parent);
			maxX = Math.Max(maxX, guia.transform.position.x);
			return Hud.Playercar.voltas == 3;
		}));
		// Every piece but the closing one, which has no waypoints; the far side of the turns is at x 20.
		Assert.Equal(6, pecas.Count);
		Assert.All(pecas, p => Assert.StartsWith("peca", p.name));
		Assert.InRange(maxX, 16f, 24f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WheelAndSmallComponentsOnACar()
	{
		Load("Pista00");
		acelera car = Hud.Playercar;
		// The expected names show wheel index 6 loading the roda7 model; CriarRodas(0) further
		// down loads roda1 in the same way.
		car.pneuR = 6;
		RodaChoose roda = new GameObject("Roda").AddComponent<RodaChoose>();
		roda.acelerae = car;
		Alinhamentoderoda aro = new GameObject("Aro").AddComponent<Alinhamentoderoda>();
		aro.CorrespondingCollider = car.ColiderRodas[2];
		aro.Malha = new GameObject("Malha");
		Rotaciona gira = new GameObject("Gira").AddComponent<Rotaciona>();
		gira.velocidade = new Vector3(0f, 1f, 0f);
		SetStartPos poe = new GameObject("Poe").AddComponent<SetStartPos>();
		poe.startPos = new Vector3(5f, 2f, 1f);
		poe.isGlobal = true;
		new GameObject("Some").AddComponent<TimeDestroy>().TimeToDestroy = 1f;
		EngineHost.Run(0.3f);

		Assert.Equal("roda7(Clone)", roda.transform.GetChild(0).name);
		Vector3 wheel = car.ColiderRodas[2].transform.position;
		// The rim mesh must sit at height 0.8 and follow the z of the wheel collider it is bound
		// to.
		Assert.Equal(0.8f, aro.Malha.transform.position.y, 3);
		Assert.Equal(wheel.z, aro.Malha.transform.position.z, 3);
		Assert.Equal(90f, gira.transform.eulerAngles.y, 1);
		Assert.Equal(new Vector3(5f, 2f, 1f), poe.transform.position);
		// SetStartPos must have placed its object and then disabled itself.
		Assert.False(poe.enabled);
		Assert.Null(GameObject.Find("Some"));
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Lifts or drops the car, then calls acelera's private FixedUpdate the given number of times,
	/// so each step is exactly one call regardless of frames.
	/// </summary>
	static void Step(acelera car, float lift, int steps)
	{
		car.transform.position += new Vector3(0f, lift, 0f);
		for (int i = 0; i < steps; i++)
			typeof(acelera).GetMethod("FixedUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(car, null);
	}

	[Fact]
	public void CarsKeepPowerOverHopsAreRecoveredAfterAFallAndRankByTime()
	{
		Load("Pista00");
		Assert.True(RunUntil(() => Inst.Started));
		acelera car = Hud.Playercar;
		// two hops of six steps each, with a landing between them, keep the power
		Step(car, 5f, 6);
		Step(car, -5f, 1);
		Step(car, 5f, 6);
		Assert.True(car.energized);
		// eleven steps in the air take it; a fall far below the last grounded place recovers it
		Step(car, 0f, 5);
		Assert.False(car.energized);
		Step(car, -60f, 1);
		Assert.True(car.thiswayfolow.recovery);

		// Finished cars rank by lower tempototal: at 50 against 48 the slower car compares as 1,
		// the faster as -1, and a car against itself as 0.
		acelera slow = Inst.ingamecars[0].GetComponent<acelera>(), fast = Inst.ingamecars[1].GetComponent<acelera>();
		slow.finished = fast.finished = true;
		slow.tempototal = 50f;
		fast.tempototal = 48f;
		Assert.Equal(new[] { 1, -1, 0 }, new[] { slow.CompareTo(fast), fast.CompareTo(slow), slow.CompareTo(slow) });
		// Two finished timers with identical fields compare as equal.
		Assert.Equal(0, Timer(true, 50, 5, 80, 0).CompareTo(Timer(true, 50, 5, 80, 0)));

		// the other car script: its own kind ranks by time, and its wheels are built
		acelera_newcar a = new GameObject("A").AddComponent<acelera_newcar>(), b = new GameObject("B").AddComponent<acelera_newcar>();
		a.finished = b.finished = true;
		a.tempototal = 50f;
		b.tempototal = 48f;
		Assert.Equal(new[] { 1, -1, 0 }, new[] { a.CompareTo(b), b.CompareTo(a), a.CompareTo(a) });
		a.ColiderRodas = car.ColiderRodas;
		a.CriarRodas(0);
		Assert.All(a.Rodas, r => Assert.Equal("roda1(Clone)", r.name));
	}

	/// <summary>
	/// Builds a timer with the given fields. It is disabled, so no Update of its own changes them
	/// during the test.
	/// </summary>
	static OficialTimer Timer(bool finish, float total, int lap, int ways, float distancia)
	{
		OficialTimer t = new GameObject("T").AddComponent<OficialTimer>();
		t.enabled = false;
		t.finish = finish;
		t.TotalTime = total;
		t.Lap = lap;
		t.WaysPassed = ways;
		t.distancia = distancia;
		return t;
	}

	/// <summary>
	/// The player's timer is not yet finished but has lap 5, and PositionControl alone must end the
	/// race. It sorts fourth, third, player, second into player, second, third, fourth and marks
	/// all four finished. The times are rewritten so each car ends one second after the one ahead:
	/// second 48 becomes 51, third stays 52, fourth 30 becomes 53.
	/// </summary>
	[Fact]
	public void PlayerFinishEndsTheRaceWithRisingTimes()
	{
		OficialTimer player = Timer(false, 50, 5, 80, 0), second = Timer(false, 48, 4, 70, 3);
		OficialTimer third = Timer(false, 52, 4, 60, 1), fourth = Timer(false, 30, 3, 40, 1);
		GameObject control = new GameObject("Control");
		Instanciador inst = control.AddComponent<Instanciador>();
		// The Instanciador is disabled, so only PositionControl acts on the fields set here.
		inst.enabled = false;
		inst.OficialT = new[] { fourth, third, player, second };
		inst.player = player;
		control.AddComponent<PositionControl>();
		EngineHost.Run(0.1f);

		Assert.True(inst.Finished);
		Assert.Equal(new[] { player, second, third, fourth }, inst.OficialT);
		Assert.Equal(new[] { 50f, 51f, 52f, 53f }, inst.OficialT.Select(t => t.TotalTime));
		Assert.Equal(new[] { 1, 2, 3, 4 }, inst.OficialT.Select(t => t.position));
		Assert.All(inst.OficialT, t => Assert.True(t.finish));
	}

	/// <summary>The podium of that scene for a player placed and timed so (ranking held off).</summary>
	static HUDController Finish(string scene, int position, float bestLap)
	{
		Load(scene);
		Time.timeScale = 0.5f;
		HUDController hud = Hud;
		hud.PlayerStatus.position = position;
		hud.PlayerStatus.BestLapTime = bestLap;
		hud.cam.cameran = 3;
		EngineHost.Frame();
		return hud;
	}

	/// <summary>
	/// First case: first place on Pista19 at difficulty 2, paying 250 for the record besides the
	/// placing coins. Second case: second place on Pista13, where first place and a 2 s best are
	/// already saved. It pays nothing, shows no record or total, and keeps the stored place 1.
	/// Third case: third place on a custom track at difficulty 0. It pays 100 and saves the 3 s lap
	/// under "trackInfo_" plus the TrackID.
	/// </summary>
	[Fact]
	public void PodiumPaysRecordsAndPlacesByTheirRules()
	{
		MainScript.dificuldade = 2;
		HUDController hud = Finish("Pista19", 1, 3f);
		Assert.Equal("250", hud.moedasGanhasRecord.Text);
		Assert.Equal(MainScript.CoinsEarned(1, 2).ToString(), hud.moedasGanhasPosicao.Text);
		Assert.False(hud.next.active);

		MainScript.setGrana(0);
		MainScript.Colocacoes[13] = 1;
		MainScript.MelhoresTempos[13] = 2f;
		hud = Finish("Pista13", 2, 3f);
		Assert.Equal(0u, MainScript.getGrana());
		Assert.False(hud.record.active);
		Assert.False(hud.moedasGanhasTotal.transform.parent.gameObject.active);
		Assert.False(hud.next.active);
		Assert.Equal(1, MainScript.Colocacoes[13]);

		MainScript.dificuldade = 0;
		MainScript.isCustomTrack = true;
		PistaPlayerEd.customTrackInfo = new CustomTrackInfo();
		PistaPlayerEd.customTrackInfo.TrackID = 7;
		PistaPlayerEd.pistaPlayerVec = DESIGN;
		Finish("PistaPlayer", 3, 3f);
		Assert.Equal(100u, MainScript.getGrana());
		Assert.Equal(3f, new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_7")).BestLap);
		// Put back because other test classes do not reset this static.
		MainScript.isCustomTrack = false;
	}
}
