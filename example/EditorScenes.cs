using UnityEngine;
using static Build;

/// <summary>
/// The custom track scenes as the player builds them: TrackselectionPlayer (the player's saved
/// tracks, PlayerTrackLoad, sharing through ShareTrackManager) and Editor (test drive, TestaTrack;
/// the extra piece set's store, EditorStore; the cover, PosicionaTampaEditor; the piece pages'
/// arrows, SetasSelecao), and the track-piece assets the preview is built from. Only the objects,
/// controls, panels and inspector links the scripts read; blank art.
/// </summary>
public static class EditorScenes
{
	#region Track pieces

	/// <summary>
	/// The piece kinds, by the number a track design holds. Each piece starts at its own origin,
	/// facing +z; its "locator1" child is where the next piece joins. A turn (degrees, + to the
	/// right) runs on a curve of that radius; no turn is a straight of that length. The shapes are
	/// the host's blank art. Piece 10 closes a track (a design ending with it is closed) and holds
	/// "joint2", the joint that meets the first piece.
	/// </summary>
	static readonly float[] pieceTurn = { 0, 0, -90, 90, 0, -45, 45, 0, -90, 90, 0, 0, 0, -180, 180, 0 };
	static readonly float[] pieceSize = { 10, 10, 10, 10, 5, 10, 10, 20, 20, 20, 10, 10, 10, 10, 10, 10 };

	const int FINISH_PIECE = 10;

	/// <summary>The four lanes' offsets across a piece (lane 0 on the left), and waypoints per lane on a piece.</summary>
	static readonly float[] laneOffset = { -3.75f, -1.25f, 1.25f, 3.75f };
	const int PIECE_WAYS = 4;

	/// <summary>Room for the pieces of one preview (PlayerTrackLoad.pecascolocadas).</summary>
	const int MAX_PIECES = 200;

	const int CARS = 20;

	public static void Register()
	{
		EngineHost.RegisterScene("TrackselectionPlayer", BuildTrackselectionPlayer);
		EngineHost.RegisterScene("Editor", BuildEditor);
		for (int i = 0; i < pieceTurn.Length; i++)
		{
			int id = i;
			EngineHost.RegisterPrefab(PieceName(id), () => BuildPiece(id));
		}
	}

	static string PieceName(int id)
	{
		return "Pecas/peca" + id;
	}

	/// <summary>
	/// One piece asset: a blank model with its "locator1" joint (and "joint2" on piece 10) and its
	/// lanes for the race (PistaPlayerEd): "Lane0".."Lane3", each with PIECE_WAYS nextWay waypoints
	/// from the piece's start on, on a curve each at its own radius.
	/// </summary>
	static GameObject BuildPiece(int id)
	{
		GameObject piece = Model("peca" + id);
		float turn = pieceTurn[id];
		GameObject locator = Child(piece, "locator1", Along(id, 1));
		locator.transform.localRotation = Quaternion.Euler(0, turn, 0);
		if (id == FINISH_PIECE)
		{
			Model("joint2", piece);
		}
		// The closing piece has none: from the piece before it, the lanes run straight on to the
		// finish, the first piece's first waypoints (its end meets the first piece, or lies over it).
		int ways = id == FINISH_PIECE ? 0 : PIECE_WAYS;
		for (int faixa = 0; faixa < 4; faixa++)
		{
			GameObject lane = Obj("Lane" + faixa, piece);
			for (int k = 0; k < ways; k++)
			{
				float t = (float)k / PIECE_WAYS;
				Vector3 across = Quaternion.Euler(0, turn * t, 0) * new Vector3(laneOffset[faixa], 0, 0);
				Child(lane, "Way" + faixa + "_" + k, Along(id, t) + across).AddComponent<nextWay>();
			}
		}
		return piece;
	}

	/// <summary>The point of the piece's middle line at that fraction (0 to 1) of its length.</summary>
	static Vector3 Along(int id, float t)
	{
		float turn = pieceTurn[id];
		float size = pieceSize[id];
		if (turn == 0)
		{
			return new Vector3(0, 0, size * t);
		}
		float angle = Mathf.Abs(turn) * t * Mathf.Deg2Rad;
		return new Vector3(Mathf.Sign(turn) * size * (1 - Mathf.Cos(angle)), 0, size * Mathf.Sin(angle));
	}

	/// <summary>The piece assets, by piece number (PlayerTrackLoad.pecas, PistaPlayerEd.pecas).</summary>
	public static GameObject[] Pieces()
	{
		GameObject[] pecas = new GameObject[pieceTurn.Length];
		for (int i = 0; i < pecas.Length; i++)
			pecas[i] = (GameObject)Resources.Load(PieceName(i));
		return pecas;
	}

	#endregion

	#region TrackselectionPlayer

	/// <summary>
	/// The player's saved tracks: the preview (start pivot, the turning centre with the camera that
	/// circles the track), the TRACKSELECT page with the title, best lap, coins, arrows and the
	/// Race/Edit/Create/Share buttons, the share messages and the contest rules pages. The buttons
	/// call PlayerTrackLoad (host: send PlayerTrackLoad run|Edit|Create|Share|next|prev|...).
	/// </summary>
	public static void BuildTrackselectionPlayer()
	{
		GameObject largada = Obj("Largada");
		GameObject centro = Obj("Centro");
		Camera camera = Add<Camera>("Camera", centro);
		camera.transform.localPosition = new Vector3(0, 60, -60);
		camera.transform.localRotation = Quaternion.Euler(45, 0, 0);

		UIPanelManager manager = Add<UIPanelManager>("PanelManager");

		// TRACKSELECT, the first page
		GameObject select = Panel(manager, "TRACKSELECT").gameObject;
		SpriteText titulo = Text(select, "Titulo");
		SpriteText bestTime = Text(select, "BestTime");
		GameObject emptyText = Text(select, "EmptyText", "NO TRACK HERE YET").gameObject;
		GameObject botaoRace = Button(select, "BotaoRace").gameObject;
		GameObject botaoEdit = Button(select, "BotaoEdit").gameObject;
		GameObject botaoCreate = Button(select, "BotaoCreate").gameObject;
		GameObject shareBtnPai = Obj("Share", select);
		UIStateToggleBtn shareBtn = Add<UIStateToggleBtn>("ShareBtn", shareBtnPai);
		GameObject setas = Obj("Setas", select);
		Button(setas, "next");
		Button(setas, "prev");
		GameObject moedasPai = Obj("Moedas", select);
		GameObject[] moedas = new GameObject[3];
		for (int i = 0; i < moedas.Length; i++)
			moedas[i] = Obj("Moeda" + (i + 1), moedasPai);

		// The server's reply; OK goes back to the page btnChangePanelMessage names
		GameObject message = Panel(manager, "MESSAGE").gameObject;
		SpriteText messageRequest = Text(message, "MessageRequest");
		GameObject botaoOK = Button(message, "BotaoOK").gameObject;
		UIBtnChangePanel btnChangePanelMessage = ChangePanel(botaoOK, "TRACKSELECT");

		// The contest offer: yes (ShowRulesShareTrackPromotion), no (DontWantParticipateShareTrackPromotion)
		GameObject contest = Panel(manager, "MESSAGE_SHARE_TRACK_CONTEST").gameObject;
		SpriteText messageShareTrackContest = Text(contest, "MessageShareTrackContest");
		Button(contest, "BtnYes");
		Button(contest, "BtnNo");

		// The rules pages (NextPage, PrevPage) and the e-mail; OK is ShareTrackContestRules
		GameObject rules = Panel(manager, "MESSAGE_AGREEMENT_CONTEST").gameObject;
		SpriteTextExtended messageRules = Add<SpriteTextExtended>("MessageRules", rules);
		SpriteText lblNumberPages = Text(rules, "LblNumberPages");
		UIButton btnOk = Button(rules, "BtnOk");
		UIButton btnCancel = Button(rules, "BtnCancel");
		ChangePanel(btnCancel.gameObject, "TRACKSELECT");
		UIButton btnNext = Button(rules, "BtnNext");
		UIButton btnPrev = Button(rules, "BtnPrev");
		UITextField txtEmail = Field(rules, "TxtEmail");

		ShareTrackManager shareManager = Add<ShareTrackManager>("ShareTrackManager");

		PlayerTrackLoad load = Add<PlayerTrackLoad>("PlayerTrackLoad");
		load.transform.position = largada.transform.position;
		load.Paidetodos = Obj("Paidetodos");
		load.largadapivo = largada.transform;
		load.centro = centro.transform;
		load.pecas = Pieces();
		load.pistavec = new int[0];
		load.pecascolocadas = new GameObject[MAX_PIECES];
		// Saved with the flag on: the first Update builds the first entry's preview.
		load.GeraPista = true;
		load.Titulo = titulo;
		load.bestTime = bestTime;
		load.emptyText = emptyText;
		load.botaoRace = botaoRace;
		load.botaoEdit = botaoEdit;
		load.botaoCreate = botaoCreate;
		load.shareBtn = shareBtn;
		load.shareBtnPai = shareBtnPai;
		load.setas = setas;
		load.moedas = moedas;
		load.manager = shareManager;
		load.panelManager = manager;
		load.btnChangePanelMessage = btnChangePanelMessage;
		load.MessageRequest = messageRequest;
		load.BotaoOK = botaoOK;
		load.MessageShareTrackContest = messageShareTrackContest;
		load.btnOk = btnOk;
		load.btnCancel = btnCancel;
		load.btnNext = btnNext;
		load.btnPrev = btnPrev;
		load.messageRules = messageRules;
		load.lblNumberPages = lblNumberPages;
		load.txtEmail = txtEmail;
	}

	#endregion

	#region Editor

	/// <summary>
	/// The track editor as far as src/ runs it (the editing script itself is not among the scripts:
	/// MenuEditor, empty, stands where TestaTrack switches it off): the panels EDITOR, TEST and BUY
	/// RESPONSE; the test drive (TestaTrack: host send TestaTrack StartTest|EndTest) with the test
	/// camera, the test HUD, the four lanes and the cars; the extra set's store (send EditorStore
	/// BuyTrackSet 1) with its lock; the cover (PosicionaTampaEditor); the piece pages with their
	/// arrows (SetasSelecao; each page's NextN/PrevN buttons bring its neighbour in).
	/// </summary>
	public static void BuildEditor()
	{
		Camera mainCam = Add<Camera>("Main Camera");
		mainCam.transform.position = new Vector3(-60, 120, 0);
		mainCam.transform.rotation = Quaternion.Euler(90, 0, 0);
		MenuEditor editor = Add<MenuEditor>("MenuEditor");

		Add<MeshRenderer>("Tampa").gameObject.AddComponent<PosicionaTampaEditor>().transform.localPosition = new Vector3(-18, 0, 10);

		UIPanelManager manager = Add<UIPanelManager>("PanelManager");

		GameObject editorPanel = Panel(manager, "EDITOR").gameObject;
		Button(editorPanel, "BtnTest");
		Button(editorPanel, "BtnBuyTrackSet");
		GameObject lockExtraSet = Obj("LockExtraSet1", editorPanel);
		if (TrackEditor.extraSetUnlocked[0])
			lockExtraSet.SetActiveRecursively(false);

		// TEST: the HUD's throttle and speed, and the way back (EndTest)
		GameObject test = Panel(manager, "TEST").gameObject;
		Button(test, "BtnEndTest");

		GameObject buyResponse = Panel(manager, "BUY RESPONSE").gameObject;
		SpriteText earnedMessage = Text(buyResponse, "EarnedMessage");
		ChangePanel(Button(buyResponse, "BtnOkBuy").gameObject, "EDITOR");

		PiecePages();

		// Test drive
		GameObject[] lanes = TestLanes();
		GameObject testCam = Obj("TestTrackCam");
		Camera testTrackCam = testCam.AddComponent<Camera>();
		FolowCar camscript = testCam.AddComponent<FolowCar>();
		testCam.SetActiveRecursively(false);

		HUDController hud = Add<HUDController>("HUD");
		hud.cam = camscript;
		hud.manager = manager;
		hud.acelerador = Slider(test, "acelerador");
		hud.velocimeterdigi = Slider(test, "velocimeterdigi");
		hud.Dpad = Obj("Dpad", test);

		TestaTrack testa = Add<TestaTrack>("TestaTrack");
		testa.transform.position = new Vector3(0, 0, -8);
		testa.panelManager = manager;
		testa.mainCam = mainCam;
		testa.testTrackCam = testTrackCam;
		testa.camscript = camscript;
		testa.editorScript = editor;
		testa.hudController = hud;
		testa.carrosList = new GameObject[CARS];
		for (int i = 0; i < CARS; i++)
			testa.carrosList[i] = Prefabs.Car(i);
		testa.Waypoints = lanes;

		// The extra set's purchase
		EditorStore store = Add<EditorStore>("EditorStore");
		store.locks = new[] { lockExtraSet };
		store.panelManager = manager;
		store.earnedMessage = earnedMessage;
		Add<BillingFacadeObject>("BillingFacade");
	}

	/// <summary>
	/// The piece pages: their own UIPanelManager (only pages under it, as SetasSelecao counts its
	/// children), the arrows and SetasSelecao.
	/// </summary>
	static void PiecePages()
	{
		const int PAGES = 3;
		UIPanelManager pages = Add<UIPanelManager>("PiecePages");
		for (int i = 1; i <= PAGES; i++)
		{
			GameObject page = Panel(pages, "PAGE" + i).gameObject;
			if (i < PAGES)
				ChangePanel(Button(page, "Next" + i).gameObject, "PAGE" + (i + 1));
			if (i > 1)
				ChangePanel(Button(page, "Prev" + i).gameObject, "PAGE" + (i - 1));
		}
		SetasSelecao setas = Add<SetasSelecao>("SetasSelecao");
		setas.panelManager = pages;
		setas.arrowNext = Button(setas.gameObject, "ArrowNext").gameObject;
		setas.arrowPrev = Button(setas.gameObject, "ArrowPrev").gameObject;
	}

	/// <summary>
	/// The test track's four lanes of linked waypoints (lane 0 inside), closed ovals run from
	/// x = 2.5 * lane, z = 0 toward +z; TestaTrack puts the car at its own y and z on the x of the
	/// lane. Returns each lane's first waypoint (the finish).
	/// </summary>
	static GameObject[] TestLanes()
	{
		const int WAYS = 16;
		GameObject root = Obj("TestTrack");
		GameObject[] first = new GameObject[4];
		for (int faixa = 0; faixa < 4; faixa++)
		{
			GameObject lane = Obj("Lane" + faixa, root);
			float rx = 60 + 2.5f * faixa, rz = 40 + 2.5f * faixa;
			nextWay[] ways = new nextWay[WAYS];
			for (int k = 0; k < WAYS; k++)
			{
				float ang = 2 * Mathf.PI * k / WAYS;
				Vector3 p = new Vector3(-60 + rx * Mathf.Cos(ang), 0, rz * Mathf.Sin(ang));
				ways[k] = Child(lane, "Way" + faixa + "_" + k, p).AddComponent<nextWay>();
			}
			for (int k = 0; k < WAYS; k++)
				ways[k].Proximo = ways[(k + 1) % WAYS].gameObject;
			ways[0].finish = true;
			first[faixa] = ways[0].gameObject;
		}
		return first;
	}

	#endregion
}
