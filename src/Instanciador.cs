/*
 * Runs a local four-car race. Start picks the player's grid slot from downloaded ghost data, a
 * debug setting or at random, and spawns the player's equipped model there. It gives the other
 * slots random distinct models and links each car to its timer, waypoint set, camera and HUD.
 * Update counts down with beeps, sends StartEngine to every car and the ghost, then starts ghost
 * recording and marks the race started. Once PositionControl sets Finished, Update freezes the
 * cars on the podium spots. LoadGhostCar builds a translucent, collision-free copy of the ghost
 * car that replays the recorded events.
 */
using UnityEngine;
using System;

public class Instanciador : MonoBehaviour
{
	
	public GameObject[] 		carros;
	public GameObject[] 		posicoes;
	public GameObject[] 		ingamecars;
	public GameObject[] 		Waypoints;
	public GameObject 			PlayerWay;
	public AudioSource			Beep;
	public OficialTimer[]		OficialT;
	public int 					playercar;
	public int 					playerposition;
	public bool 				auto;
	public HUDController 		HUD;
	public FolowCar 			Cam;
	public bool 				Started;
	public bool					Finished;
	public int					passby;
	public OficialTimer			player;
	
	/// <summary>
	/// Update lowers this by deltaTime/8 each frame, so the default 5 lasts about 40 seconds before
	/// the engines start.
	/// </summary>
	public float countdown = 5;
	
	public Transform[] SpotPosition = new Transform[4];
	/// <summary>
	/// Model index already taken by each slot. -1 marks a free slot, and no random pick from 0 to
	/// 15 can match it.
	/// </summary>
	private int[] prev = {-1,-1,-1,-1};
		
	// Use this for initialization
	void Start ()
	{
		GameObject musicLoad = (GameObject)Resources.Load ("Music1");
		GameObject musicObj = (GameObject)Instantiate (musicLoad);
		MusicControl music = musicObj.GetComponent ("MusicControl") as MusicControl;
		music.inst = this;
		playercar = -1;
		
		GhostModeFromServer ghostMode = null;
		if (MainScript.GhostModeEnabled && MainScript.GhostDataLoadedSucessful) {
			GameObject ghostModeObj = GameObject.Find (MainScript.KEY_CURRENT_GHOST_MODE_DATA);
			if (ghostModeObj != null) {
				ghostMode = ghostModeObj.GetComponent<GhostModeFromServer> ();
				if (ghostMode != null) {
					// TryParse writes 0 when it fails, so an unreadable slot number puts the
					// player in slot 0.
					int.TryParse (ghostMode.GhostData.SlotNumber, out playercar);
				}
			}
		} else if (MainScript.DEBUGGING) {
			playercar = MainScript.SlotNumber;
		} else
			playercar = UnityEngine.Random.Range (0, 4);
		
		// Reserving the player's model first keeps the other cars from drawing the same one.
		prev [playercar] = MainScript.Equipamentos [0];
		
		for (int j =0; j<4; j++) {
			if (j == playercar) {
				ingamecars[j] 	= (GameObject)Instantiate(carros[MainScript.Equipamentos[0]],posicoes[j].transform.position, posicoes[j].transform.rotation);
				player			= ingamecars[j].GetComponent<OficialTimer>();
			}
			else  {
				int pic;
				// Redraws until pic matches no entry of prev. The inner loop leaves k equal to
				// prev.Length only when nothing matched, so all four slots end up with different
				// models.
				do {
					pic = UnityEngine.Random.Range (0, 16);
					int k;
					for (k = 0; k < prev.Length; k++) {
						if (prev [k] == pic)
							break;
					}
					if (k == prev.Length)
						break;
				} while (true);
				prev [j] = pic;
				ingamecars[j] = (GameObject)Instantiate(carros[pic],posicoes[j].transform.position, posicoes[j].transform.rotation);
			}
			
			OficialT[j] 		   = (OficialTimer)ingamecars[j].GetComponent("OficialTimer");
			acelera script			= (acelera)ingamecars[j].GetComponent("acelera");
			if (j == playercar)  {
				 ingamecars[j].name 		= ingamecars[j].name + "player";
				script.player			= true;
				script.carenagem 		= MainScript.Equipamentos[0];
				Cam.target 				= ingamecars[j];
				Cam.targetfront 		= ingamecars[j].transform.FindChild("train");
				Cam.targetacel			= ingamecars[j].GetComponent<acelera>();
				HUD.Playercar			= script;
				HUD.PlayerStatus		= OficialT[j];
			}
			// Slot j follows Waypoints[j] and is told its own index.
			script.Waypoint 		= Waypoints[j];
			script.slot 			= j;  
			
			// The ghost is built after the player's car so it can copy that car's starting pose.
			if (j == playercar && MainScript.GhostModeEnabled && MainScript.GhostDataLoadedSucessful && ghostMode != null) {
				LoadGhostCar(ghostMode, ingamecars[j].transform);
			}
			
		}
		
		// Podium spots found by scene object name. Update puts index 0 for first place and uses
		// its rotation for every car.
		SpotPosition 			= new Transform[4];
		SpotPosition[0]			= GameObject.Find("First").transform;
		SpotPosition[1]         = GameObject.Find("Second").transform;
		SpotPosition[2]			= GameObject.Find("Tird").transform;
		SpotPosition[3]			= GameObject.Find("Forth").transform;
		
	}
	
	// Update is called once per frame
	void Update ()
	{	

		if (Finished)		{
			playerposition 			= HUD.PlayerStatus.position;
			Cam.cameran				= 3;
	
			// This repeats every frame while Finished is set. Each car is made kinematic and moved
			// to the spot whose index matches its timer's index in OficialT. PositionControl sorts
			// that same array in place, so the index is the finishing order. Example: a timer
			// sorted to OficialT[2] sends its car to the Tird spot.
			for(int i=0; i < ingamecars.Length; i ++)			{		
				ingamecars[i].rigidbody.isKinematic = true;				
				for (int k =0; k< OficialT.Length; k++)	{

					if (ingamecars[i].GetInstanceID() == OficialT[k].Whois().GetInstanceID())	{
						ingamecars[i].transform.position = SpotPosition[k].position;
						ingamecars[i].transform.rotation = SpotPosition[0].rotation;
	
						acelera script			= (acelera)ingamecars[i].GetComponent("acelera");
						script.onlinemode		= true;
					}		
				}
			}
			
		}
		
		if (!Started)		{
			if (countdown > 0) {
				countdown-= Time.deltaTime/8; 
				
					// One beep per whole number. Example: with passby 4, countdown 4.3 rounds to
					// 4, so passby becomes 3 and a beep plays. The next beep waits until the value
					// rounds to 3, and the final beep at 0 plays at pitch 2.
					if (Mathf.RoundToInt(countdown)==passby)		{
						passby = Mathf.RoundToInt(countdown)-1;
						if (Mathf.RoundToInt(countdown) == 0) Beep.pitch = 2; 
						if(!Beep.isPlaying) Beep.Play();	
				}
			
			} else		{
				// Started is set in this same branch, so StartEngine goes out only once. Null
				// entries are skipped.
				for (int i =0; i< ingamecars.Length; i++)	{
					if (ingamecars[i] != null) ingamecars[i].SendMessage("StartEngine");
				}
				if(ghostCar != null) ghostCar.SendMessage ("StartEngine");
				if (HUD.recordGameplay != null && MainScript.GhostModeEnabled) HUD.recordGameplay.StartRecording (0.0f);
				HUD.raceStarted = true;
				Started = true;	
			}
		}
		
	}

	/// <summary>
	/// Set by LoadGhostCar. It stays null when there is no ghost data, and Update checks that
	/// before starting it.
	/// </summary>
	public GameObject ghostCar;



	private bool LoadGhostCar (GhostModeFromServer ghostModeFromServer, Transform initial)
	{
		
		GhostTrackInfo ghostTrackInfo = ghostModeFromServer.GhostData;
		int ghostWheelCode = 0;
		int ghostCarCode = 0;
		// A failed parse leaves 0, so bad data gives car 0, tyre 0 and a best time of 0 on the
		// HUD.
		int.TryParse(ghostTrackInfo.IdCar, out ghostCarCode);
		int.TryParse (ghostTrackInfo.IdTire, out ghostWheelCode);
		
		float totalTimeBestLap = 0.0f;
		float.TryParse(ghostTrackInfo.TotalTime, out totalTimeBestLap);
		
		HUD.ghostMelhorTempo = totalTimeBestLap;
		
		GameObject carroGhost = (GameObject)Instantiate (carros [ghostCarCode]);
		carroGhost.transform.position = initial.position;
		carroGhost.transform.rotation = initial.rotation;
		carroGhost.name += "Ghost";
		// With its collider and sound off, the ghost cannot touch the other cars and stays silent.
		carroGhost.collider.enabled = false;
		carroGhost.audio.enabled = false;
		acelera aceleraScript = carroGhost.GetComponent<acelera> ();
		aceleraScript.onlinemode = true;
		aceleraScript.CriarRodas (ghostWheelCode);
		// The driving component builds the ghost's wheels first and is then removed, so the ghost
		// only replays events. Unity carries out Destroy at the end of the frame.
		Destroy(carroGhost.GetComponent<acelera>());
		
		MeshRenderer[] meshes = carroGhost.GetComponentsInChildren<MeshRenderer> ();
		
		Shader shaderTransparent = Shader.Find("Transparent/Diffuse");
		if (meshes != null && meshes.Length > 0) {
			for (int j = 0; j < meshes.Length; j++) {
				// Each renderer gets a copy of its material, switched to Transparent/Diffuse with
				// white at 0.4 alpha, so the ghost looks translucent.
				Material materialTransparent = new Material(meshes[j].material);
				materialTransparent.shader = shaderTransparent;
				materialTransparent.color = new Color (1, 1, 1, 0.4f);
				meshes[j].material = materialTransparent;			
			}
		}
		
		carroGhost.GetComponent<AudioListener> ().enabled = false;
		carroGhost.AddComponent<GhostMode>();
		GhostMode ghostMode = carroGhost.GetComponent<GhostMode> ();

		GameObject nameObject = new GameObject("NameLabel");
		nameObject.AddComponent<MeshRenderer>();
		nameObject.renderer.material = HUD.BestLap.renderer.material;
		nameObject.AddComponent<SpriteText>();
		SpriteText nameText = nameObject.GetComponent<SpriteText>();
		nameText.Text = ghostTrackInfo.PlayerName;
		nameText.characterSize = 15;
		// A new GameObject starts at the origin, so += puts the label at the car's position plus 1
		// on x and 3 on y. It is then parented to the car so it moves with it.
		nameObject.transform.position += new Vector3(carroGhost.transform.position.x + 1, carroGhost.transform.position.y + 3, carroGhost.transform.position.z);
		nameObject.transform.parent = carroGhost.transform;
		
		ghostMode.nameLbl = nameObject;

		carroGhost.AddComponent<RecordGameplay>();
		RecordGameplay recordGameplay = carroGhost.GetComponent<RecordGameplay> ();
		// The server's replay events go into a recorder. Replay reads from that recorder, and
		// GhostMode and the HUD hold references to the same Replay.
		recordGameplay.SetEventList (ghostModeFromServer.ReplayData);

		carroGhost.AddComponent<Replay> ();
		Replay replay = carroGhost.GetComponent<Replay> ();
		replay.recorder = recordGameplay;
		replay.ghostMode = ghostMode;

		ghostMode.replay = replay;

		HUD.ghostReplay = replay;

		this.ghostCar = carroGhost;
		HUD.ghostCar = carroGhost;
		 
		// Always returns true, and Start ignores the result.
		return true;
	}

}
