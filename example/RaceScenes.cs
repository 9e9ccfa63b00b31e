using UnityEngine;
using static Build;

/// <summary>
/// The race scenes: Pista00..Pista19 and PistaPlayer (a single race, Instanciador) and Multiplayer
/// (the online race, InstanciadorNetwork + ServerControl). Each is a plain oval of four lanes of
/// waypoints on the ground (y = 0), the grid behind the finish line, the podium spots, the camera
/// and the race HUD with its panels; PistaPlayer's lanes are those of the custom track's pieces.
/// Blank art.
/// </summary>
public static class RaceScenes
{
	/// <summary>Waypoints per lane.</summary>
	const int WAYS = 16;
	/// <summary>Half-lengths of the inner lane's oval along x and z, and the gap between lanes.</summary>
	const float RAIO_X = 120f, RAIO_Z = 60f, FAIXA = 2.5f;
	/// <summary>Distance of the grid behind the finish line.</summary>
	const float RECUO_GRID = 8f;

	public static void Register()
	{
		foreach (string cena in MainScript.cenasGameplay) {
			if (MainScript.getIndex(cena) < 0) continue;	// FinalDeJogo is not a track
			string nome = cena;
			EngineHost.RegisterScene(nome, () => BuildRace(nome));
		}
		EngineHost.RegisterScene("PistaPlayer", BuildPistaPlayer);
		EngineHost.RegisterScene("Multiplayer", BuildMultiplayer);
	}

	/// <summary>
	/// A single race on a built-in track: four cars on the grid (Instanciador), ranking
	/// (PositionControl), camera, HUD.
	/// </summary>
	public static void BuildRace(string trackName)
	{
		Pista pista = BuildTrack(trackName);
		Instanciador inst = BuildInstanciador();
		inst.posicoes = pista.grid;
		inst.Waypoints = pista.largada;
	}

	/// <summary>
	/// The race on the custom track chosen in TrackselectionPlayer: the same race as BuildRace, on
	/// the lanes of the design's pieces, which PistaPlayerEd lays from the piece assets and hands
	/// Instanciador (its lanes and grid).
	/// </summary>
	public static void BuildPistaPlayer()
	{
		Podium();
		PistaPlayerEd pista = Add<PistaPlayerEd>("PistaPlayerEd");
		pista.pecas = EditorScenes.Pieces();
		pista.instanciador = BuildInstanciador();
	}

	/// <summary>
	/// The camera, the HUD and the race's Instanciador (with PositionControl), all but the track's
	/// lanes and grid (Waypoints, posicoes).
	/// </summary>
	static Instanciador BuildInstanciador()
	{
		FolowCar cam = BuildCamera();
		HUDController hud = BuildHud(cam);

		GameObject control = new GameObject("Instanciador");
		Instanciador inst = control.AddComponent<Instanciador>();
		inst.carros = Cars();
		inst.ingamecars = new GameObject[4];
		inst.OficialT = new OficialTimer[4];
		inst.Beep = Add<AudioSource>("Beep", control);
		inst.passby = 3;	// beeps at 3, 2, 1, then the start beep at 0
		inst.HUD = hud;
		inst.Cam = cam;
		control.AddComponent<PositionControl>();
		return inst;
	}

	/// <summary>
	/// The online race: this peer is the server (ServerControl) and spawns its own car through
	/// InstanciadorNetwork; PositionControl ranks the racers' CommonData.
	/// </summary>
	public static void BuildMultiplayer()
	{
		Pista pista = BuildTrack("Multiplayer");
		FolowCar cam = BuildCamera();
		HUDController hud = BuildHud(cam);

		GameObject server = new GameObject("ServerControl");
		ServerControl serverControl = server.AddComponent<ServerControl>();

		GameObject control = new GameObject("InstanciadorNetwork");
		InstanciadorNetwork inet = control.AddComponent<InstanciadorNetwork>();
		inet.carros = Cars();
		inet.posicoes = pista.grid;
		inet.ingamecars = new GameObject[4];
		inet.Waypoints = pista.largada;
		inet.OficialT = new OficialTimer[4];
		inet.Servercontroler = serverControl;
		inet.Beep = Add<AudioSource>("Beep", control);
		inet.passby = 3;	// as in the single race
		inet.HUD = hud;
		inet.Cam = cam;
		control.AddComponent<PositionControl>();
	}

	#region Track

	/// <summary>What a race scene's scripts link to: each lane's finish waypoint and its grid spot.</summary>
	class Pista
	{
		public GameObject[] largada = new GameObject[4];
		public GameObject[] grid = new GameObject[4];
	}

	/// <summary>
	/// Four lanes side by side (lane 0 inside), each a closed loop of WAYS nextWay waypoints run
	/// anticlockwise seen from above; the first is on the finish line (the middle of the straight at
	/// -z, run toward +x). Grid spots behind the line, podium spots in the infield.
	/// </summary>
	static Pista BuildTrack(string trackName)
	{
		Pista pista = new Pista();
		GameObject root = new GameObject(trackName);
		GameObject ways = Obj("Waypoints", root);
		for (int faixa = 0; faixa < 4; faixa++) {
			float rz = RAIO_Z + faixa * FAIXA;
			pista.largada[faixa] = OvalLane(Obj("Lane" + faixa, ways), faixa, RAIO_X + faixa * FAIXA, rz, WAYS);

			// The finish is at (0, 0, -rz), where the lane runs toward +x (yaw 90).
			GameObject spot = Child(root, "Grid" + faixa, new Vector3(-RECUO_GRID, 0f, -rz));
			spot.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			pista.grid[faixa] = spot;
		}

		Podium();
		return pista;
	}

	/// <summary>Podium in the infield, facing the straight (-z); Instanciador finds them by name.</summary>
	static void Podium()
	{
		string[] podio = { "First", "Second", "Tird", "Forth" };
		for (int i = 0; i < 4; i++) {
			GameObject spot = new GameObject(podio[i]);
			spot.transform.position = new Vector3(-4.5f + 3f * i, i == 0 ? 1f : 0.5f, -RAIO_Z / 2f);
			spot.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		}
	}

	/// <summary>The 20 car assets, by car id.</summary>
	static GameObject[] Cars()
	{
		GameObject[] carros = new GameObject[20];
		for (int i = 0; i < carros.Length; i++)
			carros[i] = Prefabs.Car(i);
		return carros;
	}

	static FolowCar BuildCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(-RECUO_GRID - 12f, 5f, -RAIO_Z);
		return camera.AddComponent<FolowCar>();
	}

	#endregion

	#region HUD

	/// <summary>
	/// The race HUD (object "HUD", where the EZ GUI buttons send Pause, UnPause, Restart, Quit, Next,
	/// Reslot, ChangeCam0..2): in-race controls and texts under "pai", and the UIPanelManager with
	/// the panels TELA JOGO (racing), TELA PAUSE and TELA PODIUM (results, coins, next).
	/// </summary>
	static HUDController BuildHud(FolowCar cam)
	{
		GameObject root = new GameObject("HUD");
		HUDController hud = root.AddComponent<HUDController>();
		hud.cam = cam;

		// In-race controls, switched off at the finish.
		GameObject pai = Obj("pai", root);
		hud.pai = pai;
		hud.velocimeterdigi = Slider(pai, "velocimeterdigi");
		hud.acelerador = Slider(pai, "acelerador");
		hud.Dpad = Obj("Dpad", pai);
		hud.volante = Slider(hud.Dpad, "volante");
		hud.volantinho = Obj("volantinho", hud.Dpad).transform;
		hud.menuTemp = Button(pai, "Reslot");
		hud.Nitro = Text(pai, "Nitro", "", true);
		hud.Lap = Text(pai, "Lap", "1", true);
		hud.lapTotalGame = Text(pai, "lapTotalGame", "4", true);
		hud.Position = Text(pai, "Position", "1", true);
		hud.totalPositGame = Text(pai, "totalPositGame", "4", true);
		hud.TotalTime = Text(pai, "TotalTime", "", true);
		hud.BestLap = Text(pai, "BestLap", "", true);
		hud.CurrLap = Text(pai, "CurrLap", "", true);
		hud.RestartDesabilitado_txt = Obj("RestartDesabilitado_txt", pai);
		foreach (UIRadioBtn radio in Radios(pai, "Cameras", hud, null, "ChangeCam0", "ChangeCam1", "ChangeCam2"))
			radio.methodToInvoke = radio.name;

		hud.manager = Add<UIPanelManager>("UIPanelManager", root);
		Panel(hud.manager, "TELA JOGO");

		GameObject pause = Panel(hud.manager, "TELA PAUSE").gameObject;
		ChangePanel(Button(pause, "Resume").gameObject, "TELA JOGO");
		Button(pause, "Restart");
		Button(pause, "Quit");

		GameObject podium = Panel(hud.manager, "TELA PODIUM").gameObject;
		hud.BestLapFim = Text(podium, "BestLapFim", "", true);
		hud.record = Text(podium, "RECORD", "NEW RECORD", true).gameObject;
		hud.next = Button(podium, "Next").gameObject;
		Text(hud.next, "NextLabel", "NEXT TRACK", true);
		Button(podium, "Restart");
		Button(podium, "Quit");

		GameObject moedas = Obj("MOEDAS", podium);
		hud.moeadasPanelInfo = moedas;
		hud.moedasGanhasPosicao = Text(moedas, "moedasGanhasPosicao", "0", true);
		hud.moedasGanhasRecord = Text(moedas, "moedasGanhasRecord", "0", true);
		hud.moedasGanhasTotal = Text(Obj("TOTAL", moedas), "moedasGanhasTotal", "0", true);

		GameObject ghostMoedas = Obj("MOEDAS GHOST", podium);
		hud.ghostMoedasPanelInfo = ghostMoedas;
		hud.ghostMoedasGanhasPosicao = Text(ghostMoedas, "ghostMoedasGanhasPosicao", "0", true);
		hud.ghostMoedasGanhasRecord = Text(ghostMoedas, "ghostMoedasGanhasRecord", "0", true);
		hud.ghostMoedasGanhasMelhorTempo = Text(ghostMoedas, "ghostMoedasGanhasMelhorTempo", "0", true);
		hud.ghostMoedasGanhasTotal = Text(Obj("TOTAL", ghostMoedas), "ghostMoedasGanhasTotal", "0", true);
		return hud;
	}

	#endregion
}
