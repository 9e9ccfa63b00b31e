using UnityEngine;
using static Build;

/// <summary>
/// The assets the game loads by name (Resources.Load) or links in the inspector: the 20 cars, the
/// tyre models, the shadows, the race music, the car icons, textures and models. Blank art: plain
/// objects with a MeshRenderer and a Material where src/ reads materials, 1x1 textures.
/// </summary>
public static class Prefabs
{
	/// <summary>Car asset names, in the order of MainScript.nomesCarrosBD (the car ids).</summary>
	static readonly string[] carNames = MainScript.nomesCarrosBD;

	/// <summary>Icon names by car id, as Record.GetCarIconeGameObject loads them.</summary>
	static readonly string[] iconNames = {
		"orient", "trotter", "luxe", "snake", "speedX", "stealth", "daytona", "champion", "formula", "rita",
		"fort", "lee", "maranello", "speedster", "bugger", "greaser", "cabriolet_f", "cabriolet", "indy", "wing"
	};

	/// <summary>Texture and model base names (ids 0..11) of Record.GetCarTexture / GetCarGameObject.</summary>
	static readonly string[] modelNames = {
		"orient", "luxe", "trotter", "snake", "speedX", "stealth", "daytona", "formula", "champion", "cadilac",
		"dodge", "ford"
	};

	const int FORMULA = 8;
	const int INDY = 18;

	public static void Register()
	{
		for (int i = 0; i < carNames.Length; i++) {
			int id = i;
			EngineHost.RegisterPrefab("cars/" + carNames[id], () => BuildCar(id));
		}
		for (int i = 1; i <= 7; i++) {
			string name = "roda" + i;
			EngineHost.RegisterPrefab(name, () => Model(name));
		}
		foreach (string name in new[] { "Sombra", "Sombra_F1", "Sombra_Indy" }) {
			string shadow = name;
			EngineHost.RegisterPrefab(shadow, () => Shadow(shadow));
		}
		EngineHost.RegisterPrefab("Music1", BuildMusic);
		foreach (string icon in iconNames) {
			string name = "icones carros/icone " + icon;
			EngineHost.RegisterPrefab(name, () => Model(name));
		}
		foreach (string model in modelNames) {
			string baseName = model;
			EngineHost.RegisterPrefab("cars/Model/" + baseName + "MODEL", () => Model(baseName + "MODEL"));
			foreach (string device in new[] { "", "HD" })
				EngineHost.RegisterPrefab("cars/Texture/" + baseName + device, () => new Texture2D(1, 1));
		}
	}

	/// <summary>The car asset of that id (0..19), for the inspector arrays of the scene builders.</summary>
	public static GameObject Car(int i)
	{
		return (GameObject)Resources.Load("cars/" + carNames[i]);
	}

	/// <summary>A shadow: the object acelera moves under the car, with the one child it scales and turns.</summary>
	static GameObject Shadow(string name)
	{
		GameObject shadow = new GameObject(name);
		Model("shadow", shadow);
		return shadow;
	}

	/// <summary>The race music: MusicControl plays its AudioSource while the race runs.</summary>
	static GameObject BuildMusic()
	{
		GameObject music = new GameObject("Music1");
		music.AddComponent<AudioSource>().loop = true;
		music.AddComponent<MusicControl>();
		return music;
	}

	/// <summary>
	/// A slot car as acelera, OficialTimer and WayFolow read it: Rigidbody, Collider, the engine and
	/// tyre AudioSources, an AudioListener (enabled for the player only), four WheelColliders (2 and 3
	/// the driven rear ones), the "train" child the camera looks ahead to, a body with its material.
	/// </summary>
	static GameObject BuildCar(int id)
	{
		GameObject car = new GameObject(carNames[id]);
		car.AddComponent<MeshRenderer>().material = BlankMaterial();
		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = 20f;
		body.drag = 0.5f;
		body.angularDrag = 0.05f;
		car.AddComponent<Collider>();
		AudioSource motor = car.AddComponent<AudioSource>();
		AudioSource peel = car.AddComponent<AudioSource>();
		motor.loop = peel.loop = true;
		AudioListener listener = car.AddComponent<AudioListener>();
		listener.enabled = false;
		car.AddComponent<NetworkView>();

		Model("carroceria", car);
		Child(car, "train", new Vector3(0f, 0.5f, 4f));

		Vector3[] wheelSpots = {
			new Vector3(-0.6f, 0.3f, 0.9f), new Vector3(0.6f, 0.3f, 0.9f),
			new Vector3(-0.6f, 0.3f, -0.9f), new Vector3(0.6f, 0.3f, -0.9f)
		};
		string[] wheelNames = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
		WheelCollider[] wheels = new WheelCollider[4];
		for (int w = 0; w < 4; w++) {
			wheels[w] = Child(car, wheelNames[w], wheelSpots[w]).AddComponent<WheelCollider>();
			wheels[w].radius = 0.3f;
			wheels[w].suspensionDistance = 0.1f;
		}

		WayFolow guide = car.AddComponent<WayFolow>();
		acelera script = car.AddComponent<acelera>();
		script.ColiderRodas = wheels;
		script.motor = motor;
		script.peel = peel;
		script.audiol = listener;
		script.thiswayfolow = guide;
		script.centrodemassa = new Vector3(0f, -0.2f, 0f);
		script.AjustedaSombra = Vector3.one;
		script.sombradef1 = id == FORMULA;
		script.sombraindy = id == INDY;
		car.AddComponent<OficialTimer>();
		return car;
	}
}
