using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Made by LoadingManager on the object named MainScript.KEY_CURRENT_GHOST_MODE_DATA and kept across
/// loads: asks the server for the fastest ghost of the track about to load (LoadingManager.nextLevel)
/// and holds it for the race.
/// </summary>
public class GhostModeFromServer : MonoBehaviour
{
	private const string GHOST_DOWNLOAD_URL = MainScript.DOMAIN_SERVER + "/games/htr/ghost_download.php";

	public GhostTrackInfo GhostData;

	public List<RecordGameplay.GameplayEvent> ReplayData;

	/// <summary>
	/// Set once the request has ended, with a ghost or without.
	/// </summary>
	public bool Answered
	{
		get;
		private set;
	}

	void Start()
	{
		StartCoroutine(Download(GhostTrackID(LoadingManager.nextLevel)));
	}

	/// <summary>
	/// A ghost with events fills GhostData and ReplayData and sets
	/// MainScript.GhostDataLoadedSucessful; none, an error or no connection leaves it false.
	/// </summary>
	IEnumerator Download(string trackID)
	{
		MainScript.GhostDataLoadedSucessful = false;

		WWWForm form = new WWWForm();
		form.AddField("trackID", trackID);
		WWW www = new WWW(GHOST_DOWNLOAD_URL, form);
		// Waits for the answer or the error (no connection, no server).
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			// {"error":0,"ghost":[11 strings]} or {"error":1,"msgError":"NO GHOST"}
			Hashtable resposta = MiniParseJSON.JsonDecode(www.text) as Hashtable;
			ArrayList ghost = resposta != null ? resposta["ghost"] as ArrayList : null;
			if (ghost != null && ghost.Count >= 11 && Convert.ToString(resposta[ParseJSON.FIELD_ERROR], CultureInfo.InvariantCulture) == "0")
			{
				string[] campos = new string[ghost.Count];
				for (int i = 0; i < campos.Length; i++)
				{
					campos[i] = Convert.ToString(ghost[i], CultureInfo.InvariantCulture);
				}
				GhostData = new GhostTrackInfo(campos);
				ReplayData = RecordGameplay.EventsFromString(GhostData.RawData);
				MainScript.GhostDataLoadedSucessful = ReplayData.Count > 0;
			}
		}
		Answered = true;
	}

	/// <summary>
	/// The ghost track id of a scene: its index in MainScript.cenasGameplay ("Pista03" gives "3"),
	/// or null when the scene is not a race track. Used for upload and download alike.
	/// </summary>
	public static string GhostTrackID(string cena)
	{
		for (int i = 0; i < MainScript.cenasGameplay.Length - 1; i++)
		{
			if (string.Equals(MainScript.cenasGameplay[i], cena, StringComparison.OrdinalIgnoreCase))
			{
				return i.ToString();
			}
		}
		return null;
	}
}
