using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// The start scenes as the player builds them: PreMenu (start screen and offers), Loading (the
/// scene every change goes through) and Menu (main menu, settings, store, contest, redeem,
/// banners). Only the objects, controls, panels and inspector links the scripts read.
/// </summary>
public static class MenuScenes
{
	/// <summary>
	/// Number of car prefabs (Prefabs.Car(0..19)); the special offer cars are 16 to 19.
	/// </summary>
	private const int CARS = 20;
	private const int FIRST_SPECIAL_CAR = 16;

	#region PreMenu

	public static void BuildPreMenu()
	{
		// The two alternative screens, the 3D background shown with a panel, and the car spot
		GameObject tela1 = Obj("Tela1");
		GameObject tela2 = Obj("Tela2");
		GameObject pistaFundo = Obj("PistaFundo");
		pistaFundo.SetActiveRecursively(false);
		GameObject camera3D = Add<Camera>("Camera3D").gameObject;
		camera3D.SetActiveRecursively(false);
		GameObject cameraPistaFundo = Add<Camera>("CameraPistaFundo").gameObject;
		GameObject planoFundo = Add<MeshRenderer>("PlanoFundo").gameObject;
		GameObject carroAmostra = Obj("CarroAmostra");
		AudioSource music = Add<AudioSource>("Music");
		music.loop = true;

		// The panels
		UIPanelManager manager = Add<UIPanelManager>("PanelManager");
		Panel(manager, "START");

		GameObject novidades = Panel(manager, "NOVIDADES").gameObject;
		SpriteText novidadeTitle = Text(novidades, "NovidadeTitle");

		GameObject featured = Panel(manager, "FEATURED OFFER").gameObject;
		SpriteText offerName = Text(featured, "OfferName");
		SpriteText offerDesc = Text(featured, "OfferDesc");
		UISlider speedBar = Slider(featured, "SpeedBar", false);
		UISlider accelerationBar = Slider(featured, "AccelerationBar", false);
		UISlider gripBar = Slider(featured, "GripBar", false);
		ChangePanel(Obj("BtnDismiss", featured), "FEATURED WARN");
		ChangePanel(Obj("BtnExit", featured), "TELA SAIR");

		GameObject coinsOffer = Panel(manager, "COINS OFFER").gameObject;
		SpriteText offerDesc2 = Text(coinsOffer, "OfferDesc2");

		Panel(manager, "FEATURED WARN");
		Panel(manager, "TELA SAIR");
		Panel(manager, "BUYING NOTIFICATION");
		GameObject earnedCoins = Panel(manager, "EARNED COINS").gameObject;
		SpriteText earnedMessage = Text(earnedCoins, "EarnedMessage");

		// Scripts
		MenuStore menuStore = Store(manager, earnedMessage);
		SpecialOffersManager offersServerManager = Add<SpecialOffersManager>("SpecialOffersManager");
		Add<BillingFacadeObject>("BillingFacade");
		AdMob();
		Add<PushwooshMessage>("PushwooshMessage");

		PreMenu preMenu = Add<PreMenu>("PreMenu");
		preMenu.tela1 = tela1;
		preMenu.tela2 = tela2;
		preMenu.pistaFundo = pistaFundo;
		preMenu.camera3D = camera3D;
		preMenu.planoFundo = planoFundo;
		preMenu.cameraPistaFundo = cameraPistaFundo;
		preMenu.carroAmostra = carroAmostra;
		preMenu.offers = Enumerable.Range(FIRST_SPECIAL_CAR, CARS - FIRST_SPECIAL_CAR).Select(Prefabs.Car).ToArray();
		preMenu.novidadeTitle = novidadeTitle;
		preMenu.gripBar = gripBar;
		preMenu.speedBar = speedBar;
		preMenu.accelerationBar = accelerationBar;
		preMenu.offerName = offerName;
		preMenu.offerDesc = offerDesc;
		preMenu.offerDesc2 = offerDesc2;
		preMenu.menuStore = menuStore;
		preMenu.panelManager = manager;
		preMenu.offersServerManager = offersServerManager;
		preMenu.music = music;
	}

	#endregion

	#region Loading

	public static void BuildLoading()
	{
		Add<LoadingManager>("LoadingManager");
	}

	#endregion

	#region Menu

	public static void BuildMenu()
	{
		MenuInicial menu = Add<MenuInicial>("MenuInicial");

		// The car on display, sound, logo and the splash banner the featured banner replaces
		menu.CarroPlayer = Obj("CarroPlayer");
		menu.carrosplayers = Enumerable.Range(0, CARS).Select(Prefabs.Car).ToArray();
		menu.eixoderotacao = new Vector3(0, 1, 0);
		menu.MusicaMenu = Add<AudioSource>("MusicaMenu");
		menu.MusicaMenu.loop = true;
		menu.Fxefect = Add<AudioSource>("Fxefect");
		menu.logo = Obj("Logo");
		Obj("SPLASH SCREEN BANNER");

		UIPanelManager manager = Add<UIPanelManager>("PanelManager");
		menu.panelManager = manager;

		// MENU, the first panel: the way to the other pages and the hidden redeem button
		menu.menuPane = Panel(manager, "MENU");
		GameObject main = menu.menuPane.gameObject;
		ChangePanel(Obj("BtnRace", main), "RACE");
		ChangePanel(Obj("BtnCustomTracks", main), "CUSTOM TRACKS");
		ChangePanel(Obj("BtnContestTracks", main), "CONTEST TRACKS");
		ChangePanel(Obj("BtnRecords", main), "RECORDS");
		ChangePanel(Obj("BtnOptions", main), "OPTIONS");
		ChangePanel(Obj("BtnProfile", main), "PROFILE");
		UIButton redeemBtn = Button(main, "RedeemBtn");

		Panel(manager, "TELA SAIR");

		// OPTIONS: volumes, the three radio groups and the control toggle
		GameObject options = Panel(manager, "OPTIONS").gameObject;
		menu.Musica = Slider(options, "MusicSlider", false);
		menu.FX = Slider(options, "FxSlider", false);
		menu.oponentesSelec = Radios(options, "Opponents", menu, "FxPlay", "Opponents1", "Opponents2", "Opponents3");
		menu.dificuldadeSelec = Radios(options, "Difficulty", menu, "FxPlay", "Easy", "Medium", "Hard");
		menu.cameraSelec = Radios(options, "Camera", menu, null, "Camera0", "Camera1", "Camera2");
		for (int i = 0; i < menu.cameraSelec.Length; i++)
			menu.cameraSelec[i].methodToInvoke = "ChangeCam" + i;
		menu.botao = Text(options, "ControlLabel", "Touch");
		ChangePanel(Obj("BtnCredits", options), "CREDITOS");

		GameObject creditos = Panel(manager, "CREDITOS").gameObject;
		menu.credits = Obj("Credits", creditos).transform;
		menu.credits.position = new Vector3(0, -1000, 0);

		// PROFILE: the player's name, and the way to reset the game
		GameObject profile = Panel(manager, "PROFILE").gameObject;
		menu.playerName = Text(profile, "PlayerName");
		menu.playerNameInput = Field(profile, "PlayerNameInput");
		ChangePanel(Obj("BtnResetGame", profile), "RESETGAME");
		Panel(manager, "RESETGAME");

		// RACE and its championship page with the league locks
		menu.racePane = Panel(manager, "RACE");
		menu.playerName_Race = Text(menu.racePane.gameObject, "PlayerNameRace");
		ChangePanel(Obj("BtnChampionship", menu.racePane.gameObject), "CHAMPIONSHIP");
		menu.championshipPane = Panel(manager, "CHAMPIONSHIP");
		menu.lockAdvanced = Obj("LockAdvanced", menu.championshipPane.gameObject);
		menu.lockPro = Obj("LockPro", menu.championshipPane.gameObject);

		// CUSTOM TRACKS with the community tracks update button
		menu.customPane = Panel(manager, "CUSTOM TRACKS");
		GameObject custom = menu.customPane.gameObject;
		menu.updateLockedBtn = Button(custom, "UpdateLockedBtn").gameObject;
		menu.updateNumberBtn = Button(custom, "UpdateNumberBtn").gameObject;
		menu.updateNumberLabel = Text(menu.updateNumberBtn, "UpdateNumberLabel");
		menu.updateNumberBtn.SetActiveRecursively(false);
		menu.updateLabel = Text(custom, "UpdateLabel", "UPDATE");
		menu.updateLabel.SetColor(Color.gray);
		Panel(manager, "UPDATE CUSTOM TRACKS");

		menu.contestPane = Panel(manager, "CONTEST TRACKS");
		menu.recordsPane = Panel(manager, "RECORDS");
		menu.playerName_Records = Text(menu.recordsPane.gameObject, "PlayerNameRecords");

		// The share track contest: offer, rules pages with the e-mail, and the reply message
		GameObject contestOffer = Panel(manager, "MESSAGE_SHARE_TRACK_CONTEST").gameObject;
		menu.MessageShareTrackContest = Text(contestOffer, "MessageShareTrackContest");

		GameObject rules = Panel(manager, "MESSAGE_AGREEMENT_CONTEST").gameObject;
		menu.messageRules = Obj("MessageRules", rules).AddComponent<SpriteTextExtended>();
		menu.lblNumberPages = Text(rules, "LblNumberPages");
		menu.btnOk = Button(rules, "BtnOk");
		menu.btnCancel = Button(rules, "BtnCancel");
		menu.btnNext = Button(rules, "BtnNext");
		menu.btnPrev = Button(rules, "BtnPrev");
		menu.txtEmail = Field(rules, "TxtEmail");

		GameObject message = Panel(manager, "MESSAGE").gameObject;
		menu.messageRequest = Text(message, "MessageRequest");
		menu.BotaoOK = Button(message, "BotaoOK").gameObject;

		// The ghost mode warning over the RACE page, hidden until GhostMode shows it
		menu.ghostModeWarning = Obj("GhostModeWarning");
		menu.ghostModeWarningOKBtn = Button(menu.ghostModeWarning, "GhostModeWarningOKBtn").gameObject;
		menu.ghostModeWarning.SetActiveRecursively(false);

		// Store
		Panel(manager, "BUYING NOTIFICATION");
		GameObject earnedCoins = Panel(manager, "EARNED COINS").gameObject;
		SpriteText earnedMessage = Text(earnedCoins, "EarnedMessage");
		Panel(manager, "RESTORE PURCHASE DONE");
		menu.menuStore = Store(manager, earnedMessage);
		Add<BillingFacadeObject>("BillingFacade");

		// Redeem
		GameObject redeem = Panel(manager, "REDEEM").gameObject;
		UITextField redeemField = Field(redeem, "RedeemField");
		UITextField emailField = Field(redeem, "EmailField");
		GameObject redeemMessage = Panel(manager, "REDEEM MESSAGE").gameObject;
		RedeemCode redeemCode = Add<RedeemCode>("RedeemCode");
		redeemCode.responseMsg = Text(redeemMessage, "ResponseMsg");
		redeemCode.panelManager = manager;
		redeemCode.redeemBtn = redeemBtn;
		redeemCode.redeemField = redeemField;
		redeemCode.emailField = emailField;
		redeemCode.redeemManager = Add<RedeemManager>("RedeemManager");

		// Server, ads
		menu.updateShareTrackManager = Add<ShareTrackManager>("ShareTrackManager");
		AdMob();
	}

	/// <summary>
	/// Resource "GalbeLorBanners/FeaturedBanner": the banner strip (GalbeLorBanner with its
	/// BannerManager) and its featured banner panel, hidden until a featured banner shows.
	/// </summary>
	public static Object BuildFeaturedBanner()
	{
		GameObject root = Obj("FeaturedBanner");
		GalbeLorBanner banner = root.AddComponent<GalbeLorBanner>();
		banner.manager = root.AddComponent<BannerManager>();
		banner.featuredBannerPanel = Obj("FeaturedBannerPanel", root).AddComponent<UIPanel>();
		banner.featuredBannerMeshRenderer = Add<MeshRenderer>("FeaturedBannerImage", banner.featuredBannerPanel.gameObject);
		banner.featuredBannerButton = Button(banner.featuredBannerPanel.gameObject, "FeaturedBannerButton");
		banner.featuredBannerPanel.gameObject.SetActiveRecursively(false);
		return root;
	}

	#endregion

	#region Helpers

	static MenuStore Store(UIPanelManager manager, SpriteText earnedMessage)
	{
		MenuStore store = Add<MenuStore>("MenuStore");
		store.panelManager = manager;
		store.earnedMessage = earnedMessage;
		store.locks = new GameObject[0];
		return store;
	}

	/// <summary>
	/// The ad manager (kept across scenes; a second one removes itself).
	/// </summary>
	static void AdMob()
	{
		GoogleAdMobManager ads = Add<GoogleAdMobManager>("GoogleAdMobManager");
		ads.adInterstitialUnitId = new[] { "interstitial-unit-1" };
		ads.adBannerUnitId = new[] { "banner-unit-1" };
	}

	#endregion
}
