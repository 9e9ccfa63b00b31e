/*
 * Drives the networked race for the local player. Start finds the four podium spots. StartCar must
 * then spawn this player's car over the network and wire the camera, HUD and waypoints to it.
 * Update runs the countdown once ServerControl reports StartRace and a car exists, then sends
 * StartEngine. When Finished is set, Update places every player's car on the podium by the
 * position stored in its CommonData.
 */
using UnityEngine;

public class InstanciadorNetwork : MonoBehaviour
{
	
	public GameObject[] carros;
	public GameObject[] posicoes;
	public GameObject[] ingamecars;
	public GameObject[] Waypoints;
	public GameObject mycar;
	public ServerControl 			Servercontroler;
	public acelera 					script;
	public GameObject 				PlayerWay;	
	public AudioSource				Beep;
	public OficialTimer[]	OficialT;
	public int playercar;
	public int playerposition;
	public bool auto;
	public HUDController HUD;
	public FolowCar Cam;
	public bool Started;
	public bool	Finished;
	public int 					passby;
	
	/// <summary>
	/// Filled on the first finished frame and not searched again after that.
	/// </summary>
	private CommonData[] dados;
	private OficialTimer[] timers;
	
	public float countdown = 5;
	
	public Transform[] SpotPosition = new Transform[4];
		
	// Use this for initialization
	void Start ()
	{
		Finished			= false;
		
		SpotPosition 			= new Transform[4];
		SpotPosition[0]			= GameObject.Find("First").transform;
		SpotPosition[1]         = GameObject.Find("Second").transform;
		SpotPosition[2]			= GameObject.Find("Tird").transform;
		SpotPosition[3]			= GameObject.Find("Forth").transform; 
		
	}

	public void StartCar (int largada)	{
		// Spawned with Network.Instantiate in group 0, so the car appears for every connected
		// peer. largada picks the grid slot, timer entry and waypoint set.
		mycar 					= (GameObject)Network.Instantiate(carros[MainScript.Equipamentos[0]],posicoes[largada].transform.position, posicoes[largada].transform.rotation, 0);  
		OficialT[largada]		= (OficialTimer)mycar.GetComponent("OficialTimer");
		script					= (acelera)mycar.GetComponent("acelera");
		Cam.target				= mycar;
		Cam.targetfront			= mycar.transform.FindChild("train");
		Cam.targetacel			= mycar.GetComponent<acelera>();
		HUD.Playercar			= script;
		HUD.PlayerStatus		= OficialT[largada];
		script.Waypoint			= Waypoints[largada];
	}
	
	void OnConnectedToServer()
	{

	}
		
	// Update is called once per frame
	void Update ()
	{	
		if (Finished)		{	
			Cam.cameran	= 4;
			if(dados == null){
				// The lookups run only while these fields are null, so they happen once.
				dados = (CommonData[])FindSceneObjectsOfType(typeof(CommonData));
			}
			if(timers == null){
				timers = (OficialTimer[])FindSceneObjectsOfType(typeof(OficialTimer));
			}
			for(int i=0; i<dados.Length; i ++)		{	
				// position is 1-based, so position 1 maps to SpotPosition[0], the First spot.
				// Entries with no car object or position 0 are skipped.
				if(  dados[i].off  && dados[i].position > 0){ 
					dados[i].off.transform.position = SpotPosition[dados[i].position-1].position;
					dados[i].off.transform.rotation = SpotPosition[0].rotation;
					dados[i].off.rigidbody.isKinematic = true;
					acelera script			= (acelera)dados[i].off.GetComponent("acelera");
					script.onlinemode		= true;
				}			
			}
			for (int k =0; k< timers.Length; k++)	{	
					// Gravity is turned off on every timed car, not only the ones placed on the
					// podium.
					timers[k].rigidbody.useGravity = false;
			}
		}
		
		// No flag is set after the start, so StartEngine is sent again on every frame once
		// countdown reaches zero or less.
		if(Servercontroler.StartRace && mycar != null)		{
			
			if (countdown > 0) {
				countdown-= Time.deltaTime/8 ; 
				
					if (Mathf.RoundToInt(countdown)==passby)		{
						passby = Mathf.RoundToInt(countdown)-1;
						if (Mathf.RoundToInt(countdown) == 0) Beep.pitch = 2; 
						if(!Beep.isPlaying) Beep.Play();	
				}
			
			} else		mycar.SendMessage("StartEngine");
			
		}
		
	}
	
	
	
	
}
