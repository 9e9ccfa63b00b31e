using UnityEngine;
using static Build;

/// <summary>
/// The records scenes TrackRecordsSelection* (the menu's Records buttons load them): the record
/// viewer with its texts, bars, car list and preview anchor. And the scene IACar: cars driven by
/// IACar round four lanes of linked waypoints, the player's car toward the tapped point. Blank art.
/// </summary>
public static class RecordsScenes
{
	/// <summary>Waypoints per lane, waypoints per sector, and the oval's half-lengths (lane 0).</summary>
	const int WAYS = 16, SECTOR = 4;
	const float RAIO_X = 400f, RAIO_Z = 250f, FAIXA = 6f;

	public static void Register()
	{
		foreach (string categoria in new[] { "Novice", "Advanced", "Pro", "Extra", "Player" })
			EngineHost.RegisterScene("TrackRecordsSelection" + categoria, BuildRecords);
		EngineHost.RegisterScene("IACar", BuildIACar);
	}

	/// <summary>The object "RecordViewer": UpdateRecordInfo(record) fills it, back() closes the preview.</summary>
	public static void BuildRecords()
	{
		GameObject root = new GameObject("RecordViewer");
		RecordViewer viewer = root.AddComponent<RecordViewer>();
		viewer.name = Text(root, "Name");
		viewer.bestLap = Text(root, "BestLap");
		viewer.date = Text(root, "Date");
		viewer.time = Text(root, "Hour");
		viewer.pos = Text(root, "Place");
		viewer.grip = Slider(root, "Grip");
		viewer.handling = Slider(root, "Handling");
		viewer.speed = Slider(root, "Speed");
		viewer.listaDeCarros = new GameObject[MainScript.nomesCarrosBD.Length];
		for (int i = 0; i < viewer.listaDeCarros.Length; i++)
			viewer.listaDeCarros[i] = Prefabs.Car(i);
		viewer.pontoDoCarro = Child(root, "CarAnchor", new Vector3(0f, 0f, 10f));
	}

	/// <summary>
	/// "CarroIA" on lane 0's grid spot and "CarroPlayer" (player, wayfolow) on lane 3's with its tap
	/// target "PlayerWay" (clickmove) under the camera looking down; StartEngine starts each.
	/// </summary>
	public static void BuildIACar()
	{
		GameObject[] largada = new GameObject[4];
		for (int faixa = 0; faixa < 4; faixa++)
			largada[faixa] = OvalLane(null, faixa, RAIO_X + faixa * FAIXA, RAIO_Z + faixa * FAIXA, WAYS);

		AICar("CarroIA", new Vector3(-20f, 0f, -RAIO_Z), largada);
		IACar player = AICar("CarroPlayer", new Vector3(-20f, 0f, -RAIO_Z - 3 * FAIXA), largada);
		player.car.player = true;
		player.car.wayfolow = true;
		player.PlayerWay = new GameObject("PlayerWay");
		player.PlayerWay.AddComponent<clickmove>();

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = player.transform.position + Vector3.up * 200f;
		camera.transform.rotation = Quaternion.Euler(90f, 90f, 0f);	// screen up = +x, the grid's heading
	}

	static IACar AICar(string name, Vector3 posicao, GameObject[] largada)
	{
		GameObject go = new GameObject(name);
		go.tag = "Car";
		go.transform.position = posicao;
		go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 20f;
		body.drag = 0.5f;
		go.AddComponent<Collider>();
		IACar ia = go.AddComponent<IACar>();
		ia.car = go.AddComponent<Car>();
		ia.Waypoints = (GameObject[])largada.Clone();
		ia.IdealLap = new int[WAYS];
		ia.IdealLapAcell = new int[WAYS];
		ia.Currentsector = new int[SECTOR];
		ia.CurrentsectorAcell = new int[SECTOR];
		// The last sector of a lap closes on the waypoint before the finish, so one more slot.
		ia.IdealSectorTimes = new float[WAYS / SECTOR + 1];
		return ia;
	}
}
