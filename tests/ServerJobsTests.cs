using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using S = ServerManager.SMStates;

/// <summary>The start screen's offers, the contest and track updates, redeem codes, banners,
/// statistics and push notifications against the server stand-in; the parsers; ServerManager.</summary>
public class ServerJobsTests : GameTest
{
	/// <summary>
	/// Reads the displayed text of the SpriteText on the object with this name.
	/// </summary>
	static string Text(string name) => GameObject.Find(name).GetComponent<SpriteText>().Text;

	/// <summary>
	/// Counts exact matches in the server's statistics log; tests read the count before acting and
	/// wait for it to rise by one, since entries from earlier tests may already be there.
	/// </summary>
	static int Logged(string item) => GameServerHost.Statistics.Count(s => s == item);

	[Fact]
	public void StartScreenShowsOffersThenGoesOnToMenu()
	{
		// Zero coins and novidades equal to the current VERSION are the saved state under which
		// the featured offer is expected to show first.
		PlayerPrefs.SetInt("grana", 0);
		PlayerPrefs.SetInt("novidades", int.Parse(MainScript.VERSION));
		Load("PreMenu");
		Assert.True(RunUntil(() => Panel("PanelManager") == "FEATURED OFFER"));
		Assert.Equal("SPECIAL CAR AT A SPECIAL PRICE!", Text("OfferDesc"));
		// The offer panel fills the speed bar from the offered car's data; 0.85 is the expected
		// value.
		Assert.Equal(0.85f, GameObject.Find("SpeedBar").GetComponent<UISlider>().Value);
		Transform spot = GameObject.Find("CarroAmostra").transform;
		// The display car's heading is recorded so half a second of frames can be shown to change
		// it.
		float turned = spot.eulerAngles.y;
		EngineHost.Run(0.5f); // the car spins
		Assert.NotEqual(turned, spot.eulerAngles.y);

		// Dismissing the car offer moves on to the coins offer rather than leaving the start
		// screen; Escape then leaves for Menu.
		Send("PreMenu", "DismissFeaturedOffer");
		Assert.Equal("COINS OFFER", Panel("PanelManager"));
		EngineHost.PressKey(KeyCode.Escape);
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Menu"));
		Assert.Empty(EngineHost.Errors);

		// the dismissed car stays away next time; with the coins dismissed too nothing is left
		Load("PreMenu");
		Assert.True(RunUntil(() => Panel("PanelManager") == "COINS OFFER"));
		// The coins offer is dismissed through the same DismissFeaturedOffer message, and the
		// start screen goes on to Menu.
		Send("PreMenu", "DismissFeaturedOffer");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Menu"));

		// offline, or a failed request
		PlayerPrefs.DeleteKey("dismissFeaturedOffer");
		// The saved dismissal is cleared so an offer could show again; with no network the start
		// screen must still reach Menu.
		EngineHost.Online = false;
		Load("PreMenu");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "Menu"));
		EngineHost.Online = true;
		string server = WWW.ServerOverride;
		// Loopback port 1 normally has nothing listening, so the request fails, and the start
		// screen must still reach Menu; the server setting is restored even if the assertion
		// throws.
		WWW.ServerOverride = "http://127.0.0.1:1";
		try { Load("PreMenu"); Assert.True(RunUntil(() => EngineHost.CurrentScene == "Menu")); }
		finally { WWW.ServerOverride = server; }
	}

	[Fact]
	public void ContestSignUpThenTrackUpdateApplied()
	{
		// with no contest running in the server's data, none is offered
		string contest = Path.Combine(AppContext.BaseDirectory, "data", "contest.json");
		// The server's contest file is swapped for one with running false and restored in finally,
		// so the later checks see the real contest data.
		string running = File.ReadAllText(contest);
		File.WriteAllText(contest, "{ \"running\": false }");
		try
		{
			Load("Menu");
			// With the wait bounded to 2, RunUntil returning false shows the contest panel never
			// appeared.
			Assert.False(RunUntil(() => Panel("PanelManager") == "MESSAGE_SHARE_TRACK_CONTEST", 2));
		}
		finally { File.WriteAllText(contest, running); }

		Load("Menu");
		MenuInicial menu = GameObject.Find("MenuInicial").GetComponent<MenuInicial>();
		Assert.True(RunUntil(() => Panel("PanelManager") == "MESSAGE_SHARE_TRACK_CONTEST"));
		Send("MenuInicial", "ShowRulesShareTrackPromotion");
		// Three NextPage presses from page 1 reach the last rule page, 1 + 3 = 4, shown as 4/4.
		for (int i = 0; i < 3; i++) Send("MenuInicial", "NextPage");
		Assert.Equal("4/4", menu.lblNumberPages.Text);
		// The rule text is checked only after one more frame, unlike the page label.
		EngineHost.Frame();
		Assert.EndsWith("We wish the best of luck to everyone!", menu.messageRules.Text);

		// An address without an at sign is rejected at once, with no frames run;
		// MessageRequestDefaultPanel resets the panel before the second try.
		menu.txtEmail.Text = "not-an-email";
		Send("MenuInicial", "ShareTrackContestRules");
		Assert.Equal("INVALID EMAIL\nPLEASE TRY AGAIN!", menu.messageRequest.Text);
		Send("MenuInicial", "MessageRequestDefaultPanel");
		menu.txtEmail.Text = "joe@example.com";
		Send("MenuInicial", "ShareTrackContestRules");
		// A valid address waits for the server reply and is then saved under KEY_PLAYER_EMAIL.
		Assert.True(RunUntil(() => menu.messageRequest.Text.StartsWith("CONGRATULATIONS")));
		Assert.Equal("joe@example.com", PlayerPrefs.GetString(MainScript.KEY_PLAYER_EMAIL));

		// a downloaded track at version 1 whose version 2 is on the server
		int id = GameServerHost.AddSharedTrack("Oval", "bob", "1,2,3", 2);
		CustomTrackInfo mine = new CustomTrackInfo { TrackName = "Oval", TrackDesign = "1,2", TrackID = id, TrackVersion = 1 };
		// The downloaded list stores track ids as strings, and each track's record lives under
		// trackInfo_ plus its id.
		PlayerPrefsX.SetStringArray("pistaNomes_downloaded", new[] { id.ToString() });
		PlayerPrefsX.SetStringArray("trackInfo_" + id, mine.ToStringArray());
		Load("Menu");
		menu = GameObject.Find("MenuInicial").GetComponent<MenuInicial>();
		Assert.True(RunUntil(() => menu.updateNumberLabel.Text == "1"));
		Assert.Equal("MENU", Panel("PanelManager"));
		// After applying, the saved record carries the server's version and design, no _tmp key is
		// left and the update button is hidden.
		Send("MenuInicial", "UpdatingCommunityTracks");
		CustomTrackInfo updated = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_" + id));
		Assert.Equal(2, updated.TrackVersion);
		Assert.Equal("1,2,3", updated.TrackDesign);
		Assert.False(PlayerPrefs.HasKey("trackInfo_" + id + "_tmp"));
		Assert.False(menu.updateNumberBtn.active);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RedeemHeldOpensAndARegisteredCodePaysOnce()
	{
		// This key is set before the load so the panel is still MENU for the checks below.
		PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 2);
		Load("Menu");
		RedeemCode redeem = GameObject.Find("RedeemCode").GetComponent<RedeemCode>();
		// The redeem button is forced into the held ACTIVE state; the pane opens only after a long
		// enough hold: still MENU at 4.8 s, REDEEM by 5.1 s.
		redeem.redeemBtn.controlState = UIButton.CONTROL_STATE.ACTIVE;
		Send("RedeemCode", "ToRedeemPane");
		EngineHost.Run(4.8f);
		Assert.Equal("MENU", Panel("PanelManager"));
		EngineHost.Run(0.3f);
		Assert.Equal("REDEEM", Panel("PanelManager"));

		// A bad email fails before the code is sent; with a valid email the made-up code reaches
		// the server and comes back invalid.
		redeem.emailField.Text = "nobody";
		redeem.redeemField.Text = "NOPE";
		Send("RedeemCode", "SendRedeem");
		Assert.Equal("INVALID EMAIL\nPLEASE TRY AGAIN!", redeem.responseMsg.Text);
		redeem.emailField.Text = "joe@example.com";
		Send("RedeemCode", "SendRedeem");
		Assert.True(RunUntil(() => redeem.responseMsg.Text.EndsWith("INVALID REDEEM CODE")));

		// A fresh GUID makes the code unique, so no other test can have redeemed it.
		string code = "C" + Guid.NewGuid().ToString("N");
		GameServerHost.RegisterRedeemCode(code, 30000);
		redeem.redeemField.Text = code;
		// Coins and the statistic count are read first so the checks measure only this payment,
		// both in memory and saved under grana.
		uint before = MainScript.getGrana();
		int logged = Logged("REDEEM_30000");
		Send("RedeemCode", "SendRedeem");
		Assert.True(RunUntil(() => redeem.responseMsg.Text.StartsWith("CONGRATULATIONS")));
		Assert.Equal(before + 30000, MainScript.getGrana());
		Assert.Equal((int)(before + 30000), PlayerPrefs.GetInt("grana"));
		Assert.True(RunUntil(() => Logged("REDEEM_30000") == logged + 1));

		// The same code sent again is refused as already used and the balance stays unchanged, so
		// a code pays once.
		Send("RedeemCode", "SendRedeem");
		Assert.True(RunUntil(() => redeem.responseMsg.Text.EndsWith("ALREADY USED")));
		Assert.Equal(before + 30000, MainScript.getGrana());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BannersRotateOpenTheirLinkAndTheFeaturedOneShows()
	{
		PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 2);
		Load("Menu");
		// The banner strip is found by its clone name, as created in the menu scene.
		GalbeLorBanner banner = GameObject.Find("FeaturedBanner(Clone)").GetComponent<GalbeLorBanner>();
		// pace the frames until every image is in, well before the 15 s go by
		FieldInfo list = typeof(GalbeLorBanner).GetField("_bannersFromServer", BindingFlags.NonPublic | BindingFlags.Instance);
		// Reads the private _bannersFromServer ArrayList by reflection and waits until every
		// BannerInfo has its image; the first banner must then be among the drawn GUI buttons.
		Assert.True(RunUntil(() => { Thread.Sleep(20); return list.GetValue(banner) is ArrayList l && l.Cast<BannerInfo>().All(b => b.image != null); }));
		Assert.Contains(GUI.LastButtons, b => b.Contains("banner1.png"));

		int logged = Logged("Click_Banner Banner 1");
		// A click at (10, 10) lands on the first banner, which opens its link and later logs
		// Click_Banner with its name.
		EngineHost.Click(10, 10);
		EngineHost.Frame();
		Assert.Contains("OpenURL http://www.games-portal.example/games/banner/link1.html", EngineHost.Requests);

		// The featured panel opens once real time since start reaches 15 s; opening the banner
		// sends its own link and closes the panel.
		Assert.True(RunUntil(() => banner.featuredBannerPanel.gameObject.active));
		Assert.True(Time.realtimeSinceStartup >= 15);
		Assert.Contains("featured1.png", banner.featuredBannerMeshRenderer.material.mainTexture.name);
		Send("FeaturedBanner(Clone)", "OpenFeaturedBanner");
		Assert.Contains("OpenURL http://www.games-portal.example/games/banner/featured1.html", EngineHost.Requests);
		Assert.False(banner.featuredBannerPanel.gameObject.active);
		// the strip goes on to banner 2, and shows nothing off the MENU panel
		Assert.True(RunUntil(() => GUI.LastButtons.Any(b => b.Contains("banner2.png"))));
		// Switching to the options panel leaves no banner buttons drawn.
		Send("BtnOptions", "OnPress");
		EngineHost.Frame();
		Assert.Empty(GUI.LastButtons);
		// The click statistic arrives after the click, so it is awaited last.
		Assert.True(RunUntil(() => Logged("Click_Banner Banner 1") == logged + 1));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PushOpensContestSelectionOnlyAfterSavedDataAndOutsideRaces()
	{
		// Clearing the private static PlayerPrefsLoaded flag makes the push arrive before saved
		// data are loaded, and the scene must stay on PreMenu.
		typeof(MainScript).GetField("PlayerPrefsLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Load("PreMenu");
		Send("PushwooshMessage", "MessagePushNotification", "{}");
		EngineHost.Run(0.2f);
		Assert.Equal("PreMenu", EngineHost.CurrentScene);

		Load("Menu");
		Send("PushwooshMessage", "MessagePushNotification", "{}");
		// Once Menu has loaded the saved data, the same message opens the contest selection
		// without the winner view.
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "SelectionContestPistasPlayers"));
		Assert.False(ContestPistasPlayers.isShowWinner);

		// Inside a race scene the message is ignored.
		EngineHost.LoadScene("Pista00");
		Send("PushwooshMessage", "MessagePushNotification", "{}");
		EngineHost.Run(0.2f);
		Assert.Equal("Pista00", EngineHost.CurrentScene);
	}

	[Fact]
	public void ParsersReadGoodRepliesErrorsAndTextThatIsNotJson()
	{
		// The common head of a successful reply, left open so each case appends its own fields and
		// the closing brace.
		const string ok = "{\"error\":0,\"msgError\":\"\"";
		// Each case pairs a parser with a good reply and a check on the message it builds; the
		// special-offer case expects only one of two entries kept, and the share-track case reads
		// trackVersion as a number while the list case keeps it as a string.
		var cases = new (ParseJSON parser, string good, Func<MessageJSON, bool> read)[]
		{
			(new RequestSpecialOfferParseJSON(), ok + ",\"arrSpecialOfferInfo\":[{\"idSpecialOffer\":\"1\"},{\"activated\":\"0\"}]}",
				m => ((SpecialOfferMessageJSON)m).listSpecialOffers.Count == 1),
			(new RequestBannerParseJSON(), ok + ",\"arrBannerInfo\":[{\"link\":\"L\"}]}",
				m => ((BannerInfo)((BannerMessageJSON)m).listBanners[0]).link == "L"),
			(new RequestListTrackParseJSON(), ok + ",\"numPages\":\"1\",\"totalTracks\":\"1\",\"arrTrackInfo\":[{\"trackVersion\":\"2\"}]}",
				m => ((TrackInfo)((ListTrackMessageJSON)m).listTracks[0]).trackVersion == "2"),
			(new RequestShareTrackParseJSON(), ok + ",\"id\":\"9\",\"trackVersion\":3}", m => m.id == "9" && m.trackVersion == 3),
			(new RequestRedeemParseJSON(), ok + ",\"product\":\"P\"}", m => m is RedeemMessageJSON && m.product == "P"),
			(new RequestCheckTrackContestParseJSON(), ok + "}", m => m is CheckTrackContestMessageJSON),
			(new RequestContestRulesParseJSON(), ok + "}", m => m is ContestRulesMessageJSON),
			(new RequestRedeemDoneParseJSON(), ok + "}", m => m is RedeemDoneMessageJSON),
		};
		foreach (var c in cases)
		{
			string name = c.parser.GetType().Name;
			// Good replies go in as bytes and the other replies as strings, so both Parse
			// overloads are exercised.
			MessageJSON good = c.parser.Parse(Encoding.UTF8.GetBytes(c.good));
			Assert.True(good.error == 0 && c.read(good), name);
			// The refused reply also carries numPages and totalTracks for the list parser; every
			// parser must keep error 1 and its message.
			MessageJSON refused = c.parser.Parse("{\"error\":1,\"msgError\":\"NO\",\"numPages\":\"0\",\"totalTracks\":\"0\"}");
			Assert.True(refused.error == 1 && refused.msgError == "NO", name);
			// A non-JSON page must give null or a message with error -1 instead of throwing.
			MessageJSON page = c.parser.Parse("<html>502 Bad Gateway</html>");
			Assert.True(page == null || page.error == -1, name);
		}
	}

	[Fact]
	public void ServerManagerTimesOutOnASilentServerAndFailsOnAnUnreachableOne()
	{
		// Port 0 lets the listener take a free loopback port; it accepts the connection but never
		// answers.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		var accepted = silent.AcceptTcpClientAsync();
		string server = WWW.ServerOverride;
		List<S> states = new List<S>();
		// Records every state SpecialOffersManager reports through its static event; the handler
		// is removed in finally so other tests are unaffected.
		SpecialOffersManager.ChangedEventHandler log = (state, message) => states.Add(state);
		SpecialOffersManager.onChangedState += log;
		try
		{
			SpecialOffersManager manager = new GameObject("Offers").AddComponent<SpecialOffersManager>();
			WWW.ServerOverride = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
			manager.RequestSpecialOffer("Android", "1", "store");
			// Only REQUEST after 29 s and the timeout state after 31 s, so the limit lies between
			// the two.
			EngineHost.Run(29);
			Assert.Equal(new[] { S.REQUEST }, states);
			EngineHost.Run(2);
			Assert.Equal(new[] { S.REQUEST, S.TRANSACTION_FINISHED_TIMEOUT }, states);

			accepted.Result.Close(); // requests go out one at a time: let the next one through
			states.Clear();
			// Port 1 refuses the connection, so REQUEST is followed by
			// TRANSACTION_FINISHED_FAILED.
			WWW.ServerOverride = "http://127.0.0.1:1";
			manager.RequestSpecialOffer("Android", "1", "store");
			Assert.True(RunUntil(() => states.Count == 2));
			Assert.Equal(S.TRANSACTION_FINISHED_FAILED, states[1]);
		}
		finally
		{
			SpecialOffersManager.onChangedState -= log;
			WWW.ServerOverride = server;
			silent.Stop();
		}
	}
}
