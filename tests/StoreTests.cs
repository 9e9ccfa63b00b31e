/*
 * Runs purchases, refunds, ads and the device user name through the game's scenes. A purchase is
 * paid only after StoreManager.PayNext names its product; otherwise the store shows the ERROR
 * text. StartStore clears the billing lists and relocks what the purchases grant before each scene
 * load, so earlier tests do not leak in. Results are checked on screen through the EarnedMessage
 * text and in PlayerPrefs, where purchases are saved.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The stores of the menu, the start screen's offer and the editor, the ads and the
/// device's user name: the store through the billing stand-in, which pays only when the test says
/// so (StoreManager.PayNext).</summary>
public class StoreTests : GameTest
{
	/// <summary>
	/// The store's failure text, shown when no payment was set up with PayNext.
	/// </summary>
	const string ERROR = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.";

	static void StartStore(string scene)
	{
		BillingFacadeObject.purchasedList.Clear();
		BillingFacadeObject.refundedList.Clear();
		// Placings are reset to 30 zeros and the advanced and pro levels relocked, so an unlocking
		// purchase starts from a locked state.
		MainScript.Colocacoes = new int[30];
		MainScript.UnlockedAdvancedLevel = MainScript.UnlockedProLevel = 0;
		TrackEditor.extraSetUnlocked[0] = false;
		// The contest was answered before, so no server reply brings its offer in over the store's panels
		PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 1);
		Load(scene);
	}

	static string Earned()
	{
		return GameObject.Find("EarnedMessage").GetComponent<SpriteText>().Text;
	}

	/// <summary>
	/// Escape closes the result panel, and the extra frame lets that take effect before the next
	/// purchase.
	/// </summary>
	static void Escape()
	{
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
	}

	[Fact]
	public void MenuPurchasesFailUnpaidRewardWhenPaidAndRestoreEnds()
	{
		StartStore("Menu");
		MainScript.setGrana(5000);
		// Advanced with no payment set fails with ERROR and keeps the levels locked.
		Send("MenuInicial", "Advanced");
		EngineHost.Run(0.2f);
		Assert.Equal("EARNED COINS", Panel("PanelManager"));
		Assert.Equal(ERROR, Earned());
		Assert.False(MainScript.IsAdvancedLevelUnLocked());

		Escape();
		// Pack 7 is the product Advanced buys; once paid, the unlock message shows and
		// UnlockAdvancedLevel is saved as 1.
		StoreManager.PayNext(MenuStore.GetPackName(7));
		Send("MenuInicial", "Advanced");
		EngineHost.Run(0.2f);
		Assert.Equal("EARNED COINS", Panel("PanelManager"));
		Assert.Contains("ADVANCED LEVELS", Earned());
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockAdvancedLevel"));

		Escape();
		// Pack 1 gives 30000 coins: 5000 + 30000 = 35000 saved under grana.
		StoreManager.PayNext(MenuStore.GetPackName(1));
		Send("MenuStore", "BuyItem", 1);
		EngineHost.Run(0.2f);
		Assert.Equal("CONGRATULATIONS! YOU\nEARNED 30000 COINS!", Earned());
		Assert.Equal(35000, PlayerPrefs.GetInt("grana"));

		Escape();
		// Pack 9 unlocks the editor's first extra track set, saved as editorExtraSet1 and set in
		// extraSetUnlocked[0].
		StoreManager.PayNext(MenuStore.GetPackName(9));
		Send("MenuStore", "BuyItem", 9);
		EngineHost.Run(0.2f);
		Assert.Contains("TRACK PIECE SET 1", Earned());
		Assert.Equal(1, PlayerPrefs.GetInt("editorExtraSet1"));
		Assert.True(TrackEditor.extraSetUnlocked[0]);

		Escape();
		Send("MenuStore", "restorePurchases");
		EngineHost.Run(0.2f);
		Assert.Equal("RESTORE PURCHASE DONE", Panel("PanelManager"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FeaturedCarOfferIsBoughtThenTheNextOfferShows()
	{
		PlayerPrefs.SetInt("grana", 0);
		PlayerPrefs.SetInt("novidades", int.Parse(MainScript.VERSION));
		// All car bodies start unowned so the paid offer can be seen to grant one.
		MainScript.Carenagem = new bool[30];
		StartStore("PreMenu");
		Assert.True(RunUntil(() => Panel("PanelManager") == "FEATURED OFFER"));
		Send("PreMenu", "BuyOffer");
		EngineHost.Run(0.2f);
		Assert.Equal(ERROR, Earned());
		// BackEarnedCoins returns from the failure to the same offer.
		Send("PreMenu", "BackEarnedCoins");
		Assert.Equal("FEATURED OFFER", Panel("PanelManager"));

		StartStore("PreMenu");
		Assert.True(RunUntil(() => Panel("PanelManager") == "FEATURED OFFER"));
		// Pack 10 is the featured car; once paid, Carenagem slot 16 is saved as owned.
		StoreManager.PayNext(MenuStore.GetPackName(10));
		Send("PreMenu", "BuyOffer");
		EngineHost.Run(0.2f);
		Assert.Contains("SPECIAL CAR 1", Earned());
		Assert.True(PlayerPrefsX.GetBoolArray("Carenagem")[16]);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EditorTrackSetFailsUnpaidAndUnlocksWhenPaid()
	{
		StartStore("Editor");
		// Unpaid, the set purchase shows ERROR on BUY RESPONSE and the lock object remains.
		Send("EditorStore", "BuyTrackSet", 1);
		EngineHost.Run(0.2f);
		Assert.Equal("BUY RESPONSE", Panel("PanelManager"));
		Assert.Equal(ERROR, Earned());
		Assert.NotNull(GameObject.Find("LockExtraSet1"));

		// Here PayNext takes the product id directly instead of a MenuStore pack name.
		StoreManager.PayNext("com.galbelor.htr.trackset1");
		Send("EditorStore", "BuyTrackSet", 1);
		EngineHost.Run(0.2f);
		Assert.Equal("CONGRATULATIONS! YOU\nCAN NOW USE THE NEW SET!", Earned());
		Assert.Null(GameObject.Find("LockExtraSet1"));
		Assert.Equal(1, PlayerPrefs.GetInt("editorExtraSet1"));
		Assert.True(TrackEditor.extraSetUnlocked[0]);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RefundTakesCoinsBackOrItemsDearestFirstWhenCoinsAreShort()
	{
		StartStore("Menu");
		MainScript.setGrana(50000);
		// Refunding pack 1 takes back its 30000 coins: 50000 - 30000 = 20000, read back after
		// reloading the saved data.
		StoreManager.Refund(MenuStore.GetPackName(1));
		EngineHost.Frame();
		MainScript.LoadAllPlayerPrefsVariables();
		Assert.Equal(20000u, MainScript.getGrana());

		MainScript.Carenagem = new bool[30];
		MainScript.Roda = new bool[10];
		MainScript.Motor = new bool[10];
		// Owned before the refund: bodies 3, 5 and 9, wheel 5, engine 1 and five of equipment 0,
		// with only 1000 coins.
		MainScript.Carenagem[9] = MainScript.Carenagem[5] = MainScript.Carenagem[3] = true;
		MainScript.Roda[5] = MainScript.Motor[1] = true;
		MainScript.Equipamentos[0] = 5;
		MainScript.setGrana(1000);
		// With coins short, the balance drops to 0 and items go too: body 5, the wheel, the engine
		// and the equipment are taken, while bodies 9 and 3 stay.
		StoreManager.Refund(MenuStore.GetPackName(3));
		EngineHost.Frame();
		// What was taken back is saved: the same after the saved data are loaded again
		MainScript.LoadAllPlayerPrefsVariables();
		Assert.Equal(new[] { true, false, true }, new[] { MainScript.Carenagem[9], MainScript.Carenagem[5], MainScript.Carenagem[3] });
		Assert.False(MainScript.Roda[5] || MainScript.Motor[1]);
		Assert.Equal(0, MainScript.Equipamentos[0]);
		Assert.Equal(0u, MainScript.getGrana());
	}

	[Fact]
	public void AdsAreRequestedAndShownAndOfflineFails()
	{
		// Console output is captured and EngineHost.Echo turned on so ad event messages can be
		// searched in the printed text; both are restored in finally.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		EngineHost.Echo = true;
		try
		{
			Load("Menu");
			Send("MenuInicial", "StartBannerAdMob");
			Send("MenuInicial", "QuickRace");
			Assert.Contains("ad: interstitial requested interstitial-unit-1", EngineHost.Requests);
			Assert.Contains("ad: banner requested banner-unit-1 (SmartBanner, TopLeft)", EngineHost.Requests);
			Assert.Contains("ad: interstitial shown interstitial-unit-1", EngineHost.Requests);

			Load("Pista00");
			EngineHost.Requests.Clear();
			Send("HUD", "Quit");
			Assert.Contains("ad: interstitial shown interstitial-unit-1", EngineHost.Requests);

			// Offline, a banner request must report the network failure event.
			EngineHost.Online = false;
			Send("GoogleAdMobManager", "RequestBanner");
			Assert.Contains("HandleAdLoaded event received", printed.ToString());
			Assert.Contains("HandleInterstitialOpened event received", printed.ToString());
			Assert.Contains("HandleFailedToReceiveAd event received with message: Network Error", printed.ToString());
		}
		finally
		{
			EngineHost.Echo = false;
			Console.SetOut(console);
		}
	}

	[Fact]
	public void ShortUserNameComesFromTheDevice()
	{
		// A nine-letter device name is cut to its first seven letters when saved data are loaded;
		// the country code is cleared before the load.
		HTRActivity.UserName = "ALEXANDRE";
		MainScript.PlayerCountryCode = null;
		MainScript.LoadAllPlayerPrefsVariables();
		Assert.Equal("ALEXAND", MainScript.PlayerUserName);
		// Puts back the environment's user name and clears the country code again.
		HTRActivity.UserName = Environment.UserName;
		MainScript.PlayerCountryCode = null;
	}
}
