/*
 * Switches the track editor into a test drive and back. StartTest turns off the editor script,
 * shows the TEST panel, moves the test camera to the main camera's pose and spawns the player's
 * equipped car. It links that car to the HUD, the camera and a random waypoint set, then starts
 * it. EndTest restores the editor, its panel and the full camera view, and removes the car and its
 * shadow.
 */
using UnityEngine;

public class TestaTrack : MonoBehaviour {
	

	public UIPanelManager panelManager;
	public Camera mainCam;
	public Camera testTrackCam;
	public FolowCar  camscript;
	public MonoBehaviour editorScript;
	public HUDController hudController;

	public GameObject[] carrosList;
	public GameObject[] Waypoints;

	public GameObject sombra;
	
	private GameObject carro;
	
	void StartTest(){

		editorScript.enabled = false;
		panelManager.BringIn("TEST");

		testTrackCam.transform.position = mainCam.transform.position;
		testTrackCam.transform.rotation = mainCam.transform.rotation;
		
		// 256 is bit 8 of the layer mask, so the main camera renders only layer 8 during the test.
		mainCam.cullingMask = 256;
		testTrackCam.gameObject.SetActiveRecursively(true);
		
		// The modulo gives a waypoint set from 0 to 3. Only its x coordinate is used, and y and z
		// come from this object.
		int indexWay = Random.Range (0, 20) % 4;
		Vector3 posIni = transform.position;
		posIni.x = Waypoints [indexWay].transform.position.x;
		carro	= (GameObject)Instantiate(carrosList[MainScript.Equipamentos[0]],
		                              posIni, transform.rotation);		
		acelera script = carro.GetComponent<acelera>();
		script.player			= true;
		hudController.Playercar	= script;
		carro.name 				= carro.name + "player";
		camscript.target 		= carro ;
		camscript.targetfront 	= carro.transform.FindChild("train");
		camscript.targetacel	= script;

		script.Waypoint 		= Waypoints[indexWay];

		carro.SendMessage("StartEngine");

	}

	void EndTest(){
		editorScript.enabled = true;
		panelManager.BringIn("EDITOR");
		
		// -1 sets every mask bit, so the main camera renders all layers again.
		mainCam.cullingMask =  -1;
		testTrackCam.gameObject.SetActiveRecursively(false);

		// The car's own shadow (acelera.sombra) is destroyed along with the car.
		sombra = carro.GetComponent<acelera>().sombra;

		Destroy (carro);

		Destroy (sombra);

		sombra = null;
	}



}
