/*
 * Tests the ghost race end to end and its recording. The long test plays two races on Pista05 from
 * the menu, then one more with the engine offline. The first race uploads a run, the second
 * replays it as a ghost and pays a bonus, and the offline race has no ghost. The short test drives
 * RecordGameplay directly to check that a paused stretch is left out and that events survive a
 * round trip through text and GhostTrackInfo.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The ghost race (record, upload, download, replay) and its rules.</summary>
public class GhostTests : GameTest
{
	/// <summary>
	/// Each use searches again, because a scene load replaces the objects a cached reference would
	/// hold.
	/// </summary>
	static Instanciador Inst => GameObject.Find("Instanciador").GetComponent<Instanciador>();
	static HUDController Hud => GameObject.Find("HUD").GetComponent<HUDController>();

	/// <summary>Loads the track through Loading (ghost step included) and waits for the start.</summary>
	static void ToStart(string track)
	{
		LoadingManager.nextLevel = track;
		Load("Loading");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == track));
		Assert.True(RunUntil(() => Inst.Started));
	}

	[Fact]
	public void SecondGhostRaceReplaysTheFirstAndPaysForBeatingIt()
	{
		// Fresh arrays and flags, so no progress from an earlier test changes what the race pays.
		MainScript.Equipamentos = new int[50];
		MainScript.Colocacoes = new int[30];
		MainScript.MelhoresTempos = new float[30];
		MainScript.isQuickPlay = MainScript.isCustomTrack = false;
		MainScript.IsFirstTimeOnGhostMode = 0;
		// Cleared in memory and in PlayerPrefs, so both read the same.
		PlayerPrefs.SetInt("IsFirstTimeOnGhostMode", 0);
		MainScript.PlayerName = "Ghosty";
		MainScript.setGrana(0);
		Load("Menu");
		Send("MenuInicial", "GhostMode");
		Assert.True(MainScript.GhostModeEnabled);

		// First race: no ghost yet; a slow run is recorded and uploaded at the finish.
		ToStart("Pista05");
		Assert.False(MainScript.GhostDataLoadedSucessful);
		Assert.Null(Inst.ghostCar);
		// A light hold (150) makes this run slow, so the second run at 400 can beat it.
		EngineHost.Touch(150);
		Assert.True(RunUntil(() => Inst.Finished));
		// One more frame lets the finish handlers run before the recording and time are read.
		EngineHost.Frame();
		// Kept to check later that the ghost follows this path.
		List<RecordGameplay.GameplayEvent> run = Hud.recordGameplay.Events;
		float firstTime = Hud.PlayerStatus.TotalTime;
		EngineHost.Release();
		Assert.Contains(EngineHost.Requests, r => r.EndsWith("/games/htr/ghost_upload.php"));

		// Second race, the same track again: the ghost comes back.
		Send("HUD", "Restart");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Pista05"));
		EngineHost.Frame();
		Assert.True(MainScript.GhostDataLoadedSucessful);
		GameObject ghost = Inst.ghostCar;
		Assert.Equal("Ghosty", ghost.GetComponent<GhostMode>().nameLbl.GetComponent<SpriteText>().Text);
		Vector3 grid = ghost.transform.position;
		Assert.True(RunUntil(() => Inst.Started));
		EngineHost.Touch(400);
		EngineHost.Run(3);
		Assert.NotEqual(grid, ghost.transform.position);
		// On the recorded path: between two neighbouring recorded positions.
		Vector3 at = ghost.transform.position;
		// Zip pairs each event with the next one. A point on segment AB has dist(A,P)+dist(P,B)
		// equal to |AB|. For A=(0,0,0), B=(10,0,0) and P=(4,0,0) that gives 4+6=10, which is under
		// 10.1, while P=(4,3,0) gives about 5+6.7=11.7 and fails.
		Assert.Contains(run.Zip(run.Skip(1)), p => Vector3.Distance(p.First.position, at) + Vector3.Distance(at, p.Second.position) < Vector3.Distance(p.First.position, p.Second.position) + 0.1f);

		Send("HUD", "Pause");
		Vector3 paused = ghost.transform.position;
		Time.timeScale = 6;	// even with time running, the paused ghost stays
		EngineHost.Run(1);
		Assert.Equal(paused, ghost.transform.position);
		Send("HUD", "UnPause");
		EngineHost.Run(1);
		Assert.NotEqual(paused, ghost.transform.position);

		// A best lap and a first place already stored: only the ghost bonus is earned, and shown
		MainScript.MelhoresTempos[5] = 1f;
		MainScript.Colocacoes[5] = 1;
		// Read after the stored bests are set, so the check below sees exactly the 500 ghost
		// bonus.
		uint coins = MainScript.getGrana();
		Assert.True(RunUntil(() => Inst.Finished));
		EngineHost.Frame();
		// Compared with == so a destroyed ghost counts as null, which a plain reference check
		// would miss.
		Assert.True(ghost == null);
		Assert.True(Hud.PlayerStatus.TotalTime < firstTime);
		Assert.Equal("TELA PODIUM", Panel("UIPanelManager"));
		Assert.True(Hud.ghostMoedasPanelInfo.activeInHierarchy);
		Assert.Equal("500", Hud.ghostMoedasGanhasMelhorTempo.Text);
		Assert.True(Hud.ghostMoedasGanhasTotal.gameObject.activeInHierarchy);
		Assert.Equal(coins + 500, MainScript.getGrana());
		Assert.Empty(EngineHost.Errors);

		// Without a server answer the race runs without a ghost.
		EngineHost.Online = false;
		LoadingManager.nextLevel = "Pista05";
		Load("Loading");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Pista05"));
		EngineHost.Frame();
		Assert.False(MainScript.GhostDataLoadedSucessful);
		Assert.Null(Inst.ghostCar);
	}

	[Fact]
	public void PausedStretchIsNotRecordedAndEventsSurviveRawData()
	{
		RecordGameplay rec = new GameObject("rec").AddComponent<RecordGameplay>();
		rec.StartRecording(0);
		EngineHost.Run(1);
		rec.AddAction(RecordActions.playerMovement, new Vector3(1.5f, 0, -2.25f), new Vector3(0, 90, 0));
		rec.PauseRecording();
		EngineHost.Run(2);
		// This event comes while paused and is dropped, so only two are kept.
		rec.AddAction(RecordActions.playerMovement, Vector3.zero, Vector3.zero);
		rec.StartRecording();
		EngineHost.Run(1);
		rec.AddAction(RecordActions.playerMovement, new Vector3(10, 0.5f, 3), new Vector3(0, 271.5f, 0));
		List<RecordGameplay.GameplayEvent> events = rec.Events;
		Assert.Equal(2, events.Count);
		// One second of play before the pause and one after, with the two paused seconds not
		// counted, so the second time is twice the first.
		Assert.Equal(2 * events[0].time, events[1].time, 2);

		GhostTrackInfo info = new GhostTrackInfo();
		info.RawData = RecordGameplay.EventsToString(events);
		// RawData goes out through ToStringArray and back through the constructor.
		string back = new GhostTrackInfo(info.ToStringArray()).RawData;
		List<RecordGameplay.GameplayEvent> read = RecordGameplay.EventsFromString(back);
		Assert.Equal(2, read.Count);
		for (int i = 0; i < 2; i++) {
			Assert.Equal(events[i].action, read[i].action);
			// Compared to two decimals and 0.01 units, since the text form may round the values.
			Assert.Equal(events[i].time, read[i].time, 2);
			Assert.True(Vector3.Distance(events[i].position, read[i].position) < 0.01f);
			Assert.True(Vector3.Distance(events[i].eulerAngles, read[i].eulerAngles) < 0.01f);
		}
	}
}
