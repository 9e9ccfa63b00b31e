using UnityEngine;

/// <summary>
/// The race scenes: Pista00..Pista19 and PistaPlayer (a single race, Instanciador) and Multiplayer
/// (the online race, InstanciadorNetwork + ServerControl). Each is a plain oval of four lanes of
/// waypoints on the ground (y = 0), the grid behind the finish line, the podium spots, the camera
/// and the race HUD with its panels. Blank art.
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
		FolowCar cam = BuildCamera();
		HUDController hud = BuildHud(cam);

		GameObject control = new GameObject("Instanciador");
		Instanciador inst = control.AddComponent<Instanciador>();
		inst.carros = Cars();
		inst.posicoes = pista.grid;
		inst.ingamecars = new GameObject[4];
		inst.Waypoints = pista.largada;
		inst.OficialT = new OficialTimer[4];
		inst.Beep = Prefabs.Child(control, "Beep", Vector3.zero).AddComponent<AudioSource>();
		inst.passby = 3;	// beeps at 3, 2, 1, then the start beep at 0
		inst.HUD = hud;
		inst.Cam = cam;
		control.AddComponent<PositionControl>();
	}

	/// <summary>
	/// The race on the custom track chosen in TrackselectionPlayer (PistaPlayerEd): the same race as
	/// BuildRace; its pieces are blank art, so the lanes are the plain oval.
	/// </summary>
	public static void BuildPistaPlayer()
	{
		BuildRace("PistaPlayer");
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
		inet.Beep = Prefabs.Child(control, "Beep", Vector3.zero).AddComponent<AudioSource>();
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
		GameObject ways = Prefabs.Child(root, "Waypoints", Vector3.zero);
		for (int faixa = 0; faixa < 4; faixa++) {
			GameObject lane = Prefabs.Child(ways, "Lane" + faixa, Vector3.zero);
			float rx = RAIO_X + faixa * FAIXA, rz = RAIO_Z + faixa * FAIXA;
			nextWay[] lista = new nextWay[WAYS];
			for (int k = 0; k < WAYS; k++) {
				float ang = -Mathf.PI / 2f + 2f * Mathf.PI * k / WAYS;
				Vector3 p = new Vector3(rx * Mathf.Cos(ang), 0f, rz * Mathf.Sin(ang));
				lista[k] = Prefabs.Child(lane, "Way" + faixa + "_" + k, p).AddComponent<nextWay>();
			}
			for (int k = 0; k < WAYS; k++)
				lista[k].Proximo = lista[(k + 1) % WAYS].gameObject;
			lista[0].finish = true;
			pista.largada[faixa] = lista[0].gameObject;

			// The finish is at (0, 0, -rz), where the lane runs toward +x (yaw 90).
			GameObject spot = Prefabs.Child(root, "Grid" + faixa, new Vector3(-RECUO_GRID, 0f, -rz));
			spot.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			pista.grid[faixa] = spot;
		}

		// Podium in the infield, facing the straight (-z); Instanciador finds them by name.
		string[] podio = { "First", "Second", "Tird", "Forth" };
		for (int i = 0; i < 4; i++) {
			GameObject spot = new GameObject(podio[i]);
			spot.transform.position = new Vector3(-4.5f + 3f * i, i == 0 ? 1f : 0.5f, -RAIO_Z / 2f);
			spot.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		}
		return pista;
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
		GameObject pai = Prefabs.Child(root, "pai", Vector3.zero);
		hud.pai = pai;
		hud.velocimeterdigi = Slider(pai, "velocimeterdigi");
		hud.acelerador = Slider(pai, "acelerador");
		hud.Dpad = Prefabs.Child(pai, "Dpad", Vector3.zero);
		hud.volante = Slider(hud.Dpad, "volante");
		hud.volantinho = Prefabs.Child(hud.Dpad, "volantinho", Vector3.zero).transform;
		hud.menuTemp = Prefabs.Child(pai, "Reslot", Vector3.zero).AddComponent<UIButton>();
		hud.Nitro = Text(pai, "Nitro", "");
		hud.Lap = Text(pai, "Lap", "1");
		hud.lapTotalGame = Text(pai, "lapTotalGame", "4");
		hud.Position = Text(pai, "Position", "1");
		hud.totalPositGame = Text(pai, "totalPositGame", "4");
		hud.TotalTime = Text(pai, "TotalTime", "");
		hud.BestLap = Text(pai, "BestLap", "");
		hud.CurrLap = Text(pai, "CurrLap", "");
		hud.RestartDesabilitado_txt = Prefabs.Child(pai, "RestartDesabilitado_txt", Vector3.zero);
		GameObject cameras = Prefabs.Child(pai, "Cameras", Vector3.zero);
		for (int i = 0; i < 3; i++) {
			UIRadioBtn radio = Prefabs.Child(cameras, "ChangeCam" + i, Vector3.zero).AddComponent<UIRadioBtn>();
			radio.methodToInvoke = "ChangeCam" + i;
			radio.scriptWithMethodToInvoke = hud;
		}

		GameObject managerObj = Prefabs.Child(root, "UIPanelManager", Vector3.zero);
		hud.manager = managerObj.AddComponent<UIPanelManager>();
		Panel(managerObj, "TELA JOGO");

		GameObject pause = Panel(managerObj, "TELA PAUSE");
		Button(pause, "Resume").AddComponent<UIBtnChangePanel>().panel = "TELA JOGO";
		Button(pause, "Restart");
		Button(pause, "Quit");

		GameObject podium = Panel(managerObj, "TELA PODIUM");
		hud.BestLapFim = Text(podium, "BestLapFim", "");
		hud.record = Text(podium, "RECORD", "NEW RECORD").gameObject;
		hud.next = Button(podium, "Next");
		Text(hud.next, "NextLabel", "NEXT TRACK");
		Button(podium, "Restart");
		Button(podium, "Quit");

		GameObject moedas = Prefabs.Child(podium, "MOEDAS", Vector3.zero);
		hud.moeadasPanelInfo = moedas;
		hud.moedasGanhasPosicao = Text(moedas, "moedasGanhasPosicao", "0");
		hud.moedasGanhasRecord = Text(moedas, "moedasGanhasRecord", "0");
		hud.moedasGanhasTotal = Text(Prefabs.Child(moedas, "TOTAL", Vector3.zero), "moedasGanhasTotal", "0");

		GameObject ghostMoedas = Prefabs.Child(podium, "MOEDAS GHOST", Vector3.zero);
		hud.ghostMoedasPanelInfo = ghostMoedas;
		hud.ghostMoedasGanhasPosicao = Text(ghostMoedas, "ghostMoedasGanhasPosicao", "0");
		hud.ghostMoedasGanhasRecord = Text(ghostMoedas, "ghostMoedasGanhasRecord", "0");
		hud.ghostMoedasGanhasMelhorTempo = Text(ghostMoedas, "ghostMoedasGanhasMelhorTempo", "0");
		hud.ghostMoedasGanhasTotal = Text(Prefabs.Child(ghostMoedas, "TOTAL", Vector3.zero), "ghostMoedasGanhasTotal", "0");
		return hud;
	}

	/// <summary>A SpriteText with its renderer and material (the ghost's name label copies BestLap's).</summary>
	static SpriteText Text(GameObject parent, string name, string text)
	{
		GameObject go = Prefabs.Child(parent, name, Vector3.zero);
		go.AddComponent<MeshRenderer>().material = Prefabs.BlankMaterial();
		SpriteText sprite = go.AddComponent<SpriteText>();
		sprite.Text = text;
		return sprite;
	}

	/// <summary>A UISlider with its knob (a UIButton child).</summary>
	static UISlider Slider(GameObject parent, string name)
	{
		GameObject go = Prefabs.Child(parent, name, Vector3.zero);
		Prefabs.Child(go, "knob", Vector3.zero).AddComponent<UIButton>();
		return go.AddComponent<UISlider>();
	}

	static GameObject Button(GameObject parent, string name)
	{
		GameObject go = Prefabs.Child(parent, name, Vector3.zero);
		go.AddComponent<UIButton>();
		return go;
	}

	static GameObject Panel(GameObject manager, string name)
	{
		GameObject go = Prefabs.Child(manager, name, Vector3.zero);
		go.AddComponent<UIPanel>();
		return go;
	}

	#endregion
}
