/*
 * Tests the player's track list and the track editor by driving scenes through EngineHost. Saved
 * tracks are written to PlayerPrefs in the format the list reads, the scene is loaded and run one
 * frame, and then messages are sent to named objects. The tests assert on sprite texts, active
 * flags, static fields that carry data to the next scene, and scene changes. Static state that
 * survives scene loads is reset before use: PlayerTrackLoad's private share-offer counter by
 * reflection, and MainScript.Equipamentos directly. Every test ends by asserting that EngineHost
 * recorded no errors.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The player's tracks (TrackselectionPlayer) and the track editor (Editor).</summary>
public class EditorTests : GameTest
{
	/// <summary>
	/// The old-format conversion test expects the int array 0,3,0,3,0,3,0,3,10 to come back as
	/// exactly this string, and the first test expects this design to build nine pieces.
	/// </summary>
	const string SQUARE = "0,3,0,3,0,3,0,3,10";

	/// <summary>Saves closed tracks as the editor does, oldest first, under the keys PlayerTrackLoad reads.</summary>
	static void SaveTracks(params string[] nameAndDesign)
	{
		// Arguments come in name/design pairs; integer division drops an odd trailing argument, so
		// five arguments save two tracks.
		string[] nomes = new string[nameAndDesign.Length / 2];
		for (int i = 0; i < nomes.Length; i++)
		{
			CustomTrackInfo info = new CustomTrackInfo();
			info.TrackName = nomes[i] = nameAndDesign[2 * i];
			info.TrackDesign = nameAndDesign[2 * i + 1];
			// The first pair gets 30 and the second 31, which is why the first test sees "0:31.00"
			// for SECOND, shown first.
			info.BestLap = 30 + i;
			info.IsPlayer = true;
			info.IsClosed = true;
			PlayerPrefsX.SetStringArray(nomes[i] + "_trackInfo", info.ToStringArray());
		}
		// The name list is written last, in save order; the list screen shows it reversed, newest
		// first.
		PlayerPrefsX.SetStringArray("pistaNomes", nomes);
	}

	static PlayerTrackLoad LoadTracks()
	{
		Load("TrackselectionPlayer");
		// One frame lets the scene set itself up before the component is fetched and its list is
		// asserted on.
		EngineHost.Frame();
		return GameObject.Find("PlayerTrackLoad").GetComponent<PlayerTrackLoad>();
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<SpriteText>().Text;
	}

	static bool Arrow(PlayerTrackLoad load, string name)
	{
		return load.setas.transform.FindChild(name).gameObject.active;
	}

	[Fact]
	public void SavedTracksNewestFirstWithASpinningPreviewAndTheWaysOut()
	{
		SaveTracks("FIRST", "0,2,0,2,0,2,0,2,10", "SECOND", SQUARE);
		PlayerTrackLoad load = LoadTracks();
		// An EMPTY entry always follows the saved tracks; selecting it shows Create instead of
		// Race.
		Assert.Equal(new[] { "SECOND", "FIRST", "EMPTY" }, load.Pistas.Select(p => p.TrackName));
		Assert.Equal("SECOND", Text("Titulo"));
		Assert.Equal("0:31.00", Text("BestTime"));
		Assert.Equal(9, GameObject.Find("Paidetodos").transform.GetChildCount());
		Assert.True(Vector3.Distance(new Vector3(0, 0, 10), GameObject.Find("peca3(Clone)1").transform.position) < 0.01f);
		// The preview spins: its yaw must differ after half a second.
		float yaw = load.centro.eulerAngles.y;
		EngineHost.Run(0.5f);
		Assert.NotEqual(yaw, load.centro.eulerAngles.y);
		Assert.False(Arrow(load, "prev"));

		Send("PlayerTrackLoad", "next");
		Assert.Equal("FIRST", Text("Titulo"));
		Assert.Equal("0:30.00", Text("BestTime"));
		Assert.True(Arrow(load, "prev") && Arrow(load, "next"));
		Send("PlayerTrackLoad", "next");
		Assert.True(load.botaoCreate.active && !load.botaoRace.active && !Arrow(load, "next"));
		Send("PlayerTrackLoad", "prev");
		Send("PlayerTrackLoad", "prev");
		Assert.Equal("SECOND", Text("Titulo"));

		// Run stores the chosen track in static fields and names the next level before the scene
		// changes; 0.2 s of frames completes the switch.
		Send("PlayerTrackLoad", "run");
		Assert.Equal("PistaPlayer", LoadingManager.nextLevel);
		Assert.Equal("SECOND", PistaPlayerEd.customTrackInfo.TrackName);
		Assert.Equal(9, PistaPlayerEd.pistaPlayerVec.Length);
		EngineHost.Run(0.2f);
		Assert.Equal("PistaPlayer", EngineHost.CurrentScene);

		// The list scene is reloaded because Run left it; Edit and Create each need a fresh list.
		LoadTracks();
		Send("PlayerTrackLoad", "Edit");
		Assert.Equal("SECOND", TrackEditor.Pistanome);
		Assert.Equal("TrackselectionPlayer", TrackEditor.GoBackScene);
		LoadTracks();
		Send("PlayerTrackLoad", "Create");
		Assert.Null(TrackEditor.Pistanome);
		Assert.Equal("Editor", LoadingManager.nextLevel);
		EngineHost.Run(0.2f);
		Assert.Equal("Editor", EngineHost.CurrentScene);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShareOffersTheContestTwiceThenSavesUpdatesAndShowsDetails()
	{
		// The counter is private and static, so it persists across tests and scene loads;
		// resetting it to 0 makes the contest offer appear again.
		typeof(PlayerTrackLoad).GetField("numberTimesShowMessage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		SaveTracks("MINE", SQUARE);
		PlayerTrackLoad load = LoadTracks();

		// Accepted offline: rules pages, an e-mail, and the sign-up fails
		EngineHost.Online = false;
		Send("PlayerTrackLoad", "Share");
		Assert.Equal("MESSAGE_SHARE_TRACK_CONTEST", Panel("PanelManager"));
		Send("PlayerTrackLoad", "ShowRulesShareTrackPromotion");
		Assert.Equal("1/4", Text("LblNumberPages"));
		// Three NextPage moves go from page 1/4 to the last page, 4/4.
		for (int i = 0; i < 3; i++)
			Send("PlayerTrackLoad", "NextPage");
		Assert.Equal("4/4", Text("LblNumberPages"));
		// A malformed address is rejected on the spot, before any request is made.
		load.txtEmail.Text = "not an e-mail";
		Send("PlayerTrackLoad", "ShareTrackContestRules");
		Assert.Equal("INVALID EMAIL\nPLEASE TRY AGAIN!", Text("MessageRequest"));
		load.txtEmail.Text = "ana@example.com";
		Send("PlayerTrackLoad", "ShareTrackContestRules");
		Assert.True(RunUntil(() => Text("MessageRequest").StartsWith("AN ERROR OCCURRED")));
		EngineHost.Online = true;

		// Then declined: the track is shared once (SAVE), no e-mail kept
		Send("PlayerTrackLoad", "Share");
		Send("PlayerTrackLoad", "DontWantParticipateShareTrackPromotion");
		Assert.True(RunUntil(() => Text("MessageRequest") == "CONGRATULATIONS! YOUR TRACK IS NOW SHARED!"));
		EngineHost.Run(0.5f);
		Assert.Single(EngineHost.Requests, r => r.EndsWith("/share_track.php"));
		Assert.False(PlayerPrefs.HasKey(MainScript.KEY_PLAYER_EMAIL));
		CustomTrackInfo saved = new CustomTrackInfo(PlayerPrefsX.GetStringArray("MINE_trackInfo"));
		Assert.True(saved.IsShared && saved.TrackID > 0);
		Assert.Equal(1, saved.TrackVersion);

		// Changed since (shared flag off, id kept): no third offer, UPDATE
		saved.IsShared = false;
		PlayerPrefsX.SetStringArray("MINE_trackInfo", saved.ToStringArray());
		LoadTracks();
		Send("PlayerTrackLoad", "Share");
		Assert.True(RunUntil(() => Text("MessageRequest") == "CONGRATULATIONS! YOUR TRACK IS NOW SHARED!"));
		Assert.Equal(2, new CustomTrackInfo(PlayerPrefsX.GetStringArray("MINE_trackInfo")).TrackVersion);

		// A new start offers it again: accepted online, the e-mail is kept and the track updated
		typeof(PlayerTrackLoad).GetField("numberTimesShowMessage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		// Writes the unshared copy back, so Share runs the upload again instead of opening the
		// track's details.
		PlayerPrefsX.SetStringArray("MINE_trackInfo", saved.ToStringArray());
		load = LoadTracks();
		Send("PlayerTrackLoad", "Share");
		Send("PlayerTrackLoad", "ShowRulesShareTrackPromotion");
		load.txtEmail.Text = "ana@example.com";
		Send("PlayerTrackLoad", "ShareTrackContestRules");
		// The promotion-warning key turning to 1 marks the end of the accepted sign-up.
		Assert.True(RunUntil(() => PlayerPrefs.GetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION) == 1));
		Assert.Equal("ana@example.com", PlayerPrefs.GetString(MainScript.KEY_PLAYER_EMAIL));
		CustomTrackInfo updated = new CustomTrackInfo(PlayerPrefsX.GetStringArray("MINE_trackInfo"));
		Assert.Equal(saved.TrackID, updated.TrackID);
		Assert.Equal(3, updated.TrackVersion);

		// Shared: Share opens its details
		Send("PlayerTrackLoad", "Share");
		// Sharing an already shared track opens its details in the downloaded-tracks scene, under
		// the same id.
		Assert.True(PistasPlayers.DetailsPista);
		Assert.Equal(saved.TrackID, DownloadedTrackLoad.PistaAtualID);
		Assert.Equal("SelectionPistasPlayers", LoadingManager.nextLevel);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OldSaveIsConvertedAndOpenTracksAreLeftOut()
	{
		// Three save formats: OLD and OLDOPEN use the old int-array keys, and OPEN uses the new
		// info, with IsClosed left unset.
		PlayerPrefsX.SetStringArray("pistaNomes", new[] { "OLD", "OLDOPEN", "OPEN" });
		PlayerPrefsX.SetIntArray("OLD_track", new[] { 0, 3, 0, 3, 0, 3, 0, 3, 10 });
		PlayerPrefs.SetFloat("OLD_record", 35.5f);
		PlayerPrefsX.SetIntArray("OLDOPEN_track", new[] { 0, 1 });
		CustomTrackInfo open = new CustomTrackInfo();
		open.TrackName = "OPEN";
		open.TrackDesign = "0,3";
		PlayerPrefsX.SetStringArray("OPEN_trackInfo", open.ToStringArray());

		PlayerTrackLoad load = LoadTracks();
		Assert.Equal(new[] { "OLD", "EMPTY" }, load.Pistas.Select(p => p.TrackName));
		// Conversion deletes the old keys, including those of the open track, which is converted
		// but left off the list.
		Assert.False(PlayerPrefs.HasKey("OLD_track") || PlayerPrefs.HasKey("OLD_record") || PlayerPrefs.HasKey("OLDOPEN_track"));
		CustomTrackInfo old = new CustomTrackInfo(PlayerPrefsX.GetStringArray("OLD_trackInfo"));
		Assert.Equal(SQUARE, old.TrackDesign);
		Assert.Equal(35.5f, old.BestLap);
		Assert.True(old.IsClosed && old.IsPlayer);
		Assert.False(new CustomTrackInfo(PlayerPrefsX.GetStringArray("OLDOPEN_trackInfo")).IsClosed);
		// The lap time is shown as m:ss.ff, so 35.5 s reads "0:35.50".
		Assert.Equal("0:35.50", Text("BestTime"));

		// as the records screen (no coins) with no closed track: an empty list, and the screen set up
		PlayerPrefsX.SetStringArray("pistaNomes", new[] { "OPEN" });
		// The scene is loaded without a frame so the coins can be removed before setup runs.
		EngineHost.LoadScene("TrackselectionPlayer");
		load = GameObject.Find("PlayerTrackLoad").GetComponent<PlayerTrackLoad>();
		load.moedas = new GameObject[0];
		EngineHost.Run(0.2f);
		Assert.Empty(load.Pistas);
		Assert.False(Arrow(load, "next"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TestDriveRunsThePlayersCarAndEndTestRestoresTheEditor()
	{
		MainScript.Equipamentos = new int[50];
		MainScript.Equipamentos[0] = 8;	// an F1 car, with its own shadow
		Load("Editor");
		TestaTrack testa = GameObject.Find("TestaTrack").GetComponent<TestaTrack>();
		Send("TestaTrack", "StartTest");
		// The follow camera targets the spawned player car, whose name ends in "(Clone)player".
		GameObject car = testa.camscript.target;
		Assert.EndsWith("(Clone)player", car.name);
		Assert.Contains(testa.Waypoints, w => w.transform.position.x == car.transform.position.x);
		Assert.Equal("TEST", Panel("PanelManager"));
		// 256 is the mask of layer 8 alone; -1 at EndTest means every layer.
		Assert.Equal(256, testa.mainCam.cullingMask);
		Assert.True(testa.testTrackCam.gameObject.active && !testa.editorScript.enabled);
		Vector3 start = car.transform.position;
		// A touch held at x = 400 for one second must move the car more than one unit.
		EngineHost.Touch(400);
		EngineHost.Run(1);
		Assert.True(Vector3.Distance(start, car.transform.position) > 1);
		Assert.True(GameObject.Find("Sombra_F1(Clone)") != null);

		Send("TestaTrack", "EndTest");
		// Both comparisons rely on destroyed objects comparing equal to null, so EndTest must
		// destroy the car and its shadow.
		Assert.True(car == null && GameObject.Find("Sombra_F1(Clone)") == null);
		Assert.Equal("EDITOR", Panel("PanelManager"));
		Assert.Equal(-1, testa.mainCam.cullingMask);
		Assert.True(!testa.testTrackCam.gameObject.active && testa.editorScript.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CoverFollowsTheScreenRatioAndArrowsThePage()
	{
		// The finally block restores 800x480 even if an assertion fails, so later tests see the
		// default screen.
		try
		{
			EngineHost.ScreenWidth = 1024;
			EngineHost.ScreenHeight = 768;
			Load("Editor");
			// The cover's x follows the aspect ratio: 4:3 gives -18 and 16:9 gives -22.
			Assert.Equal(-18f, GameObject.Find("Tampa").transform.localPosition.x);
			EngineHost.ScreenWidth = 1280;
			EngineHost.ScreenHeight = 720;
			Load("Editor");
			Assert.Equal(-22f, GameObject.Find("Tampa").transform.localPosition.x);
		}
		finally
		{
			EngineHost.ScreenWidth = 800;
			EngineHost.ScreenHeight = 480;
		}
		// The arrows are checked in the 1280x720 editor loaded last; the size reset does not
		// reload it.
		SetasSelecao setas = GameObject.Find("SetasSelecao").GetComponent<SetasSelecao>();
		Assert.True(setas.arrowNext.active && !setas.arrowPrev.active);
		// Next1 and Next2 move to the last page, which hides Next; Prev3 and Prev2 return to the
		// first page, which hides Prev.
		Send("Next1", "OnPress");
		Assert.True(setas.arrowNext.active && setas.arrowPrev.active);
		Send("Next2", "OnPress");
		Assert.True(!setas.arrowNext.active && setas.arrowPrev.active);
		Send("Prev3", "OnPress");
		Send("Prev2", "OnPress");
		Assert.True(setas.arrowNext.active && !setas.arrowPrev.active);
		Assert.Empty(EngineHost.Errors);
	}
}
