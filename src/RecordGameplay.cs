using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Records a ghost-mode run as timed events and sends it to the server; on the ghost car it holds
/// the downloaded run's events for its Replay.
/// </summary>
public class RecordGameplay : MonoBehaviour
{
	/// <summary>
	/// One event: the time on the recording's clock, what happened and where the car was.
	/// </summary>
	public class GameplayEvent
	{
		public float time;
		public RecordActions action;
		public Vector3 position;
		public Vector3 eulerAngles;
	}

	private const string GHOST_UPLOAD_URL = MainScript.DOMAIN_SERVER + "/games/htr/ghost_upload.php";

	private List<GameplayEvent> events = new List<GameplayEvent>();

	/// <summary>
	/// The recording's own clock, in game time; it runs only while recording.
	/// </summary>
	private float clock;

	private bool recording;

	public List<GameplayEvent> Events
	{
		get
		{
			return events;
		}
	}

	void Update()
	{
		if (recording)
		{
			clock += Time.deltaTime;
		}
	}

	/// <summary>
	/// Kept only while recording, stamped with the recording's clock.
	/// </summary>
	public void AddAction(RecordActions action, Vector3 position, Vector3 eulerAngles)
	{
		if (!recording)
		{
			return;
		}
		GameplayEvent evento = new GameplayEvent();
		evento.time = clock;
		evento.action = action;
		evento.position = position;
		evento.eulerAngles = eulerAngles;
		events.Add(evento);
	}

	/// <summary>
	/// Starts the clock at the given time.
	/// </summary>
	public void StartRecording(float start)
	{
		clock = start;
		recording = true;
	}

	/// <summary>
	/// Resumes after PauseRecording, the clock going on from where it stopped.
	/// </summary>
	public void StartRecording()
	{
		recording = true;
	}

	public void PauseRecording()
	{
		recording = false;
	}

	/// <summary>
	/// The events to play back (a downloaded run).
	/// </summary>
	public void SetEventList(List<GameplayEvent> lista)
	{
		events = lista ?? new List<GameplayEvent>();
	}

	/// <summary>
	/// Sends the run to the server as a GhostTrackInfo; the server keeps the fastest per track.
	/// </summary>
	public IEnumerator UploadData(float totalTime, int slot)
	{
		GhostTrackInfo info = new GhostTrackInfo();
		info.IdTrack = GhostModeFromServer.GhostTrackID(Application.loadedLevelName);
		// The name the menu shows for the player.
		info.PlayerName = (string.IsNullOrEmpty(MainScript.PlayerName) || MainScript.PlayerName == "PLAYER") ? MainScript.PlayerUserName : MainScript.PlayerName;
		info.TotalTime = totalTime.ToString("R", CultureInfo.InvariantCulture);
		info.Country = MainScript.PlayerCountryCode;
		// Equipamentos holds the car at 0, the chassis at 1, the tyre at 4 and the engine at 8.
		info.IdCar = MainScript.Equipamentos[0].ToString();
		info.IdEngine = MainScript.Equipamentos[8].ToString();
		info.IdChassi = MainScript.Equipamentos[1].ToString();
		info.IdTire = MainScript.Equipamentos[4].ToString();
		info.SlotNumber = slot.ToString();
		info.RawData = EventsToString(events);

		WWWForm form = new WWWForm();
		string[] campos = info.ToStringArray();
		for (int i = 0; i < campos.Length; i++)
		{
			form.AddField("ghost_" + i, campos[i] ?? string.Empty);
		}
		WWW www = new WWW(GHOST_UPLOAD_URL, form);
		yield return www;

		Debug.Log("Ghost upload: " + (string.IsNullOrEmpty(www.error) ? www.text : www.error));
	}

	#region Raw data

	/// <summary>
	/// Events as text: "action,time,x,y,z,ex,ey,ez" each, separated by ';'.
	/// </summary>
	public static string EventsToString(List<GameplayEvent> lista)
	{
		StringBuilder builder = new StringBuilder();
		foreach (GameplayEvent e in lista)
		{
			if (builder.Length > 0)
			{
				builder.Append(';');
			}
			builder.Append((int)e.action);
			foreach (float valor in new float[] { e.time, e.position.x, e.position.y, e.position.z, e.eulerAngles.x, e.eulerAngles.y, e.eulerAngles.z })
			{
				builder.Append(',').Append(valor.ToString("0.##", CultureInfo.InvariantCulture));
			}
		}
		return builder.ToString();
	}

	/// <summary>
	/// Reads EventsToString's text back; an event that does not read is skipped.
	/// </summary>
	public static List<GameplayEvent> EventsFromString(string texto)
	{
		List<GameplayEvent> lista = new List<GameplayEvent>();
		if (string.IsNullOrEmpty(texto))
		{
			return lista;
		}
		foreach (string item in texto.Split(';'))
		{
			string[] partes = item.Split(',');
			if (partes.Length != 8)
			{
				continue;
			}
			int action;
			float[] v = new float[7];
			bool ok = int.TryParse(partes[0], out action);
			for (int i = 0; i < 7 && ok; i++)
			{
				ok = float.TryParse(partes[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
			}
			if (!ok)
			{
				continue;
			}
			GameplayEvent evento = new GameplayEvent();
			evento.action = (RecordActions)action;
			evento.time = v[0];
			evento.position = new Vector3(v[1], v[2], v[3]);
			evento.eulerAngles = new Vector3(v[4], v[5], v[6]);
			lista.Add(evento);
		}
		return lista;
	}

	#endregion
}
