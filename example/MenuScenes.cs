using System.Linq;
using UnityEngine;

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
		UISlider speedBar = Slider(featured, "SpeedBar");
		UISlider accelerationBar = Slider(featured, "AccelerationBar");
		UISlider gripBar = Slider(featured, "GripBar");
		ChangePanel(featured, "BtnDismiss", "FEATURED WARN");
		ChangePanel(featured, "BtnExit", "TELA SAIR");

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
		ChangePanel(main, "BtnRace", "RACE");
		ChangePanel(main, "BtnCustomTracks", "CUSTOM TRACKS");
		ChangePanel(main, "BtnContestTracks", "CONTEST TRACKS");
		ChangePanel(main, "BtnRecords", "RECORDS");
		ChangePanel(main, "BtnOptions", "OPTIONS");
		ChangePanel(main, "BtnProfile", "PROFILE");
		UIButton redeemBtn = Button(main, "RedeemBtn");

		Panel(manager, "TELA SAIR");

		// OPTIONS: volumes, the three radio groups and the control toggle
		GameObject options = Panel(manager, "OPTIONS").gameObject;
		menu.Musica = Slider(options, "MusicSlider");
		menu.FX = Slider(options, "FxSlider");
		menu.oponentesSelec = Radios(options, "Opponents", menu, "FxPlay", "Opponents1", "Opponents2", "Opponents3");
		menu.dificuldadeSelec = Radios(options, "Difficulty", menu, "FxPlay", "Easy", "Medium", "Hard");
		menu.cameraSelec = Radios(options, "Camera", menu, null, "Camera0", "Camera1", "Camera2");
		for (int i = 0; i < menu.cameraSelec.Length; i++)
			menu.cameraSelec[i].methodToInvoke = "ChangeCam" + i;
		menu.botao = Text(options, "ControlLabel", MainScript.controle ? "Wheel" : "Touch");
		ChangePanel(options, "BtnCredits", "CREDITOS");

		GameObject creditos = Panel(manager, "CREDITOS").gameObject;
		menu.credits = Obj("Credits", creditos).transform;
		menu.credits.position = new Vector3(0, -1000, 0);

		// PROFILE: the player's name, and the way to reset the game
		GameObject profile = Panel(manager, "PROFILE").gameObject;
		menu.playerName = Text(profile, "PlayerName");
		menu.playerNameInput = Field(profile, "PlayerNameInput");
		ChangePanel(profile, "BtnResetGame", "RESETGAME");
		Panel(manager, "RESETGAME");

		// RACE and its championship page with the league locks
		menu.racePane = Panel(manager, "RACE");
		menu.playerName_Race = Text(menu.racePane.gameObject, "PlayerNameRace");
		ChangePanel(menu.racePane.gameObject, "BtnChampionship", "CHAMPIONSHIP");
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

	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject o = new GameObject(name);
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// A page of the manager, named as the scripts bring it in.
	/// </summary>
	static UIPanel Panel(UIPanelManager manager, string name)
	{
		return Add<UIPanel>(name, manager.gameObject);
	}

	static SpriteText Text(GameObject parent, string name, string text = "")
	{
		SpriteText label = Add<SpriteText>(name, parent);
		label.Text = text;
		return label;
	}

	static UIButton Button(GameObject parent, string name)
	{
		return Add<UIButton>(name, parent);
	}

	/// <summary>
	/// A button that brings in a panel of the manager above it (host: send NAME OnPress).
	/// </summary>
	static UIBtnChangePanel ChangePanel(GameObject parent, string name, string panel)
	{
		UIBtnChangePanel button = Add<UIBtnChangePanel>(name, parent);
		button.panel = panel;
		return button;
	}

	static UISlider Slider(GameObject parent, string name)
	{
		return Add<UISlider>(name, parent);
	}

	static UITextField Field(GameObject parent, string name)
	{
		return Add<UITextField>(name, parent);
	}

	/// <summary>
	/// A radio group: the buttons share the group object as parent; pressing one calls method on
	/// script.
	/// </summary>
	static UIRadioBtn[] Radios(GameObject parent, string group, MonoBehaviour script, string method, params string[] names)
	{
		GameObject groupObject = Obj(group, parent);
		return names.Select(n =>
		{
			UIRadioBtn radio = Add<UIRadioBtn>(n, groupObject);
			radio.scriptWithMethodToInvoke = script;
			radio.methodToInvoke = method ?? "";
			return radio;
		}).ToArray();
	}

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
